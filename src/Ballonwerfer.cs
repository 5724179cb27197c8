using UnityEngine;
using System.Collections;

public class Ballonwerfer : MonoBehaviour {

	public GameObject[] balloons;
	private float minX, maxX;
	
	// Bounds for delays between throwing balloons
	public float minTimeBetweenThrows = 2.0f;
	public float maxTimeBetweenThrows = 7.0f;
	
	void Start () {
		// Balloons are only tossed between the left and right walls, keeping
		// a margin of one balloon width.
		float w = balloons[0].renderer.bounds.size.x;
		minX = GameObject.Find("WandLinks").transform.position.x + w;
		maxX = GameObject.Find("WandRechts").transform.position.x - w;
		
		// The coroutine runs for the life of this object and never stops by itself.
		StartCoroutine(ThrowBalloons());
	}

	IEnumerator ThrowBalloons () {
		while (true) {
			// Choose the type of balloon at random
			int balloonIndex = Random.Range(0, balloons.Length);
			
			// Choose a position along the bottom of the screen.
			float xPos = Random.Range(minX, maxX);
			Vector3 pos = new Vector3(xPos, transform.position.y, transform.position.z);
			
			// The balloon keeps the thrower's own height and depth, so all balloons start on one
			// line.
			Instantiate(balloons[balloonIndex], pos, transform.rotation);
			
			// Wait for some time until the next balloon
			float waitTime = Random.Range(minTimeBetweenThrows, maxTimeBetweenThrows);
			yield return new WaitForSeconds(waitTime);
		}
	}
}
