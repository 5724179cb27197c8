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
		Input.horizontal = 0;
		Console.SetOut(log);
		Console.SetIn(new StringReader(keys));
		Example.Main();
		return GameObject.Find("Pippo");
	}

	static void Run (int frames) {
		for (int i = 0; i < frames; i++) Application.Frame();
	}

	void RunUntil (string line) {
		for (int i = 0; i < 1000 && !log.ToString().Contains(line); i++) Application.Frame();
	}

	static T Get<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void TheStartPlaysTheKeys () {
		Play(new string('.', 100));
		Assert.Contains("Pippo Springen", log.ToString());
	}
}
