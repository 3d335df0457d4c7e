/*
 * Counts a player's interactions in a 2D dog scene and reports them on the return to the main
 * scene. Start places four borders just outside the camera view, Update counts ended touches and
 * Android orientation changes, and scene objects such as Wall call the Sum methods. Every counter
 * stops once the inherited ended flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ElicitIce;

public class Logic_Test10 : Logic_Test {
	public Camera cam;
	[Header("Test10 params")]
	public SpriteRenderer dogSprite;

	public Transform xBorderMin, xBorderMax, zBorderMin, zBorderMax;
	public float offset;

	private float touchDogTimes, touchWallTimes, touchBoneTimes, dogColWallTimes, dragTimes;


	/***** extra *****/
	private string orientationState;
	private float rotatedTimes;
	private float totalTouchTimes;


	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 10);

		if (E0_Logic_Main.cEx != null) {
			// The record is written only when E0_Logic_Main.cEx exists; the scene change below
			// happens either way.
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + touchDogTimes + "|TTGC" + dogColWallTimes + "|TTGD" + touchWallTimes + "|TTGE" + touchBoneTimes;
			E0_Logic_Main.cEx.didit = true;
			// Milliseconds since the Unix epoch, in UTC.
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene("E0_CDE");
	}


	private void Start () {
		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString ();
		// Camera view size in world units: the height is twice the orthographic size and the width
		// scales by aspect. For example, size 5 on a 1920x1080 screen gives 10 by about 17.8, so
		// the extents are 8.9 and 5.
		float aspect = (float)Screen.width / Screen.height;
		float viewHeight = cam.orthographicSize * 2;
		Bounds bounds = new Bounds(cam.transform.position, new Vector3(viewHeight * aspect, viewHeight, 0));

		// Each border sits offset beyond its view edge so it stays off screen; the z borders are
		// placed along y.
		xBorderMin.position = new Vector3 (-bounds.extents.x - offset, -2.5f, 0);
		xBorderMax.position = new Vector3 (bounds.extents.x + offset, 2, 0);

		zBorderMin.position = new Vector3 (0, -bounds.extents.y - offset, 0);
		zBorderMax.position = new Vector3 (0, bounds.extents.y + offset, 0);
	}


	private void Update() {
		if (ended) {
			return;
		}
		/*********** totalTouchTimes ************/
		foreach (var touch in Input.touches) {
			// A touch is counted once, in the frame it ends or is cancelled, not while it is held.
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


	public void SumDogTouch() {
		if (ended) {
			return;
		}

		touchDogTimes += 1;
	}

	public void SumMovesTouch() {
		if (ended) {
			return;
		}

		dragTimes += 1;
	}

	public void SumWallTouch() {
		if (ended) {
			return;
		}

		touchWallTimes += 1;
	}

	public void SumColWall() {
		if (ended) {
			return;
		}
		dogColWallTimes += 1;
	}

	public void SumBoneTouch() {
		if (ended) {
			return;
		}

		touchBoneTimes += 1;
	}
}
