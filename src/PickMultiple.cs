/*
 * Lets the user pick several audio files through the scene's NativeMusicPicker and plays them as a
 * wrapping playlist on one AudioSource. PickMultipleSongs stops playback, unloads and clears the
 * previous set, re-subscribes its four handlers and starts the native multi-picker. Clips then
 * arrive one by one in OnAudioReady, which appends each and starts index 0 when the source is
 * silent. Previous and Next step through audioList modulo its length, and playAudioFileAt records
 * the position it played in currentAudioFile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PickMultiple : MonoBehaviour {

	public Text AudioName;
	public AudioSource AudioSource;

	/// <summary>
	/// Clips in arrival order; the only list Previous, Next and playAudioFileAt index into.
	/// </summary>
	List<NativeMusicPicker.Audio> audioList;
	List<string> audioPaths; // Optionally, can also be used if you wish to play the returned audio file path with other applications

	int numberOfPickedAudioFiles;
	/// <summary>
	/// Index of the clip last started by playAudioFileAt; it starts at 0.
	/// </summary>
	int currentAudioFile;

	void Start()
	{
		// Prevent phone from going to sleep mode
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		audioList = new List<NativeMusicPicker.Audio>();
		audioPaths = new List<string>();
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

	public void Previous()
	{
		if (audioList.Count > 0)
		{
			// Adding Count before the modulo keeps the result non-negative: with 3 clips at
			// position 0, (0 - 1 + 3) % 3 = 2, so Previous wraps to the last clip.
			int position = (currentAudioFile - 1 + audioList.Count) % audioList.Count;
			playAudioFileAt(position);
		}
	}

	public void Next()
	{
		if (audioList.Count > 0)
		{
			int position = (currentAudioFile + 1) % audioList.Count;
			playAudioFileAt(position);
		}
	}

	public void PickMultipleSongs()
	{
		AudioName.text = "Loading audio files...";

		if (AudioSource.isPlaying)
		{
			PlayPause();
		}
		// The source lets go of its clip before the clips are destroyed
		AudioSource.clip = null;

		// Need to clear the list for the case that user picks a new set of audio files
		foreach (NativeMusicPicker.Audio audio in audioList)
		{
			audio.Unload();
		}

		audioPaths.Clear();
		audioList.Clear();
		numberOfPickedAudioFiles = 0;

		// Removing the handlers before adding them keeps them from being attached twice on a
		// repeated pick, which would add every arriving clip to the list twice.
		unsubscribeFromEvents();
		NativeMusicPicker nmp = GameObject.FindObjectOfType<NativeMusicPicker>();
		nmp.AudioReadyEvent += OnAudioReady;
		nmp.AudioErrorEvent += OnAudioProccessErrorEvent;
		nmp.AudioPathReadyEvent += OnAudioPathReady;
		nmp.NumberOfAudioFilesPickedEvent += OnNumberOfAudioFilesPicked;

		nmp.ChooseMultipleAudioFiles();
	}

	private void unsubscribeFromEvents()
	{
		NativeMusicPicker nmp = GameObject.FindObjectOfType<NativeMusicPicker>();
		nmp.AudioReadyEvent -= OnAudioReady;
		nmp.AudioErrorEvent -= OnAudioProccessErrorEvent;
		nmp.AudioPathReadyEvent -= OnAudioPathReady;
		nmp.NumberOfAudioFilesPickedEvent -= OnNumberOfAudioFilesPicked;
	}

	public void OnAudioProccessErrorEvent(string error)
	{
		AudioName.text = error;
	}

	public void OnAudioPathReady(string path)
	{
		SimpleToast.MakeToast(path, SimpleToast.ToastLength.LENGTH_SHORT);
		audioPaths.Add(path);
	}

	public void OnNumberOfAudioFilesPicked(int number)
	{
		numberOfPickedAudioFiles = number;

		Debug.Log("User picked " + numberOfPickedAudioFiles + " audio files.");
	}

	private void playAudioFileAt(int position)
	{
		// Rejects positions past the end; Previous and Next only produce values from 0 to Count -
		// 1.
		if (position < audioList.Count)
		{
			AudioName.text = audioList[position].GetFileName();
			AudioSource.clip = audioList[position].GetAudioClip();
			AudioSource.Play();

			currentAudioFile = position;
		}
	}

	public void OnAudioReady(NativeMusicPicker.Audio audio)
	{
		audioList.Add(audio);

		// A clip arriving while the source is silent restarts the list at index 0; otherwise it
		// only waits in the list.
		if (!AudioSource.isPlaying)
		{
			playAudioFileAt(0);
		}
	}
}
