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
}
