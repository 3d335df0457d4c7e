/*
 * Runs a ball-splitting test. Start places borders around the camera view and drops one steel
 * object, and each tap raycasts into the scene. A tap on the object named Plane drops another
 * steel object above the hit point. A tap on a T3_Steel object destroys it and launches four
 * spawnObjs outward diagonally, and a tap on a T3_Spawned object destroys it. Counts of touches,
 * rotations and both ball kinds go to the shared record in BackToMainScene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Logic_Test3 : Logic_Test {
	public Camera cam;
	[Header("Test3 params")]
	public Transform xBorderMin;
	public Transform xBorderMax;
	public Transform zBorderMin;
	public Transform zBorderMax;
	public float offset;

	[Header("")]
	public GameObject steelObj;
	public List<GameObject> spawnObjs;

	public float spawnHeight;
	public float spawnOffset;
	public float spawnForce;

	private float totalTouchTimes, bigBallTouchTimes, smallBallTouchTimes;


	/***** extra *****/
	private string orientationState;
	private float rotatedTimes;
	private bool touched;


	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 3);

		if (E0_Logic_Main.cEx != null) {
			E0_Logic_Main.cEx.properties = "TTS" + totalTouchTimes + "|TTGA" + rotatedTimes + "|TTGB" + bigBallTouchTimes + "|TTGC" + smallBallTouchTimes;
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
		// Same view-size calculation as the border setup in the other tests.
		Bounds bounds = new Bounds(cam.transform.position, new Vector3(viewHeight * aspect, viewHeight, 0));

		xBorderMin.position = new Vector3 (-bounds.extents.x - offset, 1.25f, 0);
		xBorderMax.position = new Vector3 (bounds.extents.x + offset, 1.25f, 0);

		zBorderMin.position = new Vector3 (0, 1.25f, -bounds.extents.y - offset);
		zBorderMax.position = new Vector3 (0, 1.25f, bounds.extents.y + offset);

		// The first steel object appears at a fixed point, spawnHeight high, before any tap.
		GameObject go = Instantiate (steelObj, new Vector3 (-0.5f, spawnHeight, 0.5f), Quaternion.identity);
		go.SetActive (true);
	}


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


		/*********** emision logic ************/
		if (Application.platform == RuntimePlatform.Android) {
			// Only single-finger input spawns or splits. The touched latch makes one touch call
			// checkTouch once, in its Began phase.
			if (Input.touchCount > 0 && Input.touchCount < 2) {
				if (Input.GetTouch(0).phase == TouchPhase.Began && !touched) {
					checkTouch (Input.GetTouch(0).position);
					touched = true;
				}

				// Releasing the finger clears the latch so the next touch can fire.
				if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
					touched = false;
				}
			} else if (Input.touchCount == 0) {
				// A touch that ended among others, or was cancelled, no longer blocks the next.
				touched = false;
			}
		} else {
			// Off Android, a left mouse press stands in for a tap.
			if (Input.GetMouseButtonDown (0)) {
				checkTouch (Input.mousePosition);
			}
		}
	}


	private void checkTouch(Vector3 pos) {
		// Only the nearest collider on the ray is used, so a ball in front of the Plane takes the
		// tap.
		Ray ray = cam.ScreenPointToRay(pos);
		RaycastHit hitInfo;

		if (Physics.Raycast(ray, out hitInfo)) {
			if (hitInfo.transform.name == "Plane") {
				GameObject go = Instantiate (steelObj, new Vector3(hitInfo.point.x, spawnHeight, hitInfo.point.z), Quaternion.identity);
				go.SetActive (true);
			}

			if (hitInfo.transform.tag == "T3_Steel") {
				bigBallTouchTimes += 1;

				Destroy(hitInfo.transform.gameObject);

				// spawnObjs needs at least four entries. Each piece starts spawnOffset from the
				// hit point in its own quadrant and moves away diagonally; for example, offset 0.5
				// and force 3 put the first at (+0.5, +0.5) moving at (3, 0, 3).
				GameObject go = Instantiate (spawnObjs[0], new Vector3(hitInfo.point.x + spawnOffset, spawnHeight, hitInfo.point.z + spawnOffset), Quaternion.identity);
				go.GetComponent<Rigidbody> ().velocity = new Vector3 (spawnForce, 0, spawnForce);
				go.SetActive (true);

				// The second piece is the only one rotated, by 90 degrees about x.
				go = Instantiate (spawnObjs[1], new Vector3(hitInfo.point.x + spawnOffset, spawnHeight, hitInfo.point.z - spawnOffset), Quaternion.Euler(90, 0, 0));
				go.GetComponent<Rigidbody> ().velocity = new Vector3 (spawnForce, 0, -spawnForce);
				go.SetActive (true);

				go = Instantiate (spawnObjs[2], new Vector3(hitInfo.point.x - spawnOffset, spawnHeight, hitInfo.point.z - spawnOffset), Quaternion.identity);
				go.GetComponent<Rigidbody> ().velocity = new Vector3 (-spawnForce, 0, -spawnForce);
				go.SetActive (true);

				go = Instantiate (spawnObjs[3], new Vector3(hitInfo.point.x - spawnOffset, spawnHeight, hitInfo.point.z + spawnOffset), Quaternion.identity);
				go.GetComponent<Rigidbody> ().velocity = new Vector3 (-spawnForce, 0, spawnForce);
				go.SetActive (true);
			}

			if (hitInfo.transform.tag == "T3_Spawned") {
				smallBallTouchTimes += 1;
				Destroy(hitInfo.transform.gameObject);
			}
		}
	}
}
