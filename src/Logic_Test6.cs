/*
 * Runs three sliders in turn, each active for a third of the test duration: two UI Sliders and, at
 * index 2, a handle rotated by dragging. CheckSlidersState sorts each attempt into a completed
 * slide, a bare touch or a partial slide, and resets the control. A completed slide plays the
 * inherited sound and holds the control at its end for two seconds, which Update enforces. Update
 * also switches sliders and counts ended touches and Android orientation changes, and
 * BackToMainScene reports the counts and loads E0_CDE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Logic_Test6 : Logic_Test {
	[Header("Test6 params")]
	public List<RectTransform> slidersList;
	private int listCont;
	private bool resetSlider, resetSlider3;
	public float offsetSlider3;
	private float partsDuration;


	/***** extra *****/
	private float touchSliderTimes, touchHorizontalTimes, touchVerticalTimes, touchCylinderTimes;
	private float endHorizontal, endVertical, endCylinder;
	private float slideAndEndsTimes, slideButNoEndsTimes;
	private float outTouchTimes;
	private float rotatedTimes;
	private string orientationState;
	private float totalTouchTimes;
	private float resetSliderTime;
	private float sTime;
	

	// Use this for initialization
	void Start () {
		// The first part's clock starts at the inherited initTime, not at Start.
		sTime = initTime;

		listCont = 0;

		// For example, a 30-second test gives 10 seconds per slider. The list must hold at least
		// one entry, and the handle logic expects the rotating one at index 2.
		partsDuration = duration / 3;

		slidersList [listCont].gameObject.SetActive (true);

		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString();
	}


	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 6);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + touchHorizontalTimes + "|TTGC" + endHorizontal + "|TTGD" + touchVerticalTimes + "|TTGE" + endVertical + "|TTGF" + touchCylinderTimes + "|TTGG" + endCylinder;
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene("E0_CDE");
	}
	
	
	// Update is called once per frame
	void Update () {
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

		// At the end of a part the current slider hides. After the last one, none is shown and
		// this check repeats each frame without advancing.
		if (Time.time - sTime >= partsDuration) {
			slidersList [listCont].gameObject.SetActive (false);

			if (listCont == slidersList.Count - 1) {
				return;
			}
			
			listCont++;
			// A hold from the last slider's completed slide does not carry over to this one.
			resetSlider = false;
			
			slidersList [listCont].gameObject.SetActive (true);

			sTime = Time.time;
		}

		// For two seconds after a completed slide the value is pinned at 1, then dropped back to
		// 0.
		if (resetSlider && listCont != 2) {
			slidersList [listCont].GetComponent<Slider> ().value = 1;

			if (Time.time - resetSliderTime >= 2) {
				resetSlider = false;

				slidersList [listCont].GetComponent<Slider> ().value = 0;
			}
		}

		if (resetSlider3 && listCont == 2) {
			// The rotating handle is held at -90 degrees for two seconds, then returned to -270,
			// the angle CheckSlidersState resets it to.
			slidersList [listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);

			if (Time.time - resetSliderTime >= 2) {
				slidersList [listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);

				resetSlider3 = false;
			}
		}
	}

	public void DragSlider3() {
		if (ended) {
			return;
		}

		if (Application.platform == RuntimePlatform.Android) {
			// On Android the first touch is measured against the slider's own position; elsewhere
			// the mouse is measured against the handle's position.
			Vector3 offset = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - slidersList [listCont].position;

			offset.Normalize ();

			// This is the angle from the centre to the pointer, in degrees from -180 to 180. For
			// example, pointing straight down gives -90, which is accepted when offsetSlider3 is
			// 0.
			float rotZ = Mathf.Atan2 (offset.y, offset.x) * Mathf.Rad2Deg;

			// Angles outside -271 to -89 after the offset are ignored, which limits the handle to
			// about a half-turn.
			if (rotZ + offsetSlider3 < -89 && rotZ + offsetSlider3 > -271) {
				slidersList[listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, rotZ + offsetSlider3);
			}
		} else {
			Vector3 offset = Input.mousePosition - slidersList [listCont].GetChild (0).GetComponent<RectTransform>().position;

			offset.Normalize ();

			float rotZ = Mathf.Atan2 (offset.y, offset.x) * Mathf.Rad2Deg;

			if (rotZ + offsetSlider3 < -89 && rotZ + offsetSlider3 > -271) {
				slidersList[listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, rotZ + offsetSlider3);
			}
		}
	}


	public void CheckSlidersState() {
		if (ended) {
			return;
		}
		switch (listCont) {
		case 0:
			// A value above 0.8 is a completion, below 0.05 a bare touch, and anything else a
			// partial slide. Every path except a completion returns the value to 0. While a
			// completion is held, a release falls to the last branch and counts only as a touch.
			if (slidersList[listCont].GetComponent<Slider> ().value > 0.8f && !resetSlider) {
				slideAndEndsTimes += 1;
				resetSliderTime = Time.time;
				resetSlider = true;
				endHorizontal += 1;
				PlayPersonMusic ();
			} else if (slidersList[listCont].GetComponent<Slider> ().value < 0.05f && !resetSlider) {
				touchSliderTimes += 1;
				slidersList[listCont].GetComponent<Slider> ().value = 0;
				touchHorizontalTimes += 1;
			} else {
				if (!resetSlider) {
					slideButNoEndsTimes += 1;
				}
				slidersList[listCont].GetComponent<Slider> ().value = 0;
				touchHorizontalTimes += 1;
			}
			break;

		case 1:
			if (slidersList[listCont].GetComponent<Slider> ().value > 0.8f && !resetSlider) {
				slideAndEndsTimes += 1;
				resetSliderTime = Time.time;
				resetSlider = true;
				endVertical += 1;
				PlayPersonMusic ();
			} else if (slidersList[listCont].GetComponent<Slider> ().value < 0.05f && !resetSlider) {
				touchSliderTimes += 1;
				slidersList[listCont].GetComponent<Slider> ().value = 0;
				touchVerticalTimes += 1;
			} else {
				if (!resetSlider) {
					slideButNoEndsTimes += 1;
				}
				slidersList[listCont].GetComponent<Slider> ().value = 0;
				touchVerticalTimes += 1;
			}
			break;

		case 2:
			// When the handle is not held, a local z angle above 175 degrees counts as a
			// completion.
			if (!resetSlider3 && slidersList[listCont].GetChild (0).GetComponent<RectTransform>().localRotation.eulerAngles.z > 175 || slidersList[listCont].GetChild (0).GetComponent<RectTransform>().localRotation.eulerAngles.z < -175) {
				slideAndEndsTimes += 1;
				resetSliderTime = Time.time;
				resetSlider3 = true;
				endCylinder += 1;
				PlayPersonMusic ();
			} else {
				if (!resetSlider3) {
					// A handle under 95 degrees, within 5 of its 90-degree start, is treated as
					// untouched and counted as a touch only.
					if (slidersList[listCont].GetChild (0).GetComponent<RectTransform>().localRotation.eulerAngles.z < 95) {
						touchSliderTimes += 1;
						// Setting the world rotation to -270 returns the handle to its rest pose.
						slidersList[listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
						touchCylinderTimes += 1;
					} else {
						if (!resetSlider3) {
							slideButNoEndsTimes += 1;
						}
						slidersList[listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
						touchCylinderTimes += 1;
					}
				} else {
					if (!resetSlider3) {
						slideButNoEndsTimes += 1;
					}
					slidersList[listCont].GetChild (0).GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
					touchCylinderTimes += 1;
				}
			}
			break;
		}
	}

	public void TouchSlider3() {
		if (ended) {
			return;
		}
		// Counted separately from the release classification in CheckSlidersState.
		touchSliderTimes += 1;
	}

	public void OutTouch() {
		if (ended) {
			return;
		}
		outTouchTimes += 1;
	}
}
