// One test a job of ../shared/JOBS.md, through the example's level, then the rules the jobs rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Jobs {
	/// <summary>
	/// Collects everything written to the console, so count and the EndsWith checks can read the
	/// output.
	/// </summary>
	readonly StringWriter said = new StringWriter ();
	public Jobs () {
		// xUnit makes a new instance for each test, so each test starts from a freshly reset
		// engine and level.
		System.Console.SetOut (said);
		Program.start ();
	}
	static GameObject ship => GameObject.FindGameObjectWithTag ("ship");
	static Durkcontro durk => ship.GetComponent<Durkcontro> ();
	/// <summary>
	/// Uses Last because copies keep their template's name and are added at the end, so the newest
	/// copy wins. This also finds inactive objects and throws if there is none.
	/// </summary>
	static GameObject find (string name) => Engine.objects.Last (g => g.name == name);
	/// <summary>
	/// Inactive templates under prefabs are left out here.
	/// </summary>
	static GameObject[] live (string name) => Engine.objects.Where (g => g.name == name && g.activeInHierarchy).ToArray ();
	static string text (GameObject g, int child) => g.transform.GetChild (child).GetComponent<UILabel> ().text;
	static void wait (int frames) => Program.run ("wait " + frames);
	/// <summary>
	/// Compares whole lines, so "sound: shoot" does not match a longer line.
	/// </summary>
	int count (string line) => said.ToString ().Split ('\n').Count (l => l == line);
	/// <summary>
	/// Compares local x and y to two decimal places.
	/// </summary>
	static void at (Vector3 p, GameObject g) {
		Assert.Equal (p.x, g.transform.localPosition.x, 2);
		Assert.Equal (p.y, g.transform.localPosition.y, 2);
	}
	/// <summary>Keeps the ship out of the enemies' way and its guns quiet, so that nothing but the test ends the round.</summary>
	static void calm () {
		durk.bullettime = int.MaxValue;
		ship.transform.localPosition = new Vector3 (0, -3000);
	}
	/// <summary>A bullet's contact with the object.</summary>
	static void shoot (GameObject g) {
		// Root is at the origin, so a local position under root equals g's world position. The one
		// frame that follows lets the contact fire.
		Object.Instantiate (durk.bullet, durk.root).transform.localPosition = g.transform.position;
		wait (1);
	}
	/// <summary>The first enemy of the first wave, with the ship calm.</summary>
	static GameObject first_enemy () {
		calm ();
		// The first enemy appears on the 50th waited frame (see enemy_waves).
		wait (50);
		return live ("enemy").Single ();
	}
	/// <summary>
	/// The four blocks are qa's first four children, in the order spinner made them.
	/// </summary>
	static Enemy2[] blocks (GameObject qa) => Enumerable.Range (0, 4).Select (i => qa.transform.GetChild (i).GetComponent<Enemy2> ()).ToArray ();

	[Fact]
	public void music_and_sound () {
		wait (10);
		Assert.Equal (1, count ("music: gameboss0"));
		Assert.Equal (1, count ("sound: shoot"));
		// With the data object gone, neither a retry nor 30 more frames prints that music or sound
		// again.
		Object.Destroy (find ("data"));
		wait (1);
		Program.run ("tap again");
		wait (30);
		Assert.Equal (1, count ("music: gameboss0"));
		Assert.Equal (1, count ("sound: shoot"));
	}

	[Fact]
	public void steering () {
		var p = ship.transform.localPosition;
		// A drag delta of (50, −20) moves the ship by twice that, (100, −40).
		Program.run ("drag 540 300 50 -20");
		at (p + new Vector3 (100, -40), ship);
		// After loss, the same drag no longer moves the ship.
		durk.loss ();
		Program.run ("drag 540 300 50 -20");
		at (p + new Vector3 (100, -40), ship);
	}

	[Fact]
	public void firing () {
		while (live ("bullet").Length == 0) wait (1);
		var p = ship.transform.localPosition;
		var b = live ("bullet");
		Assert.Equal (2, b.Length);
		at (p + new Vector3 (durk.offsetx, durk.offsety), b[0]);
		at (p + new Vector3 (durk.offsetx2, durk.offsety2), b[1]);
		Assert.Equal (1, count ("sound: shoot"));
		// The next pair appears exactly bullettime frames after the first; until then only the
		// first pair flies upward.
		wait (durk.bullettime - 1);
		Assert.Equal (2, live ("bullet").Length);
		Assert.True (b[0].transform.localPosition.y > p.y + durk.offsety);
		wait (1);
		Assert.Equal (4, live ("bullet").Length);
		// A bullet at y 990 is gone by the next frame.
		b[0].transform.localPosition = new Vector3 (0, 990);
		wait (1);
		Assert.False (b[0]);
	}

	[Fact]
	public void enemy_waves () {
		calm ();
		wait (49);
		Assert.Empty (live ("enemy"));
		wait (1);
		var e = live ("enemy").Single ();
		var type = e.GetComponent<Enemy> ().type;
		// The label shows FloorToInt of scale × 20, and the textures are named after the enemy's
		// type.
		Assert.Equal (Mathf.FloorToInt (e.transform.localScale.x * 20) + "", text (e, 2));
		Assert.Equal ("enemy" + type, e.GetComponent<UITexture> ().mainTexture.name);
		Assert.Equal ("enemy" + type + "bg", e.transform.GetChild (1).GetComponent<UITexture> ().mainTexture.name);
		Assert.True (e.transform.localPosition.y > 875);
		// At 500 waited frames there are ten enemies; the eleventh appears at 650, not before.
		wait (450);
		Assert.Equal (10, live ("enemy").Length);
		Assert.True (e.transform.localPosition.y < 0);
		Assert.True (e.transform.GetChild (0).localEulerAngles.z > 0 && e.transform.GetChild (1).localEulerAngles.z < 0);
		wait (149);
		Assert.Equal (10, live ("enemy").Length);
		wait (1);
		Assert.Equal (11, live ("enemy").Length);
	}

	[Fact]
	public void shooting_enemies () {
		var e = first_enemy ();
		var enemy = e.GetComponent<Enemy> ();
		var life = enemy.life;
		// One bullet takes 3 life and is itself removed.
		shoot (e);
		Assert.Equal (life - 3 + "", text (e, 2));
		Assert.Empty (live ("bullet"));
		// At life 3 the next hit destroys the enemy and leaves a bomb of its type, at its place
		// and scale, that lasts under 37 frames.
		enemy.life = 3;
		shoot (e);
		Assert.False (e);
		var bomb = live ("bomb" + enemy.type).Single ();
		at (e.transform.localPosition, bomb);
		Assert.Equal (e.transform.localScale, bomb.transform.localScale);
		Assert.Equal (1, count ("sound: bomb"));
		wait (37);
		Assert.False (bomb);
	}

	[Fact]
	public void boss_arrival () {
		calm ();
		var warning = find ("warning");
		// The warning shows on the 2000th frame; its sound repeats 60 frames later. The warning is
		// gone at 120, and the boss turns active 6 frames after that.
		wait (1999);
		Assert.False (warning.activeSelf);
		wait (1);
		Assert.True (warning.activeSelf);
		Assert.InRange (live ("enemy").Last ().GetComponent<Enemy> ().type, 1, 4);
		Assert.Equal (1, count ("sound: warn"));
		wait (60);
		Assert.Equal (2, count ("sound: warn"));
		wait (60);
		Assert.False (warning);
		Assert.False (find ("boss").activeSelf);
		wait (6);
		Assert.True (find ("boss").activeSelf);
		wait (300);
		Assert.Equal (20, live ("enemy").Length);
	}

	static GameObject boss () {
		calm ();
		// 2127 is one frame past the boss's arrival at 2000 + 60 + 60 + 6 waited frames.
		wait (2127);
		return find ("boss");
	}

	[Fact]
	public void boss_fight () {
		var b = boss ();
		var life = b.GetComponent<Boss> ().life;
		Assert.Equal (life + "", text (b, 0));
		shoot (b);
		Assert.Equal (life - 1 + "", text (b, 0));
		// Over 360 frames the boss's x sweeps the full range from −440 to 440.
		var xs = Enumerable.Range (0, 360).Select (i => { wait (1); return b.transform.localPosition.x; }).ToList ();
		Assert.Equal (440, xs.Max (), 2);
		Assert.Equal (-440, xs.Min (), 2);
		b.GetComponent<Boss> ().life = 1;
		shoot (b);
		Assert.False (b);
		at (b.transform.localPosition, live ("yunshidie").Single ());
		Assert.True (find ("success").activeSelf);
		// After the boss dies, success shows, can is false, and a later loss no longer shows lose.
		Assert.False (durk.can);
		Assert.Equal (1, count ("sound: bomb"));
		durk.loss ();
		Assert.False (find ("lose").activeSelf);
	}

	[Fact]
	public void arithmetic_question () {
		boss ();
		// The question appears between 237 and 241 frames after the boss does. Left unanswered for
		// 12 × 60 + 2 frames, it is removed and lose shows.
		wait (237);
		Assert.Empty (live ("qa"));
		wait (4);
		var qa = live ("qa").Single ();
		var sum = Regex.Match (text (find ("qab"), 0), @"^(\d+)\+(\d+)=\?$").Groups;
		var right = blocks (qa).Single (k => k.t);
		Assert.Equal (int.Parse (sum[1].Value) + int.Parse (sum[2].Value) + "", text (right.gameObject, 2));
		wait (12 * 60 + 2);
		Assert.False (qa);
		Assert.True (find ("lose").activeSelf);
	}

	[Fact]
	public void answering () {
		calm ();
		find ("boss").SendMessage ("createqa");
		var qa = live ("qa").Single ();
		var right = blocks (qa).Single (k => k.t);
		// With life 8, a single hit is enough to destroy the block (see the last test).
		right.life = 8;
		shoot (right.gameObject);
		Assert.False (qa);
		at (right.transform.localPosition, live ("bomb1").Single ());
		Assert.Equal (1, count ("sound: bomb"));
		Assert.False (find ("qab").activeSelf);
		Assert.False (find ("lose").activeSelf);
		// A wrong block destroyed the same way shows lose instead.
		find ("boss").SendMessage ("createqa");
		var wrong = blocks (live ("qa").Single ()).First (k => !k.t);
		wrong.life = 8;
		shoot (wrong.gameObject);
		Assert.True (find ("lose").activeSelf);
	}

	[Fact]
	public void collision () {
		var e = first_enemy ();
		ship.transform.localPosition = e.transform.localPosition;
		wait (1);
		Assert.True (find ("lose").activeSelf);
		Assert.False (durk.can);
		// After a loss, bossbomb shows no success, and the hit enemy stays put.
		ship.SendMessage ("bossbomb", e);
		Assert.False (find ("success").activeSelf);
		var p = e.transform.localPosition;
		wait (10);
		Assert.Equal (p, e.transform.localPosition);
	}

	[Fact]
	public void retry_and_back () {
		wait (1);
		var old = ship;
		// The retry prints the scene line and then the music, destroys the old ship, and builds a
		// new one within the same frame.
		Program.run ("tap again");
		Assert.EndsWith ("scene: guan\nmusic: bgm\n", said.ToString ());
		Assert.False (old);
		Assert.True (ship);
		wait (1);
		// No scene is registered under xuanguan, so nothing is built and no ship remains; the kept
		// data object survives.
		Program.run ("tap comeback");
		Assert.EndsWith ("music: bgm\nscene: xuanguan\n", said.ToString ());
		Assert.Null (ship);
		Assert.True (find ("data"));
	}

	[Fact]
	public void heart () {
		// Deleting the file first proves that getheart writes heart=1 itself.
		File.Delete ("PlayerPrefs.txt");
		Program.run ("tap getheart");
		Assert.False (find ("heart").activeSelf);
		Assert.Equal (1, count ("sound: getitem"));
		Assert.Contains ("heart=1", File.ReadAllLines ("PlayerPrefs.txt"));
	}

	[Fact]
	public void fortune_monster_explosion () {
		var k = find ("kuai");
		k.transform.localScale = new Vector3 (2, 2, 1);
		ship.SendMessage ("yunshibomb", k);
		var y = live ("yunshidie").Single ();
		at (k.transform.localPosition, y);
		Assert.Equal (k.transform.localScale, y.transform.localScale);
		Assert.Equal (1, count ("sound: showbomb"));
	}

	[Fact]
	public void block_drag () {
		var k = find ("kuai");
		var p = k.transform.localPosition;
		// Screen = local + (540, 960), so the drag starts on kuai and moves it by its delta. From
		// (100, 100), that is (−440, −860), the drag misses kuai.
		Program.run ($"drag {p.x + 540} {p.y + 960} 15 -10");
		at (p + new Vector3 (15, -10), k);
		Program.run ("drag 100 100 15 -10");
		at (p + new Vector3 (15, -10), k);
	}

	[Fact]
	public void ship_held_inside_edges () {
		// However far the drag goes, the ship stops at ±455 in x and ±783 in y.
		Program.run ("drag 540 300 9000 9000");
		at (new Vector3 (455, 783), ship);
		Program.run ("drag 540 300 -9000 -9000");
		at (new Vector3 (-455, -783), ship);
	}

	[Fact]
	public void music_off_silences_only_effects () {
		// With music set to false, the music still starts once, but no sound effect is printed.
		find ("data").GetComponent<Datag> ().music = false;
		wait (30);
		Assert.Equal (1, count ("music: gameboss0"));
		Assert.DoesNotContain ("sound:", said.ToString ());
	}

	[Fact]
	public void enemy_at_bottom_starts_again_or_loses () {
		var e = first_enemy ();
		// After 601 more frames, a default enemy has started again from the top without a loss;
		// with kind 1, reaching the bottom shows lose.
		wait (601);
		Assert.True (e.transform.localPosition.y > 875);
		Assert.False (find ("lose").activeSelf);
		e.GetComponent<Enemy> ().kind = 1;
		wait (600);
		Assert.True (find ("lose").activeSelf);
	}

	[Fact]
	public void enemy_without_explosion_leaves_play_going () {
		var e = first_enemy ();
		// Type 0 destroys the enemy with no bomb and no sound. The next wave still comes, leaving
		// one enemy.
		e.GetComponent<Enemy> ().type = 0;
		e.GetComponent<Enemy> ().life = 3;
		shoot (e);
		Assert.False (e);
		Assert.Equal (0, count ("sound: bomb"));
		wait (50);
		Assert.Single (live ("enemy"));
	}

	[Fact]
	public void question_forms_have_one_right_block () {
		var forms = new[] { @"^(\d+)\+(\d+)=\?$", @"^(\d+)\+(\d+)\+(\d+)=\?$", @"^(\d+)\+(\d+)x(\d+)\+(\d+)=\?$" };
		foreach (var form in forms) {
			find ("boss").SendMessage ("createqa");
			var m = Regex.Match (text (find ("qab"), 0), form);
			Assert.True (m.Success);
			var v = m.Groups.Cast<Group> ().Skip (1).Select (g => int.Parse (g.Value)).ToArray ();
			// In the four-number form, the x is taken as a multiplication before the additions:
			// for 1+2x3+4, the answer is 1 + 6 + 4 = 11.
			var answer = v.Length == 4 ? v[0] + v[1] * v[2] + v[3] : v.Sum ();
			var qa = live ("qa").Last ();
			Assert.Single (blocks (qa), k => k.t);
			Assert.All (blocks (qa), k => Assert.Equal (k.t, text (k.gameObject, 2) == answer + ""));
		}
	}

	[Fact]
	public void block_loses_14_from_200_else_8 () {
		find ("boss").SendMessage ("createqa");
		var k = blocks (live ("qa").Single ())[0];
		k.life = 200;
		// A block at life 200 loses 14, to 186; below that, a hit takes 8, so 186 becomes 178.
		k.SendMessage ("peng");
		Assert.Equal (186, k.life);
		k.SendMessage ("peng");
		Assert.Equal ("178", text (k.gameObject, 2));
	}
}
