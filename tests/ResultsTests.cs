/*
 * Checks the results screen of an opened case study. It covers the recommended-app rows under each
 * category table, their stars, logos and languages, the info panel, category paging, and the cases
 * where the apps request fails or the app is offline. Row names the first cloned appPref row of
 * COM, and the #1 suffix in First picks that same row for clicks and component lookups.
 */
using System;
using System.Net;
using Xunit;

public class ResultsTests
{
    const string Row = "ResultsCanvas/tablesParent/COM/content/appPref(Clone)";
    const string First = Row + "#1";

    [Fact]
    public void Results_show_the_recommended_apps_by_category()
    {
        App app = new App();
        app.OpenCase();
        app.Do("click TopCanvas/bResults", "wait 0.02");
        Assert.Equal("COMUNICADOR", app.Text("ResultsCanvas/tCategory"));
        string screen = app.Show();
        Assert.Contains(Row + "/tName: Text \"Talk Board\"", screen);
        Assert.Contains(Row + "/tPriceAndCoin: Text \"4.50 USD\"", screen);
        Assert.Contains(Row + "/tLanguages: Text \"es, en, fr\"", screen);
        // Talk Board's row has star2 but no star3, and an Apple logo but no Android one.
        Assert.Contains(Row + "/starsParent/star2: Image", screen);
        Assert.DoesNotContain(Row + "/starsParent/star3", screen);
        Assert.Contains(Row + "/logosParent/Apple: Image", screen);
        Assert.DoesNotContain(Row + "/logosParent/Android", screen);
        app.Do("click " + First);
        Assert.Equal("Talk Board", app.Text("ResultsCanvas/appInfoPanel/tName"));
        app.Do("click ResultsCanvas/appInfoPanel/bClose", "click ResultsCanvas/bNext");
        // After Next, AGE's table is active and COM's is not, so paging shows one category table
        // at a time.
        Assert.Equal(("AGENDA", false, true), (app.Text("ResultsCanvas/tCategory"), app.Active("ResultsCanvas/tablesParent/COM"), app.Active("ResultsCanvas/tablesParent/AGE")));

        // DefaultWebProxy is process-wide, so every later WebRequest in this test goes through
        // FirstAppsRequestFails.
        WebRequest.DefaultWebProxy = new FirstAppsRequestFails();
        app.Do("click TopCanvas/bResults", "wait 0.02");
        Assert.Equal("Day Planner", app.Text("ResultsCanvas/tablesParent/AGE/content/appPref(Clone)/tName"));

        // Offline, a newly added case study (the second cdePref) gets no rows in COM.
        App.Online(false);
        app.Do("click TopCanvas/bList", "click CdeCanvas/bAdd", "click CdeCanvas/contentPanel/cdePref(Clone)#2", "click TopCanvas/bResults", "wait 0.02");
        Assert.False(app.Active(Row));
    }

    [Fact]
    public void Categories_stop_at_both_ends()
    {
        App app = new App();
        app.OpenCase();
        app.Do("click TopCanvas/bResults", "click ResultsCanvas/bPrev");
        Assert.Equal("COMUNICADOR", app.Text("ResultsCanvas/tCategory"));
        // Nine Next taps from the first category end on EMOCIONES, and the Prev tap above shows
        // that COMUNICADOR holds at the lower end.
        for (int i = 0; i < 9; i++) { app.Do("click ResultsCanvas/bNext"); }
        Assert.Equal("EMOCIONES", app.Text("ResultsCanvas/tCategory"));
        Assert.True(app.Active("ResultsCanvas/tablesParent/EMO"));
    }

    [Fact]
    public void Score_thresholds_and_language_list()
    {
        App app = new App();
        app.OpenCase();
        app.Do("click TopCanvas/bResults");
        AppPref pref = Player.Resolve(First).GetComponent<AppPref>();
        // Each pair brackets a star boundary: 0.41 gives 5 but 0.4 gives 4, and 0.01 gives 3 while
        // 0 gives 2.
        foreach ((double score, int stars) in new[] { (0.41, 5), (0.4, 4), (0.21, 4), (0.2, 3), (0.01, 3), (0, 2), (-0.14, 2), (-0.16, 1), (-0.29, 1), (-0.31, 0) })
        {
            Assert.Equal(stars, pref.GetScore(score));
        }
        Assert.Equal("", app.Text("ResultsCanvas/tablesParent/COM/content/appPref(Clone)#2/tLanguages"));
        // Empty entries in the comma list are dropped and the rest are joined with ", ", so
        // ",es,,en," becomes "es, en".
        pref.SetApp(Player.Resolve("ResultsCanvas").GetComponent<E0_UI_Results>(), new AppsData { Name = "X", Languages = ",es,,en,", Platforms = "", Score = 0 });
        Assert.Equal("es, en", app.Text(First + "/tLanguages"));
    }

    /// <summary>The server stand-in, but the first apps request (category COM) finds no connection.</summary>
    class FirstAppsRequestFails : IWebProxy
    {
        int apps;
        public ICredentials Credentials { get; set; }
        /// <summary>
        /// apps++ == 0 holds only for the first uploadTechnologyApps request, and because
        /// &amp;&amp; short-circuits, the counter moves only on those requests. That first one goes
        /// to a closed local port, and every other request goes to App.Server.Url.
        /// </summary>
        public Uri GetProxy(Uri destination) => new Uri(destination.AbsolutePath.EndsWith("uploadTechnologyApps") && apps++ == 0 ? "http://127.0.0.1:" + App.ClosedPort() : App.Server.Url);
        public bool IsBypassed(Uri host) => false;
    }
}
