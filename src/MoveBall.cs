/*
 * Pushes the ball with device tilt each physics step, mapping acceleration x and y to world x and
 * z, and reports touches and collisions to Logic_Test2.
 */
using UnityEngine;

public class MoveBall : MonoBehaviour {
	public Logic_Test2 lt2;
	Rigidbody rb;
	public float speed = 60;


	void Start () {
		rb = GetComponent<Rigidbody>();
	}

	
	void FixedUpdate () {
		Vector3 movement = Input.acceleration;
		rb.AddForce(movement.x * speed, 0.0f, movement.y * speed);
	}


	private void OnMouseDown() {
		lt2.SumTouchBall ();
	}


	private void OnCollisionEnter(Collision c) {
		if (c.gameObject.name.StartsWith("B")) {
			lt2.SumColBall ();
		} 

		if (c.gameObject.name.StartsWith("C")) {
			lt2.SumColBorder ();
		}
	}
}
