/*
 * Starts the app offline under different locale settings and checks the language the settings
 * panel shows, the placeholder for missing keys, and the rotation message. It also checks that
 * SQLiter.LoomManager runs work queued from another thread on the thread driving the test.
 */
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void Startup_loads_the_device_language_and_opens_the_main_scene()
    {
        App app = new App(online: false, lang: "es_ES.UTF-8");
        string screen = app.Do("wait 0.1", "click CdeCanvas/bSettings", "wait 0.02", "show");
        Assert.Contains("Scene E0_CDE", screen);
        Assert.Contains("CdeCanvas/settingsPanel/tLanguage: Text \"Spanish\"", screen);
        Assert.Contains("CdeCanvas/settingsPanel/tRotation: Text \"Gire la tableta para comprobar la pantalla\"", screen);
    }

    [Fact]
    public void Startup_shows_english_under_C_and_placeholders_for_a_language_with_no_file()
    {
        App app = new App(online: false, lang: "C");
        app.Do("wait 0.1", "click CdeCanvas/bSettings", "wait 0.02");
        Assert.Equal("English", app.Text("CdeCanvas/settingsPanel/tLanguage"));
        Assert.Equal("Turn the tablet to check the screen", app.Text("CdeCanvas/settingsPanel/tRotation"));
        // Any key missing from the loaded table returns the "Localized text not found"
        // placeholder.
        Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("NO SUCH KEY"));
        app = new App(online: false, lang: "fr_FR.UTF-8");
        app.Do("wait 0.1", "click CdeCanvas/bSettings", "wait 0.02");
        Assert.Equal("French", app.Text("CdeCanvas/settingsPanel/tLanguage"));
        // Under fr_FR the language name reads French, but lookups, including a key the English
        // table has, return the placeholder.
        Assert.Equal("Localized text not found", app.Text("CdeCanvas/settingsPanel/tRotation"));
        Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("EMAIL CORTO"));
    }

    [Fact]
    public void Settings_panel_tells_of_a_rotation()
    {
        App app = new App(online: false);
        app.Do("wait 0.1", "click CdeCanvas/bSettings", "rotate LandscapeLeft");
        Assert.Equal("he rotado", app.Text("CdeCanvas/settingsPanel/tRotation"));
    }

    [Fact]
    public void Loom_runs_actions_queued_from_another_thread_in_its_next_update()
    {
        App app = new App(online: false);
        GameObject second = new GameObject("Loom2");
        second.AddComponent<SQLiter.LoomManager>();
        // A second LoomManager is added and destroyed before any frame runs, and the static Loom
        // used below must still work afterwards.
        Object.Destroy(second);
        app.Do("wait 0.02");
        int ranOn = -1;
        // Wait only makes sure the queue call has finished on the pool thread; ranOn stays -1
        // until a frame runs the action.
        Task.Run(() => SQLiter.LoomManager.Loom.QueueOnMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId)).Wait();
        Assert.Equal(-1, ranOn);
        app.Do("wait 0.02");
        // After one frame the action has run on the thread that runs the test, not on the pool
        // thread.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
    }
}
