// A plain stand-in for the Unity engine, not the engine itself: only what the scripts in src/
// call, and the few calls that the host (example/) needs. A log on standard output stands in for
// the screen and the speaker. One frame is 0.02 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {

	public virtual string name { get; set; }

	/// <summary>
	/// The cast to GameObject makes destroying a component throw here, whereas Unity removes just
	/// that component.
	/// </summary>
	public static void Destroy (Object obj, float t = 0) {
		Application.destroys[(GameObject) obj] = Application.time + t;
	}

	// A copy of the object and of every component, private fields too, put into the level.
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		// The copy keeps the original's name, while Unity appends "(Clone)", so a lookup by the
		// original name also matches copies here.
		GameObject o = (GameObject) original, copy = new GameObject(o.name);
		copy.tag = o.tag;
		copy.components.Clear();
		foreach (Component c in o.components) {
			Component k = (Component) c.MemberwiseClone();
			k.gameObject = copy;
			copy.components.Add(k);
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}
}

public class GameObject : Object {

	internal static List<GameObject> level = new();
	internal List<Component> components = new();
	internal bool destroyed;
	public string tag = "Untagged";

	// Host side: an asset such as a prefab is kept out of the level.
	public GameObject (string name, bool inLevel = true) {
		this.name = name;
		AddComponent<Transform>();
		if (inLevel) level.Add(this);
	}

	public static GameObject Find (string name) { return level.Find(g => g.name == name); }
	public Transform transform { get { return GetComponent<Transform>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }
	public T[] GetComponents<T> () where T : Component { return components.OfType<T>().ToArray(); }

	// Host side
	public T AddComponent<T> () where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		return c;
	}
}

public class Component : Object {

	public GameObject gameObject { get; internal set; }
	public override string name { get { return gameObject.name; } }
	public string tag { get { return gameObject.tag; } }
	public Transform transform { get { return gameObject.transform; } }
	public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	public GUIText guiText { get { return GetComponent<GUIText>(); } }
}

public class MonoBehaviour : Component {

	internal bool started;

	// Runs at once up to the first yield.
	public void StartCoroutine (IEnumerator routine) {
		if (!routine.MoveNext()) return;
		WaitForSeconds wait = routine.Current as WaitForSeconds;
		Application.coroutines.Add((this, routine, Application.time + (wait == null ? 0.02f : wait.seconds)));
	}
}

public class WaitForSeconds {

	internal float seconds;

	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public class Transform : Component {

	public Vector3 position;
	public Quaternion rotation;
}

public class Rigidbody2D : Component {

	public Vector2 velocity;
	public float gravityScale = 1;

	// Mass 1, over one frame
	public void AddForce (Vector2 force) { velocity += force * 0.02f; }
}

// A box around the object's position
public class Collider2D : Component {

	public bool isTrigger;
	public Vector2 size = new Vector2(1, 1);

	internal bool Overlaps (Collider2D o) {
		Vector3 p = transform.position, q = o.transform.position;
		return Math.Abs(p.x - q.x) * 2 < size.x + o.size.x && Math.Abs(p.y - q.y) * 2 < size.y + o.size.y;
	}
}

public class Collision2D {

	public Collider2D collider;
}

public class Renderer : Component {

	public Bounds bounds;
}

public class Animator : Component {

	public void SetTrigger (string name) { Application.Log(this, name); }
}

public class AudioSource : Component {

	public void Play () { Application.Log(this, "sound"); }
}

public class GUIText : Component {

	string label;

	public string text {
		get { return label; }
		set {
			label = value;
			Application.Log(this, value);
		}
	}
}

public struct Vector2 {

	public float x, y;

	public Vector2 (float x, float y) {
		this.x = x;
		this.y = y;
	}

	public static Vector2 right { get { return new Vector2(1, 0); } }
	public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

	public static Vector2 Lerp (Vector2 a, Vector2 b, float t) {
		return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
	}

	public static Vector2 ClampMagnitude (Vector2 v, float maxLength) {
		float length = (float) Math.Sqrt(v.x * v.x + v.y * v.y);
		return length > maxLength ? v * (maxLength / length) : v;
	}
}

public struct Vector3 {

	public float x, y, z;

	public Vector3 (float x, float y, float z = 0) {
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

public struct Quaternion {
}

public struct Bounds {

	public Vector3 size;
}

public static class Mathf {

	public static float Abs (float f) { return Math.Abs(f); }
	public static float Max (float a, float b) { return Math.Max(a, b); }
}

public static class Random {

	static System.Random random = new System.Random();

	public static int Range (int min, int max) { return random.Next(min, max); }
	public static float Range (float min, float max) { return min + (float) random.NextDouble() * (max - min); }
}

public static class Input {

	// Host side: the key held in this frame, -1 left, 1 right, 0 none.
	public static float horizontal;

	public static float GetAxis (string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
}

public static class Application {

	// Host side: builds the level.
	public static Action level;
	public static int loadedLevel;

	static int frame;
	internal static float time { get { return frame * 0.02f; } }
	internal static List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new();
	internal static Dictionary<GameObject, float> destroys = new();
	static HashSet<(Collider2D, Collider2D)> touching = new();

	/// <summary>
	/// The index is only stored and the level delegate rebuilds the one level, where Unity loads
	/// the scene with that build index.
	/// </summary>
	public static void LoadLevel (int index) {
		foreach (GameObject g in GameObject.level) g.destroyed = true;
		GameObject.level.Clear();
		loadedLevel = index;
		level();
	}

	internal static void Log (Component c, string line) {
		Console.WriteLine(FormattableString.Invariant($"{time,7:0.00} {c.name} {line}"));
	}

	static bool Due (float t) { return t <= time + 0.001f; }

	static List<T> All<T> () { return GameObject.level.SelectMany(g => g.components).OfType<T>().ToList(); }

	// Messages go to private methods by name.
	static void Send (MonoBehaviour b, string message, params object[] args) {
		MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) m.Invoke(b, args);
	}

	static void Send (GameObject g, string message, object arg) {
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
	}

	// Start once for each behaviour not yet started, those that a Start puts into the level too.
	static void StartAll () {
		MonoBehaviour b;
		while ((b = All<MonoBehaviour>().Find(m => !m.started)) != null) {
			b.started = true;
			Send(b, "Start");
		}
	}

	static void Each (string message) {
		foreach (MonoBehaviour b in All<MonoBehaviour>()) {
			if (b.started && !b.gameObject.destroyed) Send(b, message);
		}
	}

	static void Physics () {
		foreach (Rigidbody2D r in All<Rigidbody2D>()) {
			r.velocity.y -= 9.81f * r.gravityScale * 0.02f;
			r.transform.position.x += r.velocity.x * 0.02f;
			r.transform.position.y += r.velocity.y * 0.02f;
		}
		List<Collider2D> boxes = All<Collider2D>();
		HashSet<(Collider2D, Collider2D)> now = new();
		for (int i = 0; i < boxes.Count; i++) {
			for (int j = i + 1; j < boxes.Count; j++) {
				Collider2D a = boxes[i], b = boxes[j];
				// Pairs where neither object has a Rigidbody2D get messages here too, though Unity
				// sends them only when one of the two has one; and non-trigger boxes that meet
				// only get the message, with nothing pushing them apart as Unity's physics would.
				if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
				now.Add((a, b));
				if (touching.Contains((a, b))) continue;
				// The pair begins to overlap.
				if (a.isTrigger || b.isTrigger) {
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				} else {
					Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
					Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}
		touching = now;
	}

	// Host side: runs one frame.
	public static void Frame () {
		StartAll();
		Each("FixedUpdate");
		Physics();
		Each("Update");
		foreach (var c in coroutines.ToList()) {
			if (!Due(c.due)) continue;
			coroutines.Remove(c);
			if (!c.owner.gameObject.destroyed) c.owner.StartCoroutine(c.routine);
		}
		foreach (var d in destroys.ToList()) {
			if (!Due(d.Value)) continue;
			destroys.Remove(d.Key);
			d.Key.destroyed = true;
			GameObject.level.Remove(d.Key);
		}
		frame++;
	}
}
}
