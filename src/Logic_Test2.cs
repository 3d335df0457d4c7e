/*
 * Tracks a tilt-ball test. Start places four borders just outside the camera view, Update counts
 * ended touches and Android orientation changes, and MoveBall reports ball touches and collisions
 * through the Sum methods. All counting stops once the inherited ended flag is set;
 * BackToMainScene sends the counts to the shared record and loads E0_CDE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logic_Test2 : Logic_Test {
	public Camera cam;
	[Header("Test2 params")]
	public Transform xBorderMin;
	public Transform xBorderMax;
	public Transform zBorderMin;
	public Transform zBorderMax;
	public float offset;

	private float totalTouchTimes, ballTouchTimes, ballColTimes, ballColBorderTimes;


	/***** extra *****/
	private string orientationState;
	private float rotatedTimes;


	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 2);

		if (E0_Logic_Main.cEx != null) {
			// The last field is derived as touches that did not hit the ball; for example, 12
			// total and 5 on the ball give 7.
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + ballTouchTimes + "|TTGC" + (totalTouchTimes - ballTouchTimes);
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene("E0_CDE");
	}


	private void Start () {
		// Seeds the orientation so the first frame does not count as a rotation.
		orientationState = Input.deviceOrientation.ToString ();
		float aspect = (float)Screen.width / Screen.height;
		float viewHeight = cam.orthographicSize * 2;
		Bounds bounds = new Bounds(cam.transform.position, new Vector3(viewHeight * aspect, viewHeight, 0));

		// The borders sit offset beyond the camera's view extents, all at height 1.25.
		xBorderMin.position = new Vector3 (-bounds.extents.x - offset, 1.25f, 0);
		xBorderMax.position = new Vector3 (bounds.extents.x + offset, 1.25f, 0);

		// The view's vertical extent is applied on the z axis for the front and back borders.
		zBorderMin.position = new Vector3 (0, 1.25f, -bounds.extents.y - offset);
		zBorderMax.position = new Vector3 (0, 1.25f, bounds.extents.y + offset);
	}


	private void Update() {
		if (ended) {
			return;
		}
		/*********** rotated ************/
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.deviceOrientation.ToString() != orientationState) {
				orientationState = Input.deviceOrientation.ToString();
				rotatedTimes += 1;
			}
		}

		/*********** totalTouchTimes ************/
		foreach (var touch in Input.touches) {
			// Each touch counts once, in the frame it ends or is cancelled.
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				totalTouchTimes += 1;
			}
		}
	}


	public void SumTouchBall() {
		if (ended) {
			return;
		}

		ballTouchTimes += 1;
	}

	public void SumColBall() {
		if (ended) {
			return;
		}

		ballColTimes += 1;
	}

	public void SumColBorder() {
		if (ended) {
			return;
		}

		ballColBorderTimes += 1;
	}
}
