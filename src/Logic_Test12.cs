/*
 * Measures time spent away from the app. Pausing stores the time, and resuming after such a pause
 * stores the elapsed span and calls the inherited ReturnTablet. BackToMainScene marks the shared
 * record done and loads E0_CDE.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logic_Test12 : Logic_Test {
	DateTime standbyTime;
	DateTime switchOnTime;
	bool paused;
	TimeSpan resTime;
	
	
	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 12);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene("E0_CDE");
	}
	
	
	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			standbyTime = DateTime.Now;
			paused = true;
		} else {
			if (!paused)
				return;
			switchOnTime = DateTime.Now;
			resTime = switchOnTime - standbyTime;
			
			ReturnTablet();
		}
	}
}
