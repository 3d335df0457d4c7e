using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main scene's logic: the signed-in user, the current case study and exercise (kept across
/// scene loads), and the switches between the screens.
/// </summary>
public class E0_Logic_Main : MonoBehaviour
{
    public static User cUser;
    public static CaseStudy cCs;
    public static Exercise cEx;

    public E0_UI_Main uiMain;
    public E0_UI_CDE uiCde;
    public E0_UI_Info uiInfo;
    public E0_UI_Top uiTop;
    public E0_UI_Results uiResults;
    public E0_Login login;

    private void Awake()
    {
        // A new start with nobody signed in opens on the list, not on the screen stored for the
        // way back from a test scene, and shows no end panel for a test run before it.
        if (cUser == null)
        {
            PlayerPrefs.SetInt("State", (int)E0_UI_Main.States.cde);
            PlayerPrefs.SetInt("EndGame", -1);
        }
    }

    private void Start()
    {
        // Back from a test scene the user is still signed in.
        if (cUser != null)
        {
            login.gameObject.SetActive(false);
        }
    }

    public void SetCurrentUser(User u)
    {
        cUser = u;
        login.gameObject.SetActive(false);
        StateCde();
    }

    public void SetCurrentCaseStudy(CaseStudy cs)
    {
        cCs = cs;
        StateInfo();
    }

    public void StateCde()
    {
        uiMain.ChangeState((int)E0_UI_Main.States.cde);
    }

    public void StateInfo()
    {
        uiMain.ChangeState((int)E0_UI_Main.States.info);
    }

    public void StateTop()
    {
        uiTop.SetUiParams();
    }

    public void SetAppsData(List<List<AppsData>> apps)
    {
        uiResults.SetCurrentApps(apps);
    }
}
