/*
 * Runs each of the twelve test scenes through Play and Back from TestScreenTests and feeds them
 * taps, drags, rotations, collisions and waits. Each test then checks the properties string stored
 * on the exercise and the end panel title. A wait of 33.1 s covers a full run: Test2 shows the 30
 * s part ending with the bip sound and the return panel coming about 3 s later. Back asserts that
 * returnTablet is active before tapping it, so a scene that has not finished fails there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScreenTests;

public class TestSceneTests
{
    const string EndTitle = "TestCanvas/endTestPanel/endTestTitle";

    [Fact]
    public void Test1_ends_on_pause_and_resume()
    {
        App app = Play(1);
        // Pausing and resuming the app ends Test1 without waiting out a timed run.
        app.Do("pause", "resume");
        Back(app);
        Assert.Equal("Leave and come back", app.Text(EndTitle));
    }

    [Fact]
    public void Test2_counts_touches_ball_taps_and_rotations()
    {
        App app = Play(2);
        // The inputs cover each kind of event this scene takes: two ball taps, a block tap, a
        // rotation and a ball-to-block collision.
        app.Do("click Ball", "click Ball", "click Block", "rotate LandscapeLeft", "collide Ball Block", "wait 30");
        Assert.Contains("Logic: AudioSource playing bip", app.Show());
        app.Do("wait 3.1");
        Exercise e = Back(app);
        Assert.Equal(("TTS3|TTGA1|TTGB2|TTGC1", true), (e.properties, e.didit));
        Assert.Equal("Rolling ball", app.Text(EndTitle));
    }

    [Fact]
    public void Test3_taps_drop_split_and_remove_balls()
    {
        App app = Play(3);
        app.Do("click Plane");
        // A tap on the plane drops two Steel balls.
        Assert.Equal(2, Count(app, "Steel(Clone)"));
        app.Do("click Steel(Clone)");
        // Tapping one Steel ball removes it and leaves four Spawn objects; tapping a Spawn object
        // leaves three by the end of the run.
        Assert.Equal((1, 4), (Count(app, "Steel(Clone)"), Count(app, "Spawn")));
        app.Do("click Spawn0(Clone)", "wait 33.1");
        Assert.Equal(3, Count(app, "Spawn"));
        Assert.Equal("TTS3|TTGA0|TTGB1|TTGC1", Back(app).properties);
    }

    /// <summary>
    /// Counts only active objects whose name begins with the prefix, so "Spawn" matches
    /// Spawn0(Clone) and any other name starting that way.
    /// </summary>
    static int Count(App app, string name) => Engine.AllGameObjects().Count(g => g.activeInHierarchy && g.name.StartsWith(name));

    [Fact]
    public void Test4_presses_play_the_persons_music()
    {
        App app = Play(4);
        // The first Button tap starts the person's music, cancionfondo.
        Assert.Contains("Logic: AudioSource playing cancionfondo", app.Do("click Button", "show"));
        app.Do("click Button", "wait 33.1");
        Assert.Equal("TTS2|TTGA0|TTGB2", Back(app).properties);
        Assert.Equal("Music button", app.Text(EndTitle));
    }

    [Fact]
    public void Test5_presses_are_counted_under_its_own_number()
    {
        App app = Play(5);
        app.Do("click Button", "wait 33.1");
        // Test5 uses the same Button as Test4, but the single tap is stored in Test5's own
        // exercise properties.
        Assert.Equal("TTS1|TTGA0|TTGB1", Back(app).properties);
        Assert.Equal("Music button again", app.Text(EndTitle));
    }

    [Fact]
    public void Test6_shows_three_sliders_a_third_of_the_time_each()
    {
        App app = Play(6);
        // Each slider is hidden again after about 10 s, and the Cylinder drag gets 13 s before the
        // run ends.
        app.Do("down Horizontal", "set Horizontal 0.9", "up", "wait 10");
        Assert.False(app.Active("Horizontal"));
        app.Do("down Vertical", "set Vertical 0.95", "up", "wait 10");
        Assert.False(app.Active("Vertical"));
        app.Do("down Cylinder", "move -10 -100", "up", "wait 13");
        Assert.Equal("TTS3|TTGA0|TTGB0|TTGC1|TTGD0|TTGE1|TTGF0|TTGG1", Back(app).properties);
    }

    [Fact]
    public void Test6_slider_thresholds_tell_an_end_from_a_touch()
    {
        App app = Play(6);
        // Releases at 0.5, 0.04 and 0.81 leave the slider at 1, and 2.1 s later it reads 0.
        foreach (string value in new[] { "0.5", "0.04", "0.81" }) { app.Do("down Horizontal", "set Horizontal " + value, "up"); }
        Assert.Contains("Horizontal: Slider 1", app.Show());
        app.Do("wait 2.1");
        Assert.Contains("Horizontal: Slider 0\n", app.Show());
        app.Do("wait 8", "down Vertical", "set Vertical 0.8", "up", "wait 10", "down Cylinder", "move 100 0", "up", "wait 13");
        Assert.Equal("TTS5|TTGA0|TTGB2|TTGC1|TTGD1|TTGE0|TTGF1|TTGG0", Back(app).properties);
    }

    [Fact]
    public void Test7_counts_right_rotations_as_the_train_turns()
    {
        App app = Play(7);
        // The train is tapped, and after 8 s the tablet turns right and then back to portrait.
        app.Do("click Train", "wait 8", "rotate LandscapeRight", "rotate Portrait", "wait 26");
        Assert.Equal("TTS1|TTGA2|TTGB1", Back(app).properties);
    }

    [Fact]
    public void Test8_volume_buttons_move_the_bars()
    {
        App app = Play(8);
        // Two Down taps and one Up tap leave Bar8 lit and Bar9 dark.
        app.Do("click bDown", "click bDown", "click bUp");
        string screen = app.Show();
        Assert.Contains("Volume/Bar8/i_color: Image", screen);
        Assert.DoesNotContain("Volume/Bar9/i_color: Image", screen);
        app.Do("wait 33.1");
        Assert.Equal("TTS3|TTGA0|TTGB0|TTGC1|TTGD0|TTGE2|TTGF0|TTGG1|TTGH2", Back(app).properties);
    }

    [Fact]
    public void Test8_volume_stops_at_1_and_at_0()
    {
        App app = Play(8);
        // Up at full volume stays at 1, and eleven Down taps from there reach 0 and leave Bar0
        // dark, so both ends clamp.
        app.Do("click bUp");
        AudioSource audio = Player.Resolve("Logic").GetComponent<AudioSource>();
        Assert.Equal(1f, audio.volume);
        Assert.Contains("Volume/Bar9/i_color: Image", app.Show());
        app.Do(Enumerable.Repeat("click bDown", 11).ToArray());
        Assert.Equal(0f, audio.volume);
        Assert.DoesNotContain("Volume/Bar0/i_color: Image", app.Show());
        app.Do("wait 33.1");
        Assert.Equal("TTS12|TTGA0|TTGB0|TTGC0|TTGD0|TTGE10|TTGF0|TTGG1|TTGH11", Back(app).properties);
    }

    [Fact]
    public void Test9_counts_screen_changes_and_music_items()
    {
        App app = Play(9);
        // Three scroll releases, two taps on Music0 and one on Inactive, then the full run.
        app.Do("down ScrollRect", "set ScrollRect 0.4", "up", "down ScrollRect", "set ScrollRect 0.3", "up",
            "down ScrollRect", "set ScrollRect 0.9", "up", "click Music0", "click Music0", "click Inactive", "wait 33.1");
        Assert.Equal("TTS6|TTGA0|TTGB1|TTGC1|TTGD2", Back(app).properties);
    }

    [Fact]
    public void Test9_snap_windows()
    {
        App app = Play(9);
        // Each release snaps to the nearest of the stops 0, 0.33, 0.66 and 1; for example, 0.55 is
        // 0.11 from 0.66 and 0.22 from 0.33, so it goes to 0.66.
        foreach ((string value, string snapped) in new[] { ("0.1", "0"), ("0.4", "0.33"), ("0.55", "0.66"), ("0.85", "1") })
        {
            app.Do("down ScrollRect", "set ScrollRect " + value, "up", "wait 0.02");
            Assert.Contains("ScrollRect: ScrollRect " + snapped + "\n", app.Show());
        }
    }

    [Fact]
    public void Test10_drags_the_dog_to_the_bone()
    {
        App app = Play(10);
        // After touching xBorderMin the dog can be dragged, and the move puts it at a positive x.
        app.Do("click Dog", "click xBorderMin", "click Bone", "collide Dog xBorderMin", "down Dog", "move 900 1500", "wait 0.2");
        Assert.True(Player.Resolve("Dog").transform.position.x > 0);
        // Releasing the dog on the bone hides the bone.
        app.Do("collide Dog Bone", "up");
        Assert.False(app.Active("Bone"));
        Assert.Equal("TTS4|TTGA0|TTGB2|TTGC1|TTGD1|TTGE1", Back(app).properties);
    }

    [Fact]
    public void Test11_counts_photos_until_the_time_is_over()
    {
        App app = Play(11);
        string photo = app.File("photo.png");
        // A photo sent through ImagePickerCallback appears in Image, and 3.1 s later the gallery
        // opens again for Logic.
        app.Do("send Logic ImagePickerCallback " + photo);
        Assert.Contains("Image: RawImage photo", app.Show());
        Assert.Contains("ImagePicker: open gallery for Logic", app.Do("wait 3.1", "send Logic ImagePickerCallback " + photo, "wait 27"));
        Assert.Contains("Logic: AudioSource playing bip", app.Show());
        app.Do("wait 3.1");
        Assert.Equal("TTS0|TTGA0|TTGB2", Back(app).properties);
    }

    [Fact]
    public void Test12_ends_on_pause_and_resume_and_is_done()
    {
        // Etc/GMT-9 runs the test in a zone away from UTC, yet creation and changed must still be
        // Unix milliseconds within the last minute of UTC now.
        App app = Play(12, zone: "Etc/GMT-9");
        app.Do("pause", "resume");
        Exercise e = Back(app);
        Assert.True(e.didit);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Assert.InRange(double.Parse(e.creation), now - 60000, now);
        Assert.InRange(double.Parse(e.changed), now - 60000, now);
        Assert.Equal(("E0_CDE", "Close and open"), (SceneManager.GetActiveScene().name, app.Text(EndTitle)));
    }
}
