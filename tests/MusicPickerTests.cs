/*
 * Drives the music picker scenes through App commands and fakes the native side by sending
 * ChooseAudioFileCallback and NumberOfAudioFilesPickedCallback messages to NativeMusicPicker. Each
 * check then reads the AudioName label or the Show output. A short wait after each send gives the
 * scene time to load the file before anything is asserted.
 */
using Xunit;

public class MusicPickerTests
{
    [Fact]
    public void Pick_single_plays_pauses_and_shows_an_error_for_four_seconds()
    {
        App app = new App(scene: "PickSingle");
        string song = app.File("song.wav");
        // Tapping bPick asks the native side for a file, and the send on the next line stands in
        // for its reply.
        Assert.Contains("ChooseAudioFile", app.Do("click bPick"));
        app.Do("send NativeMusicPicker ChooseAudioFileCallback " + song, "wait 0.02");
        Assert.Equal("song.wav", app.Text("AudioName"));
        Assert.Contains("Picker: AudioSource playing song", app.Show());
        Assert.Contains("java.lang.String.new(Pause)", app.Do("click bPlay"));
        Assert.DoesNotContain("AudioSource playing", app.Show());
        // A non-audio file replaces the label with an error, and the wait 4 below checks that the
        // last good name comes back.
        app.Do("click bPick", "send NativeMusicPicker ChooseAudioFileCallback " + app.File("notes.txt"), "wait 0.02");
        Assert.Equal("Audio type not supported.", app.Text("AudioName"));
        app.Do("wait 4");
        Assert.Equal("song.wav", app.Text("AudioName"));
    }

    [Fact]
    public void Pick_multiple_goes_round_the_songs()
    {
        App app = new App(scene: "PickMultiple");
        // zero.wav is picked first, so the asserts after it show the two-file pick replacing it:
        // Next and Previous cycle only one.wav and two.wav and wrap at each end.
        app.Do("wait 0.02", "click bPick", "send NativeMusicPicker ChooseAudioFileCallback " + app.File("zero.wav"), "wait 0.02");
        app.Do("click bPick", "send NativeMusicPicker NumberOfAudioFilesPickedCallback 2",
            "send NativeMusicPicker ChooseAudioFileCallback " + app.File("one.wav"), "send NativeMusicPicker ChooseAudioFileCallback " + app.File("two.wav"), "wait 0.04");
        Assert.Equal("one.wav", app.Text("AudioName"));
        app.Do("click bNext");
        Assert.Equal("two.wav", app.Text("AudioName"));
        app.Do("click bNext");
        Assert.Equal("one.wav", app.Text("AudioName"));
        app.Do("click bPrevious");
        Assert.Equal("two.wav", app.Text("AudioName"));
    }
}
