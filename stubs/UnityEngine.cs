// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.SceneManagement): only the members that
// src/ and example/ call. Engine is the host side: the example builds scenes and steps frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool dead;
		internal virtual bool gone => dead;
		public static implicit operator bool (Object o) => o != null && !o.gone;
		public static void Destroy (Object o, float t = 0) {
			if (t > 0) Engine.after (t, 0, o, () => Destroy (o));
			else Engine.doomed.Add ((GameObject)o);
		}
		public static T Instantiate<T> (T original, Transform parent) where T : Object {
			// The copy keeps the original's name, where Unity adds "(Clone)". It takes no
			// rotation, and a component that has already started is copied as started, so its
			// Start never runs. Component fields are copied as they are, so references into the
			// original stay pointing there; Unity remaps them into the copy.
			var c = Engine.copy ((GameObject)(Object)original);
			c.transform.parent = parent;
			return (T)(Object)c;
		}
		public static void DontDestroyOnLoad (Object o) => Engine.kept.Add ((GameObject)o);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> comps = new List<Component> ();
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here; no OnEnable or OnDisable is sent, as Unity would send.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			comps.Add (c);
			return c;
		}
		/// <summary>
		/// The Transform is not among comps, so GetComponent&lt;Transform&gt; gives null here,
		/// unlike Unity.
		/// </summary>
		public T GetComponent<T> () => comps.OfType<T> ().FirstOrDefault ();
		public void SendMessage (string method, object value = null) {
			// A method that no component has is skipped silently, where Unity logs an error by
			// default.
			foreach (var c in comps.ToList ()) Engine.call (c, method, value);
		}
		/// <summary>
		/// An undefined tag gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool gone => gameObject.dead;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public void SendMessage (string method, object value = null) => gameObject.SendMessage (method, value);
		internal Component clone () => (Component)MemberwiseClone ();
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = new Vector3 (1, 1, 1), localEulerAngles;
		internal List<Transform> children = new List<Transform> ();
		Transform up;
		public Transform parent {
			get => up;
			set { up?.children.Remove (this); up = value; up?.children.Add (this); }
		}
		public Transform GetChild (int index) => children[index];
		public void Translate (float x, float y, float z) => localPosition += new Vector3 (x, y, z);
		public Vector3 lossyScale => up == null ? localScale : Vector3.Scale (up.lossyScale, localScale);
		/// <summary>
		/// Rotation is left out of the world position, unlike Unity.
		/// </summary>
		public Vector3 position => up == null ? localPosition : up.position + Vector3.Scale (up.lossyScale, localPosition);
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void Invoke (string method, float time) => Engine.after (time, 0, this, () => Engine.call (this, method));
		public void InvokeRepeating (string method, float time, float repeatRate) => Engine.after (time, repeatRate, this, () => Engine.call (this, method));
		public static void print (object message) => Console.WriteLine (message);
	}

	/// <summary>A box of the given size, centred on its object and scaled with it; contacts send OnTriggerEnter.</summary>
	public class Collider : Component {
		public Vector2 size;
		internal Vector3 extent => Vector3.Scale (transform.lossyScale, size);
		internal bool touches (Vector3 p, Vector3 s) {
			var q = transform.position;
			var e = extent;
			return Math.Abs (p.x - q.x) * 2 < s.x + e.x && Math.Abs (p.y - q.y) * 2 < s.y + e.y;
		}
	}

	/// <summary>The orthographic UI camera over a 1080 × 1920 screen, one unit a pixel.</summary>
	public class Camera : Component {
		public Ray ScreenPointToRay (Vector3 p) => new Ray { origin = new Vector3 (p.x - 540, p.y - 960) };
	}
	/// <summary>Looks along +z from origin.</summary>
	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Transform transform; public Vector3 point; }
	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			var c = Engine.live<Collider> ().Where (c => c.touches (ray.origin, default)).OrderBy (c => c.transform.position.z).FirstOrDefault ();
			hit = c == null ? default : new RaycastHit { transform = c.transform, point = new Vector3 (ray.origin.x, ray.origin.y, c.transform.position.z) };
			return c != null;
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
		/// <summary>
		/// The upper bound is never returned, while Unity's float Range can return it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}
	public static class Mathf {
		public static int FloorToInt (float f) => (int)Math.Floor (f);
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public static class Resources {
		/// <summary>Resources/path.wav as an AudioClip or Resources/path.png as a Texture, beside the built program.</summary>
		public static Object Load (string path) {
			var f = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			var name = Path.GetFileName (path);
			return File.Exists (f + ".wav") ? new AudioClip { name = name } : File.Exists (f + ".png") ? new Texture { name = name } : null;
		}
	}
	/// <summary>The speaker: what it would play is written to the console.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public void Play () => Console.WriteLine ("music: " + clip?.name);
		public void PlayOneShot (AudioClip c) => Console.WriteLine ("sound: " + c?.name);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; public Vector2 position, deltaPosition; }
	public static class Input {
		public static Touch[] touches => Engine.touch == null ? new Touch[0] : new[] { Engine.touch.Value };
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		/// <summary>"Mouse X" and "Mouse Y": the touch's delta × 0.1, the default mouse sensitivity.</summary>
		public static float GetAxis (string axis) => touchCount == 0 ? 0 : (axis == "Mouse X" ? touches[0].deltaPosition.x : touches[0].deltaPosition.y) * 0.1f;
	}

	/// <summary>Kept as key=value lines in a file in the working folder.</summary>
	public static class PlayerPrefs {
		public static void SetInt (string key, int value) {
			const string file = "PlayerPrefs.txt";
			var lines = File.Exists (file) ? File.ReadAllLines (file).Where (l => !l.StartsWith (key + "=")).ToList () : new List<string> ();
			lines.Add (key + "=" + value);
			File.WriteAllLines (file, lines);
		}
	}

	/// <summary>The player loop: a frame is 1/60 s of game time.</summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		/// <summary>The touch for the coming frame, if any.</summary>
		public static Touch? touch;
		public static int frameCount;
		public static float time => frameCount / 60f;
		internal static List<GameObject> doomed = new List<GameObject> (), kept = new List<GameObject> ();
		internal static string loading;
		static List<(float due, float repeat, Object owner, Action act)> timers = new List<(float, float, Object, Action)> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		public static void reset () {
			objects.ForEach (g => g.dead = true);
			objects.Clear (); kept.Clear (); doomed.Clear (); timers.Clear (); contacts.Clear ();
			frameCount = 0; loading = null; touch = null;
		}
		internal static void after (float t, float repeat, Object owner, Action act) => timers.Add ((time + t, repeat, owner, act));
		internal static void call (object target, string method, object value = null) {
			var m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (target, m.GetParameters ().Length > 0 ? new[] { value } : null);
		}
		internal static List<T> live<T> () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.comps.OfType<T> ()).ToList ();

		public static void frame () {
			foreach (var m in live<MonoBehaviour> ().Where (m => !m.started)) {
				m.started = true;
				call (m, "Start");
			}
			foreach (var m in live<MonoBehaviour> ()) if (m.started && m.gameObject.activeInHierarchy) call (m, "Update");
			frameCount++;
			for (var t = next (); t.act != null; t = next ()) {
				timers.Remove (t);
				if (!t.owner) continue;
				if (t.repeat > 0) timers.Add ((t.due + t.repeat, t.repeat, t.owner, t.act));
				t.act ();
			}
			DG.Tweening.DOTween.step (1 / 60f);
			var cs = live<Collider> ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if (cs[i].touches (cs[j].transform.position, cs[j].extent)) now.Add ((cs[i], cs[j]));
			foreach (var (a, b) in now.Where (p => !contacts.Contains (p)).ToList ()) {
				a.SendMessage ("OnTriggerEnter", b);
				b.SendMessage ("OnTriggerEnter", a);
			}
			contacts = now;
			if (loading != null) doomed.AddRange (objects.Where (g => g.transform.parent == null && !kept.Contains (g)));
			foreach (var g in doomed.ToList ()) kill (g);
			doomed.Clear ();
			touch = null;
			var scene = loading;
			loading = null;
			if (scene != null && scenes.TryGetValue (scene, out var build)) build ();
		}
		static (float due, float repeat, Object owner, Action act) next () => timers.Where (t => t.due <= time + 1e-4f).OrderBy (t => t.due).FirstOrDefault ();
		static void kill (GameObject g) {
			foreach (var c in g.transform.children.ToList ()) kill (c.gameObject);
			g.dead = true;
			g.transform.parent = null;
			objects.Remove (g);
		}
		internal static GameObject copy (GameObject g) {
			var c = new GameObject (g.name) { tag = g.tag, activeSelf = g.activeSelf };
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localScale = g.transform.localScale;
			foreach (var k in g.comps) {
				var n = k.clone ();
				n.gameObject = c;
				c.comps.Add (n);
			}
			foreach (var k in g.transform.children) copy (k.gameObject).transform.parent = c.transform;
			return c;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Takes effect at the end of the frame: the scene's objects leave and the one registered under name is built.</summary>
		public static void LoadScene (string name) {
			Console.WriteLine ("scene: " + name);
			Engine.loading = name;
		}
	}
}
