/*
 * Counts touches for a class that serves two scenes. Update counts ended touches and Android
 * orientation changes, and Button_Test45 calls SumInTouch on each press and SetPressedTime on each
 * release. BackToMainScene reports the counts and loads E0_CDE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logic_Test45 : Logic_Test {
	[Header("Test45 params")]
	private float pressedTime;
	private float totalTouchTimes, inTouchTimes;


	/***** extra *****/
	private string orientationState;
	private float rotatedTimes;


	public void BackToMainScene() {
		// Any scene not named Test4 is recorded as 5.
		if (SceneManager.GetActiveScene().name == "Test4") {
			PlayerPrefs.SetInt("EndGame", 4);
		} else {
			PlayerPrefs.SetInt("EndGame", 5);
		}

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + inTouchTimes;
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene("E0_CDE");
	}


	private void Start() {
		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString();
	}


	/// <summary>
	/// As in the other tests, nothing is counted after the end.
	/// </summary>
	private void Update() {
		if (ended) {
			return;
		}
		/*********** totalTouchTimes ************/
		foreach (var touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				totalTouchTimes += 1;
			}
		}

		/*********** rotated ************/
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.deviceOrientation.ToString() != orientationState) {
				orientationState = Input.deviceOrientation.ToString();
				rotatedTimes += 1;
			}
		}
	}


	public void SetPressedTime(float t) {
		// Keeps the longest hold seen; for example, holds of 0.4, 1.2 and 0.7 seconds leave 1.2.
		if (t > pressedTime) {
			pressedTime = t;
		}
	}

	public void SumInTouch() {
		if (ended) {
			return;
		}
		// A sound still playing from an earlier press is stopped first.
		if (aS.isPlaying) {
			aS.Stop ();
		}
		PlayPersonMusic ();

		inTouchTimes += 1;
	}
}
