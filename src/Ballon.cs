/*
 * Bursts a balloon at most once, triggering its animation, optional sound and removal after 0.3
 * seconds; balloons that have not burst score more the higher they float.
 */
using UnityEngine;

public class Ballon : MonoBehaviour {

	private Animator animator;
	private bool boom;
	public float selfdestructionHeight = -2.0f;

	void Start () {
		animator = GetComponent<Animator>();
	}

	void Update () {
		// Balloons that sink below the self-destruction height burst silently.
		if (transform.position.y <= selfdestructionHeight) {
			Burst(false);
		}
	}
	
	public void Burst (bool makeNoise = true) {
		if (boom) return;
		boom = true;
		animator.SetTrigger("Plopp");
		if (makeNoise) {
			audio.Play();
		}
		Destroy(gameObject, 0.3f);
	}
	
	public int GetScore () {
		if (boom) {
			return 0;
		} else {
			// At y 1.0 and height -2.0 this gives 30.
			return (int) (10.0f * (transform.position.y - selfdestructionHeight));
		}
	}
}
