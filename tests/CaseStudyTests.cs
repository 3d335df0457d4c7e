using System.Text.RegularExpressions;
using Xunit;

public class CaseStudyTests
{
    /// <summary>
    /// Paths ending in #2 address the second row of this name, which is the case study added after
    /// sign-up.
    /// </summary>
    const string Row = "CdeCanvas/contentPanel/cdePref(Clone)";

    [Fact]
    public void List_adds_case_studies_and_asks_to_sign_in_first()
    {
        // Offline and not signed in, adding is refused, yet the settings panel still opens and
        // closes.
        App app = new App(online: false);
        app.Do("wait 0.1", "click CdeCanvas/bAdd");
        Assert.Equal("You must sign in", app.Text("CdeCanvas/tError"));
        app.Do("click CdeCanvas/bSettings");
        Assert.True(app.Active("CdeCanvas/settingsPanel"));
        app.Do("click CdeCanvas/settingsPanel/bClose");
        Assert.False(app.Active("CdeCanvas/settingsPanel"));

        app = new App();
        app.SignUp();
        string screen = app.Do("click CdeCanvas/bAdd", "show");
        Assert.Contains(Row + "#2/iPhoto: RawImage boy", screen);
        // The row's date must read dd/mm/20yy, for example "05/11/2024".
        Assert.Matches(Regex.Escape(Row) + @"#2/date: Text ""\d\d/\d\d/20\d\d""", screen);
        // The added row must reach both the local database and the server.
        Assert.Equal(2, CaseStudy.ReadDB().Count);
        Assert.Equal(2, app.ServerCases().Count);
    }

    [Fact]
    public void Remove_asks_and_removes_only_on_yes()
    {
        App app = new App();
        app.SignUp();
        app.Do("click CdeCanvas/bAdd", "click " + Row + "#2/bRemove");
        Assert.Equal("Remove case study", app.Text("CdeCanvas/removePanel/tTitle"));
        // The new case study's person has no name yet, so nothing stands between "of" and "?",
        // giving two spaces.
        Assert.Equal("Do you want to remove the case study of  ?", app.Text("CdeCanvas/removePanel/tDesc"));
        // Answering no must leave the count at two.
        app.Do("click CdeCanvas/removePanel/bNo");
        Assert.Equal(2, CaseStudy.ReadDB().Count);
        // The wait lets the removal reach the server before ServerCases is read.
        app.Do("click " + Row + "#2/bRemove", "click CdeCanvas/removePanel/bYes", "wait 0.02");
        Assert.Single(CaseStudy.ReadDB());
        Assert.Single(app.ServerCases());
        // The signed-in user's in-memory list shrinks as well as the stores.
        Assert.Single(E0_Logic_Main.cUser.caseStudies);
        // Active is false for a row that no longer resolves as well as for a hidden one.
        Assert.False(app.Active(Row + "#2"));
    }

    [Fact]
    public void Navigation_opens_a_case_study_and_switches_screens()
    {
        App app = new App();
        app.OpenCase();
        Assert.True(app.Active("InfoCanvas"));
        // The values typed on the info form show in the top bar once the tests screen is open.
        app.Do("set InfoCanvas/ifInitials JM", "set InfoCanvas/ifAlias Jo", "click TopCanvas/bTests", "wait 0.02");
        Assert.True(app.Active("TestCanvas"));
        Assert.Equal("JM", app.Text("TopCanvas/tName"));
        Assert.Equal("Jo", app.Text("TopCanvas/tAlias"));
        Assert.Contains("TopCanvas/iPhoto: RawImage boy", app.Show());
        // Each top-bar button shows its own canvas; the last one, bList, goes back to the list,
        // where the top bar is hidden.
        foreach ((string button, string canvas) in new[] { ("bInterviews", "InterviewCanvas"), ("bResults", "ResultsCanvas"), ("bInfo", "InfoCanvas"), ("bList", "CdeCanvas") })
        {
            app.Do("click TopCanvas/" + button);
            Assert.True(app.Active(canvas));
        }
        Assert.False(app.Active("TopCanvas"));
    }

    [Fact]
    public void Person_form_is_saved_when_the_screen_is_left()
    {
        // Etc/GMT+5 is five hours behind UTC, so a date converted between local time and UTC could
        // come back a day earlier; the typed date must round-trip as typed.
        App app = new App(zone: "Etc/GMT+5");
        app.OpenCase();
        app.Do("set InfoCanvas/ifInitials JM", "set InfoCanvas/ifAlias Jo", "set InfoCanvas/ifBorn 03/04/2015",
            "set InfoCanvas/tGenderFemale on", "click TopCanvas/bList", "wait 0.02");
        Person p = CaseStudy.ReadDB()[0].person;
        // The initials go into name, the alias into lastname, and the female toggle gives gender
        // true.
        Assert.Equal(("JM", "Jo", true), (p.name, p.lastname, p.gender));
        Assert.Equal("JM", app.Text(Row + "/personName"));
        // Reopening the row shows whether the form reloads what was saved when the screen was
        // left.
        app.Do("click " + Row, "wait 0.02");
        Assert.Equal("03/04/2015", app.Text("InfoCanvas/ifBorn"));
        Assert.Contains("InfoCanvas/tGenderFemale: Toggle on", app.Show());
    }

    [Fact]
    public void Bad_birth_date_shows_the_format_and_keeps_the_old_date()
    {
        App app = new App();
        app.OpenCase();
        // 31/02/2015 is no real date, since February has no 31st, so the second leave must keep
        // 03/04/2015.
        app.Do("set InfoCanvas/ifBorn 03/04/2015", "click TopCanvas/bList", "click " + Row, "wait 0.02",
            "set InfoCanvas/ifBorn 31/02/2015", "click TopCanvas/bList", "click " + Row, "wait 0.02");
        Assert.Equal("03/04/2015", app.Text("InfoCanvas/ifBorn"));
        Assert.Equal("Date format: dd/mm/yyyy", app.Text("InfoCanvas/tError"));
    }

    [Fact]
    public void Photo_from_the_picker_becomes_the_persons_photo_and_a_cancel_keeps_it()
    {
        App app = new App();
        app.OpenCase();
        string photo = app.File("photo.png");
        Assert.Contains("ImagePicker: open camera for InfoCanvas", app.Do("click InfoCanvas/bPhoto"));
        // The first callback brings a file path; the second comes after bGallery with no path,
        // which counts as a cancel.
        app.Do("send InfoCanvas ImagePickerCallback " + photo, "wait 0.04", "click InfoCanvas/bGallery", "send InfoCanvas ImagePickerCallback", "wait 0.04");
        string screen = app.Show();
        Assert.Contains("InfoCanvas/iPersonPhoto: RawImage photo", screen);
        Assert.Contains("TopCanvas/iPhoto: RawImage photo", screen);
        // The stored picture is the picked file's path.
        Assert.Equal(photo, CaseStudy.ReadDB()[0].person.picture);
    }

    [Fact]
    public void Music_from_the_picker_is_loaded_kept_and_plays_three_seconds()
    {
        App app = new App();
        app.OpenCase();
        // Before any pick, the default track plays.
        Assert.Contains("InfoCanvas: AudioSource playing cancionfondo", app.Do("click InfoCanvas/bPlayMusic", "show"));
        Assert.Contains("AndroidJava: si.zanozbot.nativemusicpicker.MainActivity.ChooseAudioFile", app.Do("click InfoCanvas/bSearchMusic"));
        // A path to a file that does not exist must give the read error and not be kept.
        app.Do("send NativeMusicPicker ChooseAudioFileCallback " + app.Folder + "/missing.wav", "wait 0.04");
        Assert.Equal("The music could not be read", app.Text("InfoCanvas/tError"));
        string song = app.File("song.wav");
        app.Do("click InfoCanvas/bSearchMusic", "send NativeMusicPicker ChooseAudioFileCallback " + song, "wait 0.04");
        // A second start on the same folder signs in from what was stored, which shows that the
        // picked song was kept.
        App restart = new App(folder: app.Folder);
        restart.Do("wait 0.1", "click CdeCanvas/contentPanel/cdePref(Clone)", "wait 0.04", "click InfoCanvas/bPlayMusic");
        Assert.Equal(song, E0_Logic_Main.cCs.music);
        Assert.Contains("InfoCanvas: AudioSource playing song", restart.Show());
        // Three seconds later the song must have stopped.
        restart.Do("wait 3");
        Assert.DoesNotContain("AudioSource playing", restart.Show());
        // The server's copy holds the same path.
        Assert.Equal(song, (string)app.ServerCases()[0]["Music"]);
    }
}
