using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Exercise screen: shows results per test and launches a test scene, recording an exercise entry
/// first.
/// </summary>
public class E0_UI_Test : MonoBehaviour
{
    public E0_Logic_Main lm;
    private CaseStudy cde;
    public WSHandler wsHandler;

    [Header("ContentPanelTests")]
    public GameObject contentPanelTests;

    [Header("Start Test Panel")]
    public GameObject startTestPanel;
    public Text startTestTitle;
    public Text descTest;
    public Button playButton;

    [Header("End Test Panel")]
    public GameObject endTestPanel;
    int testEnded = -1;

    public void SetUiParams()
    {
        CleanUI();

        //once user changes or we load the panel
        if (cde == null || cde != E0_Logic_Main.cCs) { cde = E0_Logic_Main.cCs; }

        //Update UI
        for (int i = 0; i < cde.exercises.Count; i++)
        {
            // Negative numbers are skipped; otherwise numbers is used as the child index of the
            // test slot.
            if (cde.exercises[i].numbers >= 0)
            {
                contentPanelTests.transform.GetChild(cde.exercises[i].numbers).GetComponent<TestPref>().SetValues(cde.exercises[i]);
            }
        }
    }

    public void CleanUI()
    {
        //get all testpreb and reset components
        foreach (Transform child in contentPanelTests.transform)
        {
            child.GetComponent<TestPref>().ResetValues();
        }
    }

    private void OnEnable()
    {
        if (PlayerPrefs.HasKey("EndGame"))
        {
            // "EndGame" holds the number of the test just finished, or -1 when there is none to
            // show.
            if (PlayerPrefs.GetInt("EndGame") != -1)
            {
                //End game
                testEnded = PlayerPrefs.GetInt("EndGame");
                EnableEndTestPanel(testEnded);
            }
            else
            {
                DisableEndTestPanel();
            }
        }
        SetUiParams();
    }

    public void EnableStartTestPanel(int n)
    {
        //enable startpanel
        startTestPanel.SetActive(true);


        //Set Info
        startTestTitle.text = LocalizationManager.instance.GetLocalizedValue("Test" + n + "Titulo");

        descTest.text = LocalizationManager.instance.GetLocalizedValue("Test" + n + "Desc");

        //Add component to playButton
        playButton.onClick.RemoveAllListeners();
        // Listeners are cleared first so the button starts only the last selected test.
        playButton.onClick.AddListener(() => LoadTest(n));
    }

    public void EnableEndTestPanel(int n)
    {
        //enable startpanel
        endTestPanel.SetActive(true);
        endTestPanel.GetComponent<EndTestPanel>().SetValues(n, this);
    }

    public void LoadTest(int n)
    {
        // The app reopens on this screen after the test scene.
        PlayerPrefs.SetInt("State", (int)E0_UI_Main.States.test);
        // Tests are numbered from 1 in the UI and scenes, but exercises store them from 0.
        int numberSelected = (n - 1);

        //read db for the number of test played
        int res = Exercise.ReadEMaxTimes(cde.idlocal, numberSelected);
        Exercise ecc = new Exercise();
        // -2 means no earlier runs; otherwise the run count goes up by one and the older entry for
        // this test is replaced.
        if (res == -2)
        {
            //No results TestonCreated(StartTestpanel)
            ecc.numbers = numberSelected;
        }
        else
        {
            //has results or not connected to the server??
            ecc.numbers = numberSelected;
            ecc.times = res + 1;
            cde.exercises.Remove(cde.exercises.Find(x => x.numbers == numberSelected));

        }

        //Add properties
        ecc.creation = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString();

        //Add to User info
        cde.exercises.Add(ecc);

        //Add to db and check id
        ecc.idlocal = ecc.insertDB(cde.idlocal);

        //Enable test info in the game
        E0_Logic_Main.cEx = ecc;


        Debug.Log("El numero es: " + ecc.numbers);
        // The scene is named by the 1-based number, e.g. n = 2 loads "Test2".
        SceneManager.LoadScene("Test" + n);


        //Disable panel
        DisableStartTestPanel();
    }

    public void DisableStartTestPanel()
    {
        startTestPanel.SetActive(false);
    }

    public void DisableEndTestPanel()
    {
        endTestPanel.SetActive(false);
        PlayerPrefs.SetInt("EndGame", -1);
    }
}
