/*
 * Runs a volume test in which up and down buttons move vol by a tenth between 0 and 1. Child
 * images under parentVolImages show the level while aS plays personAc at that volume. Presses,
 * real changes and presses at a limit are counted, along with finished touches and Android
 * orientation changes. BackToMainScene saves a subset of these counts on cEx and returns to
 * E0_CDE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Logic_Test8 : Logic_Test {

	[Header ("Test8 params")]
	public Transform parentVolImages;

	private float volStep;
	private float vol;
	private float volMax;

	private float touchSoftUp;
	private float touchSoftUpWithMax;
	private float touchSoftDown;
	private float touchSoftDownWithMin;

	private float touchHardUp;
	private float touchHardUpWithMax;
	private float touchHardDown;
	private float touchHardDownWithMin;

	private float outTouchTimes;
	private float totalTouchTimes;
	private float touchInGraph;
	private float realUpVol;
	private float realDownVol;

	private string orientationState; 
	private float rotatedTimes;

	// Use this for initialization
	void Start () {
		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString ();
		volMax = 1.0f;
		// vol starts from the source's volume, yet every level image is lit below whatever that
		// volume is, until the first press calls CheckVolume.
		vol = aS.volume;
		volStep = volMax/10f;

		for (int i = 0; i < parentVolImages.childCount; i++) {
			parentVolImages.GetChild (i).Find ("i_color").GetComponent<Image> ().enabled = true;
		}

		aS.clip = personAc;
		aS.Play ();
	}
	
	public void BackToMainScene(){
		
		PlayerPrefs.SetInt ("EndGame", 8);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + touchHardUp + "|TTGC" + realUpVol + "|TTGD" + touchHardDown + "|TTGE" + realDownVol + "|TTGF" + touchInGraph + "|TTGG" + touchSoftUp + "|TTGH" + touchSoftDown;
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

		// Rotations are counted only on Android.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.deviceOrientation.ToString () != orientationState) {
				orientationState = Input.deviceOrientation.ToString ();
				rotatedTimes++;
			}
		}
	}
		
	public void CheckVolume(){
		// vol 0.35 gives Ceil(3.5) = 4, so four images are lit and the volume becomes 0.4.
		int iVol = (int)Mathf.Ceil (vol * 10);

		for (int i1 = 0; i1 < iVol; i1++) { //Enseño
			parentVolImages.GetChild (i1).Find ("i_color").GetComponent<Image> ().enabled = true;
		}
		// Hides the remaining images; parentVolImages needs at least iVol children, or GetChild
		// throws.
		for (int i1 = iVol; i1 < parentVolImages.childCount; i1++) { //Oculto
			parentVolImages.GetChild (i1).Find ("i_color").GetComponent<Image> ().enabled = false;
		}

		aS.volume = Mathf.Ceil (vol * 10) / 10;
	}

	public void TurnUpVol(){
		if (ended)
			return;
		touchSoftUp++;

		if (vol < 1) {
			vol += volStep;
			realUpVol++;
			// Clamps any overshoot from the float step at full volume.
			if (vol > 1)
				vol = 1;
		} else {
			vol = 1;
			touchSoftUpWithMax++;
		}

		CheckVolume ();
	}

	public void TurnDownVol(){
		if (ended)
			return;
		touchSoftDown++;
		// There is no clamp here, so vol 0.05 becomes -0.05, CheckVolume lights no images and sets
		// volume 0; the next press then resets vol to 0 and counts a press at the minimum.
		if (vol > 0) {
			vol -= volStep;
			realDownVol++;
		} else {
			vol = 0;
			touchSoftDownWithMin++;
		}

		CheckVolume ();
	}

	public void OutTouch (){
		if (ended)
			return;
		outTouchTimes++;
	}

}
