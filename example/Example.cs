// The host's part: builds the level and runs a frame for each character of standard input.
using System;
using UnityEngine;

public class Example {

	public static void Main () {
		// LoadLevel calls this delegate to build the level, so it has to be set before that call.
		Application.level = Build;
		Application.LoadLevel(0);
		int key;
		// Console.Read gives -1 only at the end of input; every other character, a newline too,
		// runs one frame.
		while ((key = Console.Read()) != -1) {
			Input.horizontal = key == '<' ? -1 : key == '>' ? 1 : 0;
			Application.Frame();
		}
	}

	static GameObject Box (string name, float x, float y, float width, float height, bool inLevel = true) {
		GameObject g = new GameObject(name, inLevel);
		g.transform.position = new Vector3(x, y);
		// The size is the full width and height of a box centred on the position.
		g.AddComponent<Collider2D>().size = new Vector2(width, height);
		return g;
	}

	static void Build () {
		Box("Boden", 0, -5.5f, 20, 1);
		Box("WandLinks", -8, 0, 1, 20);
		Box("WandRechts", 8, 0, 1, 20);

		GameObject trampoline = Box("Trampolin", 0, -3, 2, 0.2f);
		trampoline.AddComponent<Trampolin>();
		trampoline.AddComponent<Rigidbody2D>().gravityScale = 0;
		// This trigger is 0.4 high against the solid box's 0.2, so it reaches 0.1 further above
		// and below, from -3.2 to -2.8.
		Collider2D top = trampoline.AddComponent<Collider2D>();
		top.size = new Vector2(2, 0.4f);
		top.isTrigger = true;

		GameObject pippo = Box("Pippo", 0, 2, 0.5f, 1);
		pippo.AddComponent<Clown>();
		pippo.AddComponent<Animator>();
		pippo.AddComponent<Rigidbody2D>();

		GameObject score = new GameObject("Punkte");
		score.AddComponent<GUIText>();
		score.AddComponent<Punkte>();

		new GameObject("Kamera").AddComponent<Kamera>();

		// The balloon prefab, an asset: thrown upward, it falls back slowly.
		GameObject balloon = Box("Ballon", 0, 0, 1, 1, false);
		balloon.tag = "Ballon";
		balloon.GetComponent<Collider2D>().isTrigger = true;
		balloon.AddComponent<Ballon>();
		balloon.AddComponent<Animator>();
		balloon.AddComponent<AudioSource>();
		balloon.AddComponent<Renderer>().bounds.size = new Vector3(1, 1);
		Rigidbody2D body = balloon.AddComponent<Rigidbody2D>();
		body.gravityScale = 0.1f;
		body.velocity = new Vector2(0, 4);

		GameObject thrower = new GameObject("Ballonwerfer");
		thrower.transform.position = new Vector3(0, -1.5f);
		// The thrower gets the prefab, which stays out of the level, as its only balloon.
		thrower.AddComponent<Ballonwerfer>().balloons = new GameObject[] { balloon };
	}
}
