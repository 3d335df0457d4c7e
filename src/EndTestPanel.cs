/*
 * End-of-test form. SetValues titles the form with the localized key for test n. GetValues writes
 * the toggles into the current exercise (E0_Logic_Main.cEx), stamps the change time, saves the
 * exercise locally, uploads it when online and refreshes the test screen.
 */
using UnityEngine;
using UnityEngine.UI;
using ElicitIce;

public class EndTestPanel : MonoBehaviour
{
    private E0_UI_Test testUi;
    private Exercise e;
    public Text endTestTitle;
    public Toggle togPassedTest, togVHelp, togPHelp, togBegin1, togCont1, togBegin2, togCont2;

    public void SetValues(int n, E0_UI_Test testUi)
    {
        this.testUi = testUi;
        // e.g. n = 3 looks up the key "Test3Titulo".
        endTestTitle.text = LocalizationManager.instance.GetLocalizedValue("Test" + n + "Titulo");
    }

    public void GetValues()
    {
        e = E0_Logic_Main.cEx;

        // didit follows the passed toggle, so a corrected result is saved too.
        if (togPassedTest.isOn)
        {
            e.didit = true;
        }
        else
        {
            e.didit = false;
        }
        // Help codes: togPHelp alone gives 1 when togBegin2 is on, else 4. togVHelp alone gives 2
        // when togBegin1 is on, else 5. Both give 3 only when both begin toggles are on, else 6.
        // Neither gives 0. TestPref maps these codes back to toggles.
        if(togPHelp.isOn && !togVHelp.isOn)
        {
            if(togBegin2.isOn)
            {
                e.help = 1;
            }else
            {
                e.help = 4;
            }
        }else if(!togPHelp.isOn && togVHelp.isOn)
        {
            if(togBegin1.isOn)
            {
                e.help = 2;
            }
            else
            {
                e.help = 5;
            }
        }else if(togPHelp.isOn && togVHelp.isOn)
        {
            if(togBegin1.isOn && togBegin2.isOn)
            {
                e.help = 3;
            }else
            {
                e.help = 6;
            }
        }else
        {
            e.help = 0;
        }

        // Stored as epoch milliseconds (UTC), the form the test slots parse.
        e.changed = (System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalMilliseconds.ToString();
        e.updateDB();

        if(WSHandler.CheckInternet())
        {
            testUi.wsHandler.UploadExercise(e, E0_Logic_Main.cCs);
        }

        testUi.SetUiParams();
    }
}
