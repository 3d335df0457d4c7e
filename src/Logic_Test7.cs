/*
 * Runs a test in which a train panel keeps scrolling and switches between upright and a quarter
 * turn every quarter of duration. It counts finished touches, orientation changes and changes into
 * the orientation the panel currently expects. BackToMainScene stores the counts on cEx as a
 * pipe-separated string with a Unix-epoch millisecond stamp, saves it and loads E0_CDE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Logic_Test7 : Logic_Test {

	[Header ("Test7 params")]
	public ScrollRect scrollRect;
	public RectTransform trainPanel;

	private float partsDuration;
	private int cont = 0;

	private float totalTouchTimes;

	private float rotatedTimes;
	private float inTrainTouchTimes;
	private float outTouchTimes;
	private float rightRotTimes;
	private string orientationState; 
	private DeviceOrientation correctOrientation;

	private Vector3 quarterTurn;
	private float scrollAnimSpeed = 0.0005f;

	private float sTime;

	// Use this for initialization
	void Start () {
		quarterTurn = new Vector3 (0, 0, 90);
		sTime = initTime;
		// Splits the test into four parts; a duration of 40 gives a switch every 10 seconds.
		partsDuration = duration/4;
		cont = 0;
		orientationState = Input.deviceOrientation.ToString ();
		correctOrientation = DeviceOrientation.Portrait;
	}
	
	public void BackToMainScene(){
		PlayerPrefs.SetInt ("EndGame", 7);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + rightRotTimes;
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = (DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString (); //almaceno en ms los milisegundos __ 1000*3600*24*365*42
			E0_Logic_Main.cEx.updateDB ();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene("E0_CDE");
	}

	// Update is called once per frame
	void Update () {
		if (ended)
			return;

		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				totalTouchTimes++;
			}
		}

		// Comparing the string forms counts every change, including FaceUp or Unknown.
		if (Input.deviceOrientation.ToString () != orientationState) {
			orientationState = Input.deviceOrientation.ToString ();
			rotatedTimes++;
			if (Input.deviceOrientation == correctOrientation)
				rightRotTimes++;
		}

		if (Time.time - sTime > partsDuration) {
			// With cont at 3, once another part has passed, this return also skips the scroll
			// below on every later frame.
			if (cont == 3)
				return;
			cont++;
			// Parts 1 and 3 turn the panel by minus 90 degrees on z and expect LandscapeRight;
			// part 2 sets it upright and expects Portrait.
			if (cont == 1 || cont == 3){
				trainPanel.rotation = Quaternion.Euler (-quarterTurn);
				correctOrientation = DeviceOrientation.LandscapeRight;
			}else{
				trainPanel.rotation = Quaternion.Euler (Vector3.zero);
				correctOrientation = DeviceOrientation.Portrait;
			}

			sTime = Time.time;
		}

		// The step is per frame, so at 60 fps the scroll moves 0.03 of its range each second.
		scrollRect.horizontalNormalizedPosition -= scrollAnimSpeed;

	}

	public void InTrainTouch (){
		if (ended)
			return;
		inTrainTouchTimes++;
	}

	public void OutTouch (){
		if (ended)
			return;
		outTouchTimes++;
	}
}
