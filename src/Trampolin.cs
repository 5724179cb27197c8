/*
 * Pushes the trampoline sideways with the horizontal input axis each physics step, capping its
 * speed only while that input is nonzero.
 */
using UnityEngine;

public class Trampolin : MonoBehaviour {

	public float moveForce = 300;
	public float maxSpeed = 5;
	
	void Start () {
	}

	void Update () {
	}
	
	void FixedUpdate () {
		float move = Input.GetAxis("Horizontal");
		if (move != 0.0f) {
			rigidbody2D.AddForce(Vector2.right * move * moveForce);
			
			// Limit the speed of the trampoline.
			rigidbody2D.velocity = Vector2.ClampMagnitude(rigidbody2D.velocity, maxSpeed);
		}
	}
}
