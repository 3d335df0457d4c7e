/*
 * Relays presses on this object to Logic_Test45: a press animates and counts a touch, and a
 * release reports the hold in seconds. Both are ignored once the test has ended.
 */
using UnityEngine;

public class Button_Test45 : MonoBehaviour {
	public Logic_Test45 lT45;
	private float pressedInitTime;
	private float pressedTime;

	private void OnMouseDown() {
		if (lT45.ended) {
			return;
		}

		GetComponent<Animator>().Play("PushButton");

		pressedInitTime = Time.time;
		lT45.SumInTouch ();
	}

	private void OnMouseUp() {
		if (lT45.ended) {
			return;
		}

		GetComponent<Animator>().Play("UpButton");

		pressedTime = Time.time - pressedInitTime;
		lT45.SetPressedTime (pressedTime);
	}
}
