using ElicitIce;
using UnityEngine;
using UnityEngine.UI;

public class RemovePanel : MonoBehaviour
{
    public E0_Logic_Main lm;
    private GameObject goToRemove, iGoToRemove;

    public Text tTitle, tDesc;

    private CaseStudy csToRemove;
    private Interview iToRemove;

    /// <summary>
    /// The last case study and the last interview opened are held, each with its own row; both can
    /// be pending, and each confirm button acts on its own fields.
    /// </summary>
    public void SetCaseStudyToRemove(CaseStudy cde, GameObject cdeGo)
    {
        gameObject.SetActive(true);
        tTitle.text = LocalizationManager.instance.GetLocalizedValue("TITULO BORRAR CDE");
        tDesc.text = LocalizationManager.instance.GetLocalizedValue("DESC BORRAR CDE") + cde.person.name + " ?";
        csToRemove = cde;
        goToRemove = cdeGo;
    }

    public void SetInterviewToRemove(Interview i, GameObject iGo)
    {
        gameObject.SetActive(true);
        tTitle.text = LocalizationManager.instance.GetLocalizedValue("TITULO BORRAR INTERVIEW");
        tDesc.text = LocalizationManager.instance.GetLocalizedValue("DESC BORRAR INTERVIEW") + i.interviewed.name + " ?";
        iToRemove = i;
        iGoToRemove = iGo;
    }

    //Buttons method
    public void RemoveCde()
    {
        // The null check turns repeat clicks after a removal into no-ops.
        if (csToRemove != null)
        {
            //Update DB
            csToRemove.removeDB();

            //Erase from server
            lm.uiCde.wsHandler.DeleteCSIE(0, csToRemove.id);

            //Update UI
            E0_Logic_Main.cUser.caseStudies.Remove(csToRemove);
            Destroy(goToRemove);
            lm.StateCde();
            csToRemove = null;
            gameObject.SetActive(false);
        }
    }

    //Buttons method
    public void RemoveInterview()
    {
        if (iToRemove != null)
        {
            //Update DB
            iToRemove.removeDB();

            //Remove from server
            lm.uiInfo.wsHandler.DeleteCSIE(1, iToRemove.id);

            //Update UI
            E0_Logic_Main.cCs.interviews.Remove(iToRemove);
            Destroy(iGoToRemove);
            lm.StateInfo();
            iToRemove = null;
            gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Clears both pending items so a later confirm cannot remove a stale one.
    /// </summary>
    public void No()
    {
        csToRemove = null;
        iToRemove = null;
        goToRemove = null;
        iGoToRemove = null;
        gameObject.SetActive(false);
    }
}
