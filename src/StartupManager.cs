/*
 * Waits a frame at a time until LocalizationManager reports ready, then loads the E0_CDE scene.
 */
using UnityEngine;
using System.Collections;

public class StartupManager : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

		// Needs LocalizationManager.instance to be set already; its Awake runs before this Start
		// in the same scene.
		while (!LocalizationManager.instance.GetIsReady())
		{
			yield return null;
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene ("E0_CDE");
	}
}
