using UnityEngine;
using System.Collections;

public class Clown : MonoBehaviour {

	// Whether the clown is currently jumping up
	private bool isJumping;
	
	// Whether the clown crashed and has to end the game
	private bool crashed; 
	
	// Animator component to play different animations
	private Animator animator;
	
	// Scoreboard to which the clown adds points for popped balloons
	private Punkte scoreBoard;

	// Pippo takes quite some energy from the trampoline, so we rescue the
	// vertical velocity a bit.
	public float frictionCompensation = 1.1f;
	
	// Minimum upward velocity after a bounce, so the clown doesn't get stuck
	// at the bottom of the screen.
	public float minVerticalVelocity = 3;
	
	// To prevent a reckless rocket at the end of a really efficient jump, the
	// maximum vertical velocity is limited.
	public float maxJumpVelocity = 14;

	// The vertical velocity at the previous frame. A change in velocity from positive to
	// negative indicates a top of the jump arc.
	private float lastVelocityY = 0.1f;
	
	void Start () {
		animator = GetComponent<Animator>();
		scoreBoard = GameObject.Find("Punkte").GetComponent<Punkte>();
	}

	void Update () {
		float vel = rigidbody2D.velocity.y;
		// A sign change from rising to falling fires the trigger once per arc.
		if (vel <= 0.0f && lastVelocityY > 0.0f) {
			// Top of the jump arc reached
			animator.SetTrigger("Umkehr");
		}
		lastVelocityY = vel;
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		// isJumping blocks a second bounce while the velocity is still being blended over eight
		// frames.
		if (coll.name == "Trampolin" && !isJumping && !crashed) {
			// The clown landed on the trampoline and bounces up again.
			StartCoroutine(Jump(coll.gameObject));
		} else if (coll.tag == "Ballon") {
			// A touched balloon bursts and its score is added to the scoreboard.
			Ballon balloon = coll.gameObject.GetComponent<Ballon>();
			// The score is read before Burst, because a burst balloon scores 0.
			scoreBoard.Score += balloon.GetScore();
			balloon.Burst(true);
		}
	}
	
	IEnumerator Jump (GameObject trampoline) {
		isJumping = true;
		animator.SetTrigger("Springen");
		
		Vector2 velocityDown = rigidbody2D.velocity;
		// Represent the current velocity as upwards (with compensation)
		Vector2 velocityUp = new Vector2(velocityDown.x, -velocityDown.y) * frictionCompensation;
		
		// Compute the horizontal offset between the trampoline and the clown
		// and add it to the upward velocity.
		float dx = trampoline.transform.position.x - transform.position.x;
		
		// The off-centre push and the horizontal speed reduce the extra lift, and a large offset
		// can make it negative.
		float outsideFriction = 1.0f - Mathf.Abs(velocityUp.x + dx);
		velocityUp = velocityUp + new Vector2(dx, outsideFriction);
		
		// Enforce a minimum upward velocity.
		if (velocityUp.y < minVerticalVelocity) {
			// This floor is applied before clamping, so a maxJumpVelocity below
			// minVerticalVelocity would cap the y speed as well.
			velocityUp.y = minVerticalVelocity;
		}
		
		// Limit the magnitude of the jump velocity.
		velocityUp = Vector2.ClampMagnitude(velocityUp, maxJumpVelocity);

		// The velocity is not changed abruptly but interpolated over a few frames.
		int frames = 8, f = 1;
		while (f <= frames) {
			// At f = 8 the blend ends exactly at velocityUp, and each step waits one frame.
			rigidbody2D.velocity = Vector2.Lerp(velocityDown, velocityUp, (float) f / frames);
			yield return null;
			++f;
		}
		
		isJumping = false;
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		// Ground contact during the bounce blend is ignored, so a clown sinking onto the floor
		// mid-bounce is not lost.
		if (coll.collider.name == "Boden" && !isJumping) {
			// The clown hit the ground: the game is lost.
			crashed = true;
			animator.SetTrigger("Daneben");

			// Set all colliders attached to the trampoline to triggers
			// so that Pippo falls through
			GameObject trampoline = GameObject.Find("Trampolin");
			Collider2D[] colliders = trampoline.GetComponents<Collider2D>();
			foreach (Collider2D col in colliders) {
				// With trigger colliders the clown falls through, and crashed stops a new bounce
				// from starting.
				col.isTrigger = true;
			}

			StartCoroutine (RestartGame ());
		}
	}

	IEnumerator RestartGame() {
		// Wait 5 seconds, then reload the level.
		yield return new WaitForSeconds(5);
		Application.LoadLevel(Application.loadedLevel);
	}
}
