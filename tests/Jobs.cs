/*
 * Drives the example level through the stub engine and checks it by component state and by the
 * lines it logs. Each test calls Play, which points the console at this instance's log and runs
 * Main, then steps frames with Run or RunUntil. xUnit makes a new instance for each test, so the
 * log holds only the current test's lines. Engine state is static: LoadLevel marks the old objects
 * destroyed and empties the level, but game time keeps counting from test to test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One class, as the engine's state is static: its tests run one after another.
public class Jobs {

	StringWriter log = new StringWriter();

	// Builds the level as the start does and plays the keys; gives Pippo.
	GameObject Play (string keys = "") {
		// Input.horizontal is static, so a key still held at the end of an earlier test would
		// otherwise steer this one.
		Input.horizontal = 0;
		Console.SetOut(log);
		// Main reads one character per frame until the reader ends; the empty default ends at
		// once, so no frame runs before Play returns.
		Console.SetIn(new StringReader(keys));
		Example.Main();
		return GameObject.Find("Pippo");
	}

	static void Run (int frames) {
		for (int i = 0; i < frames; i++) Application.Frame();
	}

	void RunUntil (string line) {
		// The cap of 1000 frames, 20 s of game time, ends the loop when the line never appears,
		// and the asserts after it then fail.
		for (int i = 0; i < 1000 && !log.ToString().Contains(line); i++) Application.Frame();
	}

	static T Get<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void TheStartPlaysTheKeys () {
		Play(new string('.', 100));
		Assert.Contains("Pippo Springen", log.ToString());
	}

	[Fact]
	public void TheKeysSteerTheTrampolineWithinMaxSpeed () {
		Play();
		Rigidbody2D body = Get<Rigidbody2D>("Trampolin");
		Input.horizontal = 1;
		Run(1);
		// The trampoline's gravityScale is 0, so Physics leaves its velocity unchanged and these
		// values come from its scripts alone.
		Assert.Equal(5, body.velocity.x, 3);
		Input.horizontal = -1;
		Run(1);
		Assert.Equal(-1, body.velocity.x, 3);
		Input.horizontal = 0;
		Run(10);
		Assert.Equal(-1, body.velocity.x, 3);
	}

	[Theory]
	[InlineData(-2.2f, 3f)]
	[InlineData(30f, 14f)]
	public void PippoBouncesWithinMinAndMaxVelocity (float height, float velocity) {
		GameObject pippo = Play();
		pippo.transform.position.y = height;
		RunUntil("Springen");
		float first = pippo.GetComponent<Rigidbody2D>().velocity.y;
		Run(7);
		Assert.Equal(velocity, pippo.GetComponent<Rigidbody2D>().velocity.y, 3);
		Assert.True(first < velocity - 1);
		Run(100);
		string log = this.log.ToString();
		Assert.Contains("Umkehr", log.Substring(log.IndexOf("Springen")));
	}

	[Fact]
	public void BalloonsAreThrownAtOnceThenEveryTwoToSevenSecondsBetweenTheWalls () {
		Play();
		float y = GameObject.Find("Ballonwerfer").transform.position.y;
		HashSet<GameObject> seen = new HashSet<GameObject>();
		int last = 0;
		for (int frame = 1; frame <= 15000; frame++) {
			Run(1);
			foreach (GameObject balloon in GameObject.level.ToArray()) {
				if (balloon.tag != "Ballon" || !seen.Add(balloon)) continue;
				// Gaps are counted in frames: 100 is 2 s and 350 is 7 s, and 351 allows one frame
				// more. seen.Add is false for a balloon already counted, so each one is checked
				// only in the frame it first appears.
				Assert.InRange(frame - last, seen.Count == 1 ? 1 : 100, 351);
				last = frame;
				Assert.InRange(balloon.transform.position.x, -7, 7);
				Assert.Equal(y, balloon.transform.position.y, 0.1);
			}
		}
	}

	[Fact]
	public void PoppingABalloonScoresItsHeightOnce () {
		GameObject pippo = Play();
		Run(1);
		GameObject balloon = GameObject.Find("Ballon");
		Rigidbody2D body = balloon.GetComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.velocity = new Vector2();
		balloon.transform.position = pippo.transform.position = new Vector3(0, 1);
		Run(2);
		Assert.Equal("Punkte: 30", Get<GUIText>("Punkte").text);
		Assert.Contains("Ballon Plopp", log.ToString());
		Assert.Contains("Ballon sound", log.ToString());
		string before = log.ToString();
		// At y 5 the centres are 4 apart, more than the half-heights 0.5 + 0.5, so the pair stops
		// overlapping and the return to y 1 is a new enter; the unchanged log shows it pops
		// nothing more.
		pippo.transform.position = new Vector3(0, 5);
		Run(1);
		pippo.transform.position = new Vector3(0, 1);
		Run(1);
		Assert.Equal(before, log.ToString());
		Assert.Equal(30, Get<Punkte>("Punkte").Score);
		Assert.Contains(balloon, GameObject.level);
		Run(12);
		Assert.DoesNotContain(balloon, GameObject.level);
	}

	[Fact]
	public void ASunkBalloonBurstsSilentlyAndScoresNothing () {
		GameObject pippo = Play();
		Run(1);
		GameObject balloon = GameObject.Find("Ballon");
		// The 1×1 balloon at -2.5 spans -3 to -2, so it overlaps the trampoline's boxes, which
		// reach from -3.2 to -2.8.
		balloon.transform.position = new Vector3(0, -2.5f);
		Run(1);
		pippo.transform.position = balloon.transform.position;
		Run(1);
		Assert.Contains("Ballon Plopp", log.ToString());
		Assert.DoesNotContain("sound", log.ToString());
		Assert.Equal(0, Get<Punkte>("Punkte").Score);
	}

	[Fact]
	public void TheCameraFollowsPippoButNotBelowMinHeight () {
		GameObject pippo = Play();
		pippo.transform.position = new Vector3(0, 10);
		Run(1);
		Assert.Equal(7.5f, GameObject.Find("Kamera").transform.position.y, 3);
		pippo.transform.position = new Vector3(0, 1);
		Run(1);
		Assert.Equal(-0.2f, GameObject.Find("Kamera").transform.position.y, 3);
	}

	[Fact]
	public void MissingTheTrampolineRestartsTheLevelFiveSecondsLater () {
		GameObject pippo = Play();
		Get<Punkte>("Punkte").Score = 50;
		// The trampoline spans x -1 to 1 and Pippo's half-width is 0.25, so at x 5 he falls clear
		// of it.
		pippo.transform.position = new Vector3(5, 0);
		RunUntil("Daneben");
		Assert.All(GameObject.Find("Trampolin").GetComponents<Collider2D>(), c => Assert.True(c.isTrigger));
		pippo.transform.position = new Vector3(0, -2.2f);
		// 250 frames of 0.02 s make the five seconds: after 249 the old Pippo is still found, and
		// after the 250th a new one is.
		Run(249);
		Assert.DoesNotContain("Springen", log.ToString());
		Assert.Same(pippo, GameObject.Find("Pippo"));
		Run(1);
		Assert.NotSame(pippo, GameObject.Find("Pippo"));
		Assert.Equal(0, Get<Punkte>("Punkte").Score);
	}
}
