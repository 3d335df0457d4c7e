/*
 * Reports taps on this wall, and collisions from the object named Dog, to Logic_Test10.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public Logic_Test10 lt10;


	private void OnMouseDown() {
		lt10.SumWallTouch ();
	}


	private void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.name == "Dog") {
			lt10.SumColWall ();
		}
	}
}
