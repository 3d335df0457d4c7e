/*
 * Lets the user choose a song through the scene's NativeMusicPicker and plays the loaded clip on
 * AudioSource. The chosen file path is saved on E0_Logic_Main.cCs before the info view is rebuilt
 * through lm. PickASong pauses playback, releases any previously loaded clip and subscribes the
 * three picker events again before opening the chooser.
 */
using UnityEngine;

public class INFO_CDE_Music : MonoBehaviour {

	public AudioSource AudioSource;
	private NativeMusicPicker.Audio mAudio;
	public E0_Logic_Main lm;

	void Start () {
		// Keeps the screen from dimming while this component's scene is running.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void PlayPause(){
		if (AudioSource.isPlaying && AudioSource.clip != null)
			AudioSource.Pause();
		else
			AudioSource.Play();
	}
		
	#region methods
	public void PickASong(){
		if (AudioSource.isPlaying)
			PlayPause ();

		// A clip that was already loaded is unloaded and replaced by an empty Audio before a new
		// pick starts.
		if(mAudio.GetAudioClip() != null){
			mAudio.Unload();
			mAudio = new NativeMusicPicker.Audio ();
		}

		// Removing the handlers first means a repeated PickASong leaves each handler subscribed
		// once, not once per call.
		unsubscribeFromEvents();
		NativeMusicPicker mNativeMusicPicker = FindObjectOfType<NativeMusicPicker>();
	
		mNativeMusicPicker.AudioReadyEvent += OnAudioReady;
		mNativeMusicPicker.AudioErrorEvent += OnAudioProccessErrorEvent;
		mNativeMusicPicker.AudioPathReadyEvent += OnAudioPathReady;

		mNativeMusicPicker.ChooseAudioFile();
	}


	private void unsubscribeFromEvents()
	{
		NativeMusicPicker mNativeMusicPicker = FindObjectOfType<NativeMusicPicker>();
		mNativeMusicPicker.AudioReadyEvent -= OnAudioReady;
		mNativeMusicPicker.AudioErrorEvent -= OnAudioProccessErrorEvent;
		mNativeMusicPicker.AudioPathReadyEvent -= OnAudioPathReady;
	}

	public void OnAudioProccessErrorEvent(string error) {
		Invoke("continuePlaying",4f);
	}

	void continuePlaying(){}

	public void OnAudioPathReady(string path){
		// The path is stored on cCs and in its row, and the info view is rebuilt to show it.
		E0_Logic_Main.cCs.music = path;
		E0_Logic_Main.cCs.updateDB();
		lm.StateInfo ();
	}

	/// <summary>
	/// Playback starts at once with the clip taken from the picked audio.
	/// </summary>
	public void OnAudioReady(NativeMusicPicker.Audio audio){		
			mAudio = audio;
			AudioSource.clip = mAudio.GetAudioClip();
			AudioSource.Play(); 		
	}
	#endregion
}
