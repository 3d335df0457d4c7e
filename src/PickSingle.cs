using UnityEngine;
using UnityEngine.UI;

public class PickSingle : MonoBehaviour {

	public Text AudioName;
	public AudioSource AudioSource;

	/// <summary>
	/// Holds the default Audio, with a null clip and no file name, until the first successful pick.
	/// </summary>
	NativeMusicPicker.Audio mAudio; // Optionally, can also be used if you wish to play the returned audio file path with other applications

	void Start()
	{
		// Prevent phone from going to sleep mode
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void PlayPause()
	{
		if (AudioSource.isPlaying && AudioSource.clip != null)
		{
			AudioSource.Pause();
			SimpleToast.MakeToast("Pause", SimpleToast.ToastLength.LENGTH_SHORT);
		}
		else
		{
			AudioSource.Play();
			SimpleToast.MakeToast("Play", SimpleToast.ToastLength.LENGTH_SHORT);
		}
	}

	public void PickASong()
	{
		AudioName.text = "Loading audio file...";

		if (AudioSource.isPlaying)
		{
			PlayPause();
		}

		// Unsubscribing first keeps repeated picks from running each handler more than once.
		unsubscribeFromEvents();
		NativeMusicPicker nmp = GameObject.FindObjectOfType<NativeMusicPicker>();
		nmp.AudioReadyEvent += OnAudioReady;
		nmp.AudioErrorEvent += OnAudioProccessErrorEvent;
		nmp.AudioPathReadyEvent += OnAudioPathReady;

		nmp.ChooseAudioFile();
	}

	private void unsubscribeFromEvents()
	{
		NativeMusicPicker nmp = GameObject.FindObjectOfType<NativeMusicPicker>();
		nmp.AudioReadyEvent -= OnAudioReady;
		nmp.AudioErrorEvent -= OnAudioProccessErrorEvent;
		nmp.AudioPathReadyEvent -= OnAudioPathReady;
	}

	public void OnAudioProccessErrorEvent(string error)
	{
		// continuePlaying is invoked by name after 4 seconds, so renaming it breaks the restore
		// without a compile error.
		AudioName.text = error;

		// Continue playing the previous audio file if audio file processing fails for new one
		Invoke("continuePlaying", 4);
	}

	private void continuePlaying()
	{
		// Before any successful pick, mAudio has no file name to show.
		AudioName.text = mAudio.GetFileName();
	}

	public void OnAudioPathReady(string path)
	{
		SimpleToast.MakeToast(path, SimpleToast.ToastLength.LENGTH_SHORT);
	}

	public void OnAudioReady(NativeMusicPicker.Audio audio)
	{
		// Skips the default Audio, whose clip is null. The previous clip is destroyed before the
		// new one replaces it.
		if (mAudio.GetAudioClip() != null)
		{
			mAudio.Unload();
		}
		this.mAudio = audio;

		AudioName.text = mAudio.GetFileName();
		AudioSource.clip = mAudio.GetAudioClip();
		AudioSource.Play();
	}
}
