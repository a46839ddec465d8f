// The engine's part: builds the level scene "guan" from the game's classes, as the scene file would hold it,
// plays it frame by frame and reads commands from standard input (see README.md).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	public static void Main () {
		// start builds the level before any command is read; after that, each line of standard
		// input is one command, until the input ends.
		start ();
		for (string line; (line = System.Console.ReadLine ()) != null;) run (line);
	}

	/// <summary>The "data" object that the menu before this level leaves, then the level itself.</summary>
	public static void start () {
		// reset drops every object, timer and contact, so start can run again from nothing, as
		// each test's constructor does.
		Engine.reset ();
		Engine.scenes["guan"] = guan;
		var data = new GameObject ("data") { tag = "data" };
		data.AddComponent<Datag> ();
		data.AddComponent<AudioSource> ();
		// Kept objects survive the scene load below; every other root object is destroyed when the
		// load takes effect.
		Object.DontDestroyOnLoad (data);
		// LoadScene only marks the scene. The frame below ends by building guan, so the Start of
		// its behaviours first runs on the next frame.
		SceneManager.LoadScene ("guan");
		Engine.frame ();
	}

	public static void run (string line) {
		// Words are split on single spaces. An unknown first word does nothing and runs no frame.
		var a = line.Split (' ');
		switch (a[0]) {
		case "wait":
			// A count of zero or less runs no frame.
			for (int i = int.Parse (a[1]); i > 0; i--) Engine.frame ();
			break;
		case "drag":
			// Needs four numbers: the screen x and y, then the delta x and y. The touch lasts only
			// for this one frame, since Engine.frame clears it at its end.
			var n = a.Skip (1).Select (float.Parse).ToArray ();
			Engine.touch = new Touch { phase = TouchPhase.Moved, position = new Vector2 (n[0], n[1]), deltaPosition = new Vector2 (n[2], n[3]) };
			Engine.frame ();
			break;
		case "tap":
			// The second word is the method name, sent to every component of the active ship. With
			// no active ship nothing is sent, but the frame still runs.
			GameObject.FindGameObjectWithTag ("ship")?.SendMessage (a[1]);
			Engine.frame ();
			break;
		case "show":
			foreach (var g in Engine.objects.Where (g => g.activeInHierarchy)) {
				var label = g.GetComponent<UILabel> ();
				var texture = g.GetComponent<UITexture> ();
				var p = g.transform.position;
				// The position is the world one, rounded to whole units. A label's text wins over
				// a texture's name, and objects with neither are skipped.
				if (label != null || texture != null) System.Console.WriteLine ($"{g.name} ({p.x:F0}, {p.y:F0}) {(label != null ? label.text : texture.mainTexture?.name)}");
			}
			break;
		}
	}

	static void guan () {
		// UI Root has no parent and sits at the origin, so the local and world positions of its
		// direct children agree.
		var root = make ("UI Root", null).transform;
		var camera = make ("Camera", root);
		camera.AddComponent<move> ().uicamera = camera.AddComponent<Camera> ();

		var prefabs = make ("prefabs", root);
		// While this holder is inactive, the templates below neither update nor collide.
		// Instantiate copies keep a template's own active flag, so they become live under an
		// active parent.
		prefabs.SetActive (false);
		var bullet = widget ("bullet", prefabs.transform, 20);
		bullet.AddComponent<Bullet> ().xSpeed = 20;
		var enemy = spinner ("enemy", prefabs.transform, 100, 0);
		enemy.AddComponent<Enemy> ();
		var qa = make ("qa", prefabs.transform, 0, 800);
		qa.AddComponent<Gaun> ().movespeed = 12;
		// The four blocks sit at x = -375, -125, 125 and 375, that is -375 + 250 × i for i = 0 to
		// 3, with their row at local y 800.
		for (int i = 0; i < 4; i++) spinner ("block", qa.transform, 160, -375 + 250 * i).AddComponent<Enemy2> ();
		var bombs = new GameObject[4];
		// These are named bomb1 to bomb4 and carry no colliders.
		for (int i = 0; i < 4; i++) (bombs[i] = widget ("bomb" + (i + 1), prefabs.transform, 100, false)).AddComponent<Bomb> ();
		var yunshidie = widget ("yunshidie", prefabs.transform, 150, false);
		yunshidie.AddComponent<Bomb> ();

		var qab = make ("qab", root, 0, 300);
		label ("label", qab.transform, "");
		qab.SetActive (false);
		// The boss's label is its only child, child 0, which the tests read.
		var boss = widget ("boss", root, 200, true, 0, 600);
		boss.tag = "enemy";
		label ("label", boss.transform, "");
		var b = boss.AddComponent<Boss> ();
		b.life = 40;
		b.qa = qa;
		b.root = root;
		b.qab = qab;
		boss.SetActive (false);
		widget ("kuai", root, 150, true, 300, -200);

		var ship = widget ("ship", root, 100, true, 0, -600);
		ship.tag = "ship";
		var d = ship.AddComponent<Durkcontro> ();
		d.bullet = bullet;
		d.root = root;
		d.offsetx = -30;
		d.offsety = 60;
		d.offsetx2 = 30;
		d.offsety2 = 60;
		d.bullettime = 10;
		d.enemy = enemy;
		d.bomblist = bombs;
		d.yunshidie = yunshidie;
		d.boss = boss;
		d.qab = qab;
		// Each label is stored in its field on the ship and then hidden.
		foreach (var panel in new[] { d.lose = label ("lose", root, "you lose"), d.success = label ("success", root, "success"), d.warning = label ("warning", root, "warning") }) panel.SetActive (false);
		d.heart = widget ("heart", root, 80, false, -400, 850);
	}

	static GameObject make (string name, Transform parent, float x = 0, float y = 0) {
		var g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y);
		return g;
	}
	static GameObject label (string name, Transform parent, string text) {
		var g = make (name, parent);
		g.AddComponent<UILabel> ().text = text;
		return g;
	}
	/// <summary>A square texture, with a collider of its size unless told otherwise.</summary>
	static GameObject widget (string name, Transform parent, int size, bool collider = true, float x = 0, float y = 0) {
		var g = make (name, parent, x, y);
		var t = g.AddComponent<UITexture> ();
		t.width = t.height = size;
		// The collider box matches the texture's side. Widgets made with false carry none, so they
		// never take part in contacts.
		if (collider) g.AddComponent<Collider> ().size = new Vector2 (size, size);
		return g;
	}
	/// <summary>An enemy or an answer block: two rings, then the label, as Enemy and Enemy2 read them.</summary>
	static GameObject spinner (string name, Transform parent, int size, float x) {
		// The spinner is placed at y 0 of its parent. Its children come in the order ring, ring,
		// label, so GetChild 0, 1 and 2 return them in that order.
		var g = widget (name, parent, size, true, x);
		g.tag = "enemy";
		widget ("ring", g.transform, size, false);
		widget ("ring", g.transform, size, false);
		label ("label", g.transform, "");
		return g;
	}
}
