/*
 * Holds the Play, Start and Back helpers that the scene tests import, and tests the tests screen
 * itself. The tests cover starting a test, the end panel after Back, what Save stores locally and
 * on the server, and how the slot toggles read the help code back, including after a restart from
 * the same folder. Back reads the last exercise row of E0_Logic_Main.cCs, so it relies on the
 * newest exercise coming last.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class TestScreenTests
{
    /// <summary>Signs up, opens the case study and starts test n from the tests screen.</summary>
    public static App Play(int n, string zone = null)
    {
        App app = new App(zone: zone);
        app.OpenCase();
        Start(app, n);
        return app;
    }

    /// <summary>Starts test n from the tests screen of the open case study.</summary>
    public static void Start(App app, int n)
    {
        app.Do("click TopCanvas/bTests", "click TestCanvas/contentPanelTests/Test" + n, "click TestCanvas/startTestPanel/playButton", "wait 0.02");
    }

    /// <summary>Taps the return panel's bBack and gives the exercise as stored.</summary>
    public static Exercise Back(App app)
    {
        Assert.True(app.Active("returnTablet"));
        app.Do("click returnTablet/bBack", "wait 0.02");
        return Exercise.ReadDB(E0_Logic_Main.cCs.idlocal).Last();
    }

    [Fact]
    public void Tests_screen_runs_a_test_and_saves_the_end_panel()
    {
        App app = new App();
        app.OpenCase();
        app.Do("click TopCanvas/bTests", "click TestCanvas/contentPanelTests/Test2");
        Assert.Equal("Rolling ball", app.Text("TestCanvas/startTestPanel/startTestTitle"));
        Assert.Equal("Tilt the tablet to roll the ball and tap it.", app.Text("TestCanvas/startTestPanel/descTest"));
        app.Do("click TestCanvas/startTestPanel/playButton", "wait 0.02");
        // Starting Test2 loads scene Test2 with cEx on exercise number 2, first time.
        Assert.Equal(("Test2", 1, 1), (SceneManager.GetActiveScene().name, E0_Logic_Main.cEx.numbers, E0_Logic_Main.cEx.times));
        app.Do("wait 33.1");
        Back(app);
        Assert.True(app.Active("TestCanvas/endTestPanel"));
        Assert.Equal("Rolling ball", app.Text("TestCanvas/endTestPanel/endTestTitle"));
        // PHelp on with Begin2 on stores help 1, matching the first row of the table in the next
        // test.
        app.Do("set TestCanvas/endTestPanel/togPassedTest on", "set TestCanvas/endTestPanel/togPHelp on",
            "set TestCanvas/endTestPanel/togBegin2 on", "click TestCanvas/endTestPanel/bSave");
        Exercise e = Exercise.ReadDB(E0_Logic_Main.cCs.idlocal).Last();
        Assert.Equal((true, 1), (e.didit, e.help));
        // Save also reaches the server, whose first case shows Help 1.
        Assert.Equal(1, (int)app.ServerCases()[0]["Exercises"][0]["Help"]);
        string screen = app.Show();
        Assert.Contains("TestCanvas/contentPanelTests/Test2/togDone: Toggle on", screen);
        Assert.Contains("TestCanvas/contentPanelTests/Test2/togPHelp: Toggle on", screen);
        Assert.Contains("TestCanvas/contentPanelTests/Test2/tDuration: Text \"30\"", screen);
        Assert.False(app.Active("TestCanvas/endTestPanel"));
        // A second run of the same test is counted as times 2.
        app.Do("click TestCanvas/contentPanelTests/Test2", "click TestCanvas/startTestPanel/playButton", "wait 0.02");
        Assert.Equal(2, E0_Logic_Main.cEx.times);
        app.Do("wait 33.1");
        Back(app);
        // The new run has not been saved, so the slot shows PHelp off.
        Assert.Contains("TestCanvas/contentPanelTests/Test2/togPHelp: Toggle off", app.Show());
        // A new App on the same folder starts from the stored data: no exception, the case list
        // shown, no end panel left open, and the slot still PHelp off.
        App restart = new App(folder: app.Folder);
        Assert.DoesNotContain("Exception", restart.Do("wait 0.1"));
        Assert.True(restart.Active("CdeCanvas/contentPanel/cdePref(Clone)"));
        restart.Do("click CdeCanvas/contentPanel/cdePref(Clone)", "click TopCanvas/bTests");
        Assert.False(restart.Active("TestCanvas/endTestPanel"));
        Assert.Contains("TestCanvas/contentPanelTests/Test2/togPHelp: Toggle off", restart.Show());
    }

    [Fact]
    public void End_panel_help_codes_are_read_back_by_the_test_slot()
    {
        App app = new App();
        app.OpenCase();
        app.Do("click TopCanvas/bTests");
        E0_UI_Test ui = Player.Resolve("TestCanvas").GetComponent<E0_UI_Test>();
        string panel = "TestCanvas/endTestPanel/";
        // Each row gives PHelp, VHelp, Begin1 and Begin2, then the stored help code and the
        // expected slot toggles. PHelp alone gives 1, VHelp alone 2 and both 3, and Begin2 off
        // adds 3, so PHelp with Begin2 off is 4 and both with Begin2 off is 6; neither gives 0.
        var cases = new[] { ("on", "off", "on", "on", 1, "on", "off"), ("on", "off", "off", "off", 4, "on", "off"),
            ("off", "on", "on", "on", 2, "off", "on"), ("off", "on", "off", "off", 5, "off", "on"),
            ("on", "on", "on", "on", 3, "on", "on"), ("on", "on", "on", "off", 6, "on", "on"), ("off", "off", "on", "on", 0, "off", "off") };
        foreach ((string p, string v, string begin1, string begin2, int code, string slotP, string slotV) in cases)
        {
            // A fresh exercise replaces the case's list and becomes cEx, so Save writes to it and
            // Last() reads it back.
            Exercise e = new Exercise { numbers = 4 };
            e.idlocal = e.insertDB(E0_Logic_Main.cCs.idlocal);
            E0_Logic_Main.cCs.exercises.Clear();
            E0_Logic_Main.cCs.exercises.Add(e);
            E0_Logic_Main.cEx = e;
            ui.EnableEndTestPanel(5);
            // Each Cont toggle is set opposite to its Begin toggle.
            app.Do("set " + panel + "togPHelp " + p, "set " + panel + "togVHelp " + v, "set " + panel + "togBegin1 " + (begin1 == "on" ? "on" : "off"),
                "set " + panel + "togCont1 " + (begin1 == "on" ? "off" : "on"), "set " + panel + "togBegin2 " + (begin2 == "on" ? "on" : "off"),
                "set " + panel + "togCont2 " + (begin2 == "on" ? "off" : "on"), "click " + panel + "bSave");
            Assert.Equal(code, Exercise.ReadDB(E0_Logic_Main.cCs.idlocal).Last().help);
            string screen = app.Show();
            // With panel 5 the code is read back into the Test5 slot: PHelp on for codes 1, 3, 4
            // and 6, and VHelp on for 2, 3, 5 and 6.
            Assert.Contains("Test5/togPHelp: Toggle " + slotP, screen);
            Assert.Contains("Test5/togVHelp: Toggle " + slotV, screen);
        }
    }
}
