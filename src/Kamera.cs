using UnityEngine;

public class Kamera : MonoBehaviour {

	// Pippo the clown, whom the camera follows.
	private Transform pippo;

	public float minHeight = -0.2f;
	public float followHeight = 2.5f;
	
	void Start () {
		pippo = GameObject.Find("Pippo").transform;
	}

	/// <summary>
	/// Following in the physics step matches the rigidbody's movement.
	/// </summary>
	void FixedUpdate () {
		// Track the clown vertically, but never go below the minimum height.
		float newY = pippo.position.y - followHeight;
		newY = Mathf.Max(newY, minHeight);
		transform.position = new Vector3(transform.position.x, newY, transform.position.z);
	}
}
