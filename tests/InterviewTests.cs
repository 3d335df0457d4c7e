using Xunit;

public class InterviewTests
{
    const string Edit = "InfoCanvas/addInterviewedPanel/";
    const string Row = "InfoCanvas/contentPanelInterviewed/interviewedPref(Clone)";

    static App AddInterviewed(string lang = "en_US.UTF-8")
    {
        App app = new App(lang: lang);
        app.OpenCase();
        // The wait after bAddInterview lets the panel open before its fields are set.
        app.Do("click InfoCanvas/bAddInterview", "wait 0.02", "set " + Edit + "ifInitials MA", "set " + Edit + "ifEmail mum@example.com",
            "set " + Edit + "tGenderFemale on", "set " + Edit + "sRol 1", "click " + Edit + "bSave", "wait 0.02");
        return app;
    }

    [Fact]
    public void Interviewed_person_is_saved_locally_and_on_the_server_and_removed_on_yes()
    {
        App app = AddInterviewed();
        string screen = app.Show();
        // In English, role 1 reads "Mother".
        Assert.Contains(Row + "/tRol: Text \"Mother\"", screen);
        Assert.Contains(Row + "/iInterviewedPhoto: RawImage gallery", screen);
        // Assert.Single fails unless exactly one interview is stored, and returns that one.
        Interview local = Assert.Single(Interview.ReadDB(CaseStudy.ReadDB()[0].idlocal));
        Assert.Equal((1, "MA", "mum@example.com", true), (local.rol, local.interviewed.name, local.interviewed.email, local.interviewed.gender));
        Assert.Equal("mum@example.com", (string)Assert.Single(app.ServerCases()[0]["Interviews"].AsArray())["Interviewed"]["Email"]);

        // Clicking the row reopens the edit panel.
        app.Do("click " + Row, "wait 0.02", "set " + Edit + "sRol 9");
        // With role 9 set, the photo and gallery buttons are hidden.
        Assert.False(app.Active(Edit + "bPhoto"));
        Assert.False(app.Active(Edit + "bGallery"));
        // bBack leaves without saving, and the row's remove button then asks with the initials in
        // the question.
        app.Do("click " + Edit + "bBack", "click " + Row + "/bRemove");
        Assert.Equal("Do you want to remove the interview with MA ?", app.Text("InfoCanvas/removePanel/tDesc"));
        app.Do("click InfoCanvas/removePanel/bYes", "wait 0.02");
        Assert.Empty(Interview.ReadDB(CaseStudy.ReadDB()[0].idlocal));
        Assert.Empty(app.ServerCases()[0]["Interviews"].AsArray());
        Assert.False(app.Active(Row));
    }

    [Fact]
    public void Email_check_keeps_the_stored_email_on_a_bad_one_and_an_empty_field_clears_it()
    {
        App app = AddInterviewed();
        // Each pair holds the typed email and the email expected in storage afterwards; the two
        // bad ones leave the old address.
        foreach ((string typed, string stored) in new[] { ("m@x.es", "mum@example.com"), ("mum.example.com", "mum@example.com"), ("", "") })
        {
            app.Do("click " + Row, "wait 0.02", "set " + Edit + "ifEmail " + typed, "click " + Edit + "bSave");
            // An address without "@" also gets the "too short" message; an empty field gives no
            // message and clears the stored email.
            Assert.Equal(typed == "" ? "" : "The email is too short", app.Text(Edit + "tError"));
            Assert.Equal(stored, Interview.ReadDB(CaseStudy.ReadDB()[0].idlocal)[0].interviewed.email);
            app.Do("wait 3");
        }
    }

    [Fact]
    public void Interview_form_opens_in_the_device_language_with_its_answers_and_saves_them()
    {
        App app = AddInterviewed("es_ES.UTF-8");
        const string form = "InterviewCanvas/contentPanelInterviewed/interviewedPref(Clone)";
        app.Do("click TopCanvas/bInterviews");
        // In Spanish, the same role 1 reads "Madre".
        Assert.Equal("Madre", app.Text(form + "/tRol"));
        // Opening the form logs the Spanish HTML page and its status 200.
        Assert.Contains("Entrevistas/es_ES/family_ES.html (200)", app.Do("click " + form));
        Assert.Equal("MA", app.Text("InterviewCanvas/interviewUI/tName"));
        // The answers hold an apostrophe, escaped quotes and an escaped newline, and closing the
        // form saves them.
        app.Do("set UniWebView {\"q1\":\"It's \\\"words\\\"\\nand signs\"}", "click InterviewCanvas/interviewUI/bClose", "wait 0.02");
        Assert.False(app.Active("InterviewCanvas/interviewUI"));
        string answers = "{\"q1\":\"It's \\\"words\\\"\\nand signs\"}";
        // The answers are kept character for character, both locally and on the server.
        Assert.Equal(answers, Interview.ReadDB(CaseStudy.ReadDB()[0].idlocal)[0].answers);
        Assert.Equal(answers, (string)app.ServerCases()[0]["Interviews"][0]["Answers"]);
        app.Do("click " + form, "wait 0.04");
        // Reopening the form hands the saved answers back to the web view.
        Assert.Contains("UniWebView: UniWebView \"" + answers + "\"", app.Show());
    }

    [Fact]
    public void Remove_panel_no_clears_both_pending_items()
    {
        App app = AddInterviewed();
        RemovePanel panel = Player.Resolve("InfoCanvas/removePanel").GetComponent<RemovePanel>();
        // The row object only serves as the item to remove; both pending targets are set on the
        // same panel.
        panel.SetCaseStudyToRemove(E0_Logic_Main.cCs, Player.Resolve(Row));
        panel.SetInterviewToRemove(E0_Logic_Main.cCs.interviews[0], Player.Resolve(Row));
        // No must clear both targets, so the direct removal calls after it change nothing.
        app.Do("click InfoCanvas/removePanel/bNo");
        panel.RemoveCde();
        panel.RemoveInterview();
        Assert.Single(CaseStudy.ReadDB());
        Assert.Single(Interview.ReadDB(CaseStudy.ReadDB()[0].idlocal));
    }
}
