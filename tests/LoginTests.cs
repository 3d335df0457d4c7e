using System.IO;
using Xunit;

public class LoginTests
{
    const string Login = "CdeCanvas/Login/";

    [Fact]
    public void Connection_check_locks_the_login_offline_and_retry_checks_again()
    {
        App app = new App(online: false);
        // The wait lets the connection check finish before the screen is read.
        string screen = app.Do("wait 0.1", "show");
        Assert.Contains(Login + "ifUser: InputField \"\" locked", screen);
        Assert.Contains(Login + "addUserButton: Button locked", screen);
        Assert.Contains(Login + "internetIcon: Image wifi-off red", screen);
        Assert.True(app.Active(Login + "panelInternet"));

        App.Online(true);
        screen = app.Do("click CdeCanvas/Login/panelInternet/bRetry", "wait 0.1", "show");
        // The newline right after the empty text shows that no "locked" mark follows, so the field
        // is usable again.
        Assert.Contains(Login + "ifUser: InputField \"\"\n", screen);
        Assert.Contains(Login + "resUserButton: Button on", screen);
        Assert.Contains(Login + "internetIcon: Image wifi green", screen);
        Assert.False(app.Active(Login + "panelInternet"));
    }

    [Fact]
    public void Sign_up_creates_the_user_and_a_first_case_study()
    {
        App app = new App();
        app.SignUp();
        Assert.Equal("User added", app.Text(Login + "tLog"));
        Assert.False(app.Active("CdeCanvas/Login"));
        Assert.True(app.Active("CdeCanvas/contentPanel/cdePref(Clone)"));
        CaseStudy local = Assert.Single(CaseStudy.ReadDB());
        // The user is found by email together with the hash of email and password.
        Assert.Equal(app.Email, User.ReadDB(app.Email, User.Hash(app.Email, App.Password)).email);
        // Neither the prefs file nor the local database may hold the password as typed.
        Assert.DoesNotContain(App.Password, File.ReadAllText(Path.Combine(app.Folder, "PlayerPrefs.json")));
        Assert.DoesNotContain(App.Password, File.ReadAllText(Path.Combine(app.Folder, "local.db")));
        // Both ids are cast to long so the local and the server value compare as numbers.
        Assert.Equal((long)local.id, (long)Assert.Single(app.ServerCases())["Id"]);
    }

    [Fact]
    public void Sign_up_answers_an_existing_email_a_short_one_no_connection_and_no_server()
    {
        App first = new App();
        first.SignUp();
        App app = new App();
        app.SignUp(first.Email);
        Assert.Equal("That user already exists", app.Text(Login + "tLog"));
        app.SignUp("a@b.c");
        Assert.Equal("The email is too short", app.Text(Login + "tLog"));
        // Offline, every request hits the closed port, so sign-up is refused before reaching the
        // server.
        App.Online(false);
        app.SignUp();
        Assert.Equal("A connection is needed to create a user", app.Text(Login + "tLog"));
        // The connection check now succeeds through google.com while server calls still hit the
        // closed port; the retry reruns that check to unlock the login.
        App.Online(true, serverUp: false);
        app.Do("click CdeCanvas/Login/panelInternet/bRetry");
        app.SignUp();
        Assert.Equal("Connection error", app.Text(Login + "tLog"));
        // None of the four refused sign-ups left a case study in this app's folder.
        Assert.Empty(CaseStudy.ReadDB());
    }

    [Fact]
    public void Restore_brings_the_users_data_or_refuses_a_wrong_password()
    {
        App first = new App();
        first.SignUp();
        first.Do("click CdeCanvas/bAdd", "click CdeCanvas/contentPanel/cdePref(Clone)", "wait 0.02");
        // The last run saves verbal help off, which is what a restore must bring back.
        foreach (string verbal in new[] { "on", "off" })
        {
            TestScreenTests.Start(first, 1);
            first.Do("pause", "resume");
            TestScreenTests.Back(first);
            first.Do("set TestCanvas/endTestPanel/togVHelp " + verbal, "click TestCanvas/endTestPanel/bSave");
        }
        // A fresh folder, so everything shown afterwards came from the server.
        App app = new App();
        app.Do("wait 0.1", "set CdeCanvas/Login/ifUser " + first.Email, "set CdeCanvas/Login/ifPass wrong", "click CdeCanvas/Login/resUserButton");
        Assert.Equal("Wrong user or password", app.Text(Login + "tLog"));
        app.Do("set CdeCanvas/Login/ifPass " + App.Password, "click CdeCanvas/Login/resUserButton", "wait 0.02");
        Assert.Equal("User restored", app.Text(Login + "tLog"));
        Assert.Equal(2, CaseStudy.ReadDB().Count);
        // Both the sign-up case study and the added one return.
        Assert.True(app.Active("CdeCanvas/contentPanel/cdePref(Clone)#2"));
        app.Do("click CdeCanvas/contentPanel/cdePref(Clone)", "click TopCanvas/bTests");
        Assert.Contains("TestCanvas/contentPanelTests/Test1/togVHelp: Toggle off", app.Show());
    }

    [Fact]
    public void Offline_sign_in_reads_the_local_database()
    {
        App first = new App();
        first.SignUp();
        // Deleting the prefs file removes the stored sign-in, so the login shows on restart.
        File.Delete(Path.Combine(first.Folder, "PlayerPrefs.json"));
        App app = new App(folder: first.Folder);
        app.Do("wait 0.1");
        // Going offline only after the wait lets the online check unlock the login first.
        App.Online(false);
        app.Do("set CdeCanvas/Login/ifUser " + first.Email, "set CdeCanvas/Login/ifPass wrong", "click CdeCanvas/Login/resUserButton");
        Assert.Equal("Wrong user or password on this device", app.Text(Login + "tLog"));
        // A failed offline sign-in locks the restore button, so a new start is needed for the next
        // try.
        Assert.Contains(Login + "resUserButton: Button locked", app.Show());
        app = new App(folder: first.Folder);
        app.Do("wait 0.1");
        App.Online(false);
        app.Do("set CdeCanvas/Login/ifUser " + first.Email, "set CdeCanvas/Login/ifPass " + App.Password, "click CdeCanvas/Login/resUserButton", "wait 0.02");
        Assert.Equal("Signed in on this device", app.Text(Login + "tLog"));
        Assert.Equal(first.Email, E0_Logic_Main.cUser.email);
        Assert.True(app.Active("CdeCanvas/contentPanel/cdePref(Clone)"));
    }

    [Fact]
    public void Stored_sign_in_signs_in_uploads_and_lands_on_the_list()
    {
        App first = new App();
        first.SignUp();
        // The case study added offline exists only locally until the next online start.
        App.Online(false);
        first.Do("click CdeCanvas/bAdd");
        // The constructor goes online again, so the stored sign-in skips the login and uploads.
        App app = new App(folder: first.Folder);
        app.Do("wait 0.1");
        Assert.False(app.Active("CdeCanvas/Login"));
        Assert.True(app.Active("CdeCanvas/contentPanel/cdePref(Clone)#2"));
        app.Do("click CdeCanvas/contentPanel/cdePref(Clone)", "click TopCanvas/bTests");
        // A case study made offline starts with verbal help off.
        Assert.Contains("TestCanvas/contentPanelTests/Test1/togVHelp: Toggle off", app.Show());
        Assert.Equal(2, first.ServerCases().Count);
    }

    [Fact]
    public void Background_upload_every_300_seconds_turns_the_cloud_red_offline_and_green_online()
    {
        App first = new App();
        first.SignUp();
        App app = new App(online: false, folder: first.Folder);
        // After 300.1 s the first background upload has failed offline, which turns the cloud red.
        app.Do("click CdeCanvas/bAdd", "wait 300.1");
        Assert.Contains("CdeCanvas/iCloud: Image none red", app.Show());
        App.Online(true);
        // 300.1 + 299.9 = 600 s, the second upload time.
        app.Do("wait 299.9");
        // This polls up to 50 frames of 0.02 s, one second, for the upload to reach the server.
        for (int frame = 0; frame < 50 && first.ServerCases().Count < 2; frame++) { app.Do("wait 0.02"); }
        // Right after uploading the cloud is white, and 0.1 s later it is green.
        Assert.Contains("CdeCanvas/iCloud: Image none white", app.Show());
        app.Do("wait 0.1");
        Assert.Contains("CdeCanvas/iCloud: Image none green", app.Show());
        Assert.False(app.Active("CdeCanvas/iArrow"));
        Assert.Equal(2, first.ServerCases().Count);
    }
}
