using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Bridge to a native Android picker. Every native call goes through CallStatic by method name, so
/// these string names must match the static methods of the Java class.
/// </summary>
public class NativeMusicPicker : MonoBehaviour
{

	public enum ReturnType { Audio, Path };
	/// <summary>
	/// Audio loads a clip before raising AudioReadyEvent. Path only hands the chosen path to
	/// AudioPathReadyEvent and loads nothing.
	/// </summary>
	public ReturnType returnType = ReturnType.Audio;

	public bool ShouldClearCache = true;

	// Callback used to send back the picked Audio file
	public delegate void AudioReadyDelegate(Audio audio);
	public event AudioReadyDelegate AudioReadyEvent;

	// Callback used in case some error occured
	public delegate void AudioErrorDelegate(string error);
	public event AudioErrorDelegate AudioErrorEvent;

	// Callback used to send back the path to the selected audio file
	public delegate void AudioPathReadyDelegate(string path);
	public event AudioPathReadyDelegate AudioPathReadyEvent;

	// Callback used to send back the number of selected audio files
	public delegate void NumberOfAudioFilesPickedDelegate(int number);
	public event NumberOfAudioFilesPickedDelegate NumberOfAudioFilesPickedEvent;

	public struct Audio
	{
		private string FileName;
		private AudioClip AudioClip;

		// Structure used to return selected audio file
		public Audio(string fileName, AudioClip audioClip)
		{
			this.FileName = fileName;
			this.AudioClip = audioClip; 
		}

		public string GetFileName()
		{
			return this.FileName;
		}

		public AudioClip GetAudioClip()
		{
			return this.AudioClip;
		}

		/// <summary>
		/// Frees the sample data, then destroys the clip, so the clip must not be played
		/// afterwards. A default Audio has a null clip and must not be unloaded.
		/// </summary>
		public void Unload()
		{
			this.AudioClip.UnloadAudioData();
			Destroy(AudioClip);
		}
	}

	// Invoke native Audio picker
	public void ChooseAudioFile()
	{
		// When ShouldClearCache is set, the cache is always cleared before the picker opens.
		if (ShouldClearCache)
		{
			ClearCache();
		}

		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass nmpClass = new AndroidJavaClass("si.zanozbot.nativemusicpicker.MainActivity");

		if (ShouldClearCache)
		{
			nmpClass.CallStatic("ClearCache", unityActivity);
		}
		nmpClass.CallStatic("ChooseAudioFile", unityActivity);
	}

	// Invoke native multiple Audio picker
	public void ChooseMultipleAudioFiles()
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass nmpClass = new AndroidJavaClass("si.zanozbot.nativemusicpicker.MainActivity");

		if (ShouldClearCache)
		{
			nmpClass.CallStatic("ClearCache", unityActivity);
		}
		nmpClass.CallStatic("ChooseMultipleAudioFiles", unityActivity);
	}

	// Invoke native cache clearer
	public void ClearCache()
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass nmpClass = new AndroidJavaClass("si.zanozbot.nativemusicpicker.MainActivity");
		nmpClass.CallStatic("ClearCache", unityActivity);
	}

	// Callback when Audio file is selected
	private void ChooseAudioFileCallback(string path)
	{
		if (returnType == ReturnType.Path)
		{
			if (AudioPathReadyEvent != null)
			{
				AudioPathReadyEvent(path);
			}
		}
		else
		{
			// The coroutine is started by name, so renaming openSelectedAudio breaks loading
			// without a compile error.
			StartCoroutine("openSelectedAudio", path);
		}
	}

	// Callback when something goes wrong
	private void AudioFileErrorCallback(string error)
	{
		if (AudioErrorEvent != null)
		{
			AudioErrorEvent(error);
		}
	}

	// Callback for the number of selected audio files
	private void NumberOfAudioFilesPickedCallback(string stringNumber)
	{
		if (NumberOfAudioFilesPickedEvent != null)
		{
			// The number arrives as text, and int.Parse throws on anything that is not a whole
			// number. The text is only parsed when someone is subscribed.
			int number = int.Parse(stringNumber);

			NumberOfAudioFilesPickedEvent(number);
		}
	}

	public void OpenAudioFromPath(string path)
	{
		StartCoroutine("openSelectedAudio", path);
	}

	private IEnumerator openSelectedAudio(string path)
	{
		WWW www = new WWW("file://" + path);

		// Wait for audio to load
		while (!www.isDone) {
			// Checks once per frame until the download has finished.
			yield return 0;
		}

		// Only the text after the last separator is kept, so the prefix does not change the
		// result: "/sdcard/Music/a.mp3" gives "a.mp3".
		string fileName = Path.GetFileName("file://" + path);
		// The clip is taken before Dispose releases the download.
		AudioClip audioClip = www.GetAudioClip(true);
		www.Dispose();

		// A null clip means the file could not be decoded as audio, and this is reported as an
		// error instead of a ready event.
		if (audioClip != null)
		{
			Audio audio = new Audio(fileName, audioClip);
			if (AudioReadyEvent != null)
			{
				AudioReadyEvent(audio);
			}
		}
		else
		{
			if (AudioErrorEvent != null)
			{
				AudioErrorEvent("Audio type not supported.");
			}
		}
	}
}
