using UnityEngine;
using UnityEngine.UI;
using System;

public class Logic_Test9 : Logic_Test {

	[Header ("Test9 params")]
	public ScrollRect sR;
	private RectTransform musicImage;

	private float InactiveTouchTimes ;
	private float musicTouchTimes ;
	private float slideScreen ;
	private bool musicPlaying ;

	private string orientationState; 
	private float rotatedTimes;
	private float outTouchTimes;
	private float totalTouchTimes;
	private bool valChange;
	private float lastPosition;

	/// <summary>
	/// Snap points for four screens, about 0.33 apart.
	/// </summary>
	private float[] barPositions = new float[] { 0f, 0.33f, 0.66f, 1f }; //Actualmente hay 4 pantallas

	// Use this for initialization
	void Start () {
		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString ();
	}
	
	public void BackToMainScene(){
		PlayerPrefs.SetInt ("EndGame", 9);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + musicTouchTimes + "|TTGC" + InactiveTouchTimes + "|TTGD" + slideScreen;
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = (DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString (); //almaceno en ms los milisegundos __ 1000*3600*24*365*42
			E0_Logic_Main.cEx.updateDB ();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene("E0_CDE");
	}

	void Update () {
		if (ended)
			return;
		

		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				totalTouchTimes++;
			}
		}
		// Rotations are counted only on Android.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.deviceOrientation.ToString () != orientationState) {
				orientationState = Input.deviceOrientation.ToString ();
				rotatedTimes++;
			}
		}

		// Snapping waits until the scroll slows below 15, so the remaining fling cannot move it
		// off the snap point.
		if (valChange) {
			if (sR.velocity.magnitude < 15) {
				SliderScreen ();
				valChange = false;
			}
		}
	}

	public void MouseUp() {
		if (ended)
			return;
		// Only flags the release; the snap itself happens in Update.
		valChange = true;
	}

	public void SliderScreen(){
		if (ended)
			return;
		
		// lastPosition keeps the screen of the last snap (the first screen at the start), so
		// slideScreen counts only a snap onto another screen.
		// Each window reaches halfway to the next point, so the nearest point wins: 0.40 snaps to
		// 0.33, 0.50 to 0.66, 0.85 to 1, and 0.10 to 0.
		if (sR.horizontalNormalizedPosition > (barPositions[0]+barPositions[1])/2 && sR.horizontalNormalizedPosition < (barPositions[1]+barPositions[2])/2) {
			sR.horizontalNormalizedPosition = barPositions [1];
		} else if (sR.horizontalNormalizedPosition >= (barPositions[1]+barPositions[2])/2 && sR.horizontalNormalizedPosition < (barPositions[2]+barPositions[3])/2) {
			sR.horizontalNormalizedPosition = barPositions [2];
		} else if (sR.horizontalNormalizedPosition >= (barPositions[2]+barPositions[3])/2) {
			sR.horizontalNormalizedPosition = barPositions [3];
		} else {
			sR.horizontalNormalizedPosition = barPositions [0];
		}
		if (lastPosition != sR.horizontalNormalizedPosition) {
			slideScreen++;
			lastPosition = sR.horizontalNormalizedPosition;
		}
	}

	public void MusicInTouch(RectTransform imgRectTransform){
		if (ended)
			return;
		musicTouchTimes ++;
		musicImage = imgRectTransform;
		// The item goes fully transparent and its button is disabled, so each item can start the
		// music only once.
		musicImage.GetComponent<UnityEngine.UI.Image> ().color = new Color(0, 0, 0, 0);
		musicImage.transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().color = new Color (0, 0, 0, 0);
			
		musicImage.GetComponent<UnityEngine.UI.Button> ().interactable = false;
		PlayPersonMusic ();
	}

	public void InTouch (){
		if (ended)
			return;
		InactiveTouchTimes ++ ;
	}

	public void  OutTouch (){
		if (ended)
			return;
		outTouchTimes ++;
	}
}
