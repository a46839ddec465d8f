/*
 * Controls the player's ship for one level. While can is true, touch drags move it inside a
 * clamped box, it fires two bullets every bullettime frames, and it spawns enemies on frame
 * counters until the twentieth triggers the boss sequence. Enemies, quiz choices and the boss
 * report back through the public methods to spawn explosions, play sounds through the AudioSource
 * on the "data" object, and end the round. can is the round-state flag: loss and bossbomb clear
 * it, and whichever does so first decides which result panel appears.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Durkcontro : MonoBehaviour {

	// Use this for initialization
	public GameObject bullet;
	public Transform root;
	public int offsetx;
	public int offsety;
	public int offsetx2;
	public int offsety2;
	public int bullettime;
	int time;
	public GameObject enemy;
	int enemycount;
	List<GameObject> enemylist;
	public GameObject[] bomblist;
	public bool can = true;
	public GameObject lose;
	bool hascome;
	bool bosstriggered;
	public GameObject boss;
	int enemytime;
	int totalnum;
	public GameObject warning;
	public GameObject yunshidie;
	public GameObject success;
	public GameObject qab;
	public GameObject heart;
	void Start () {
		enemylist = new List<GameObject>();
		// The boss music replaces the clip on the "data" AudioSource. This is skipped when no
		// object tagged "data" exists.
		AudioClip bossbgm = (AudioClip)Resources.Load ("bgm/gameboss0");
		if (GameObject.FindGameObjectWithTag ("data")) {
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource>().clip =  bossbgm;
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource>().Play ();
		}
	}
	public void getitem(AudioClip musica){
		if (GameObject.FindGameObjectWithTag ("data")) {
			// Sound effects obey the Datag.music flag. The background clip switches in Start,
			// again and comeback ignore it.
			if (GameObject.FindGameObjectWithTag ("data").GetComponent<Datag> ().music) {
				GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource> ().PlayOneShot (musica);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if (can) {
			// The mouse axes serve as the drag delta (×20) while the first touch moves. The
			// position is then clamped to x ±455 and y ±783.
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved) {
				transform.localPosition += new Vector3 (Input.GetAxis ("Mouse X") * 20, Input.GetAxis ("Mouse Y") * 20, 0);
				if (transform.localPosition.x < -455) {
					transform.localPosition = new Vector3 (-455, transform.localPosition.y, 0);
				}
				if (transform.localPosition.x > 455) {
					transform.localPosition = new Vector3 (455, transform.localPosition.y, 0);
				}
				if (transform.localPosition.y <- 783) {
					transform.localPosition = new Vector3 (transform.localPosition.x , -783, 0);
				}
				if (transform.localPosition.y > 783) {
					transform.localPosition = new Vector3 (transform.localPosition.x , 783, 0);
				}
			}

			// Both counters count frames, so fire and spawn rates follow the frame rate.
			time++;
			if (time >= bullettime) {
				createbullet ();
				time = 0;
			}
			// bosscome sets bosstriggered, which freezes enemytime and so stops further spawns.
			if (!bosstriggered) {
				enemytime++;
			}
			// totalnum is incremented before createenemy reads it. Enemies 1–10 come 50 frames
			// apart and 11–20 come 150 apart. The 20th calls bosscome, which freezes enemytime at
			// 0, so no 21st enemy spawns.
			if (totalnum < 10) {
				if (enemytime >= 50) {
					totalnum++;
					enemytime = 0;
					createenemy ();
				}
			} else if (totalnum>=10&&totalnum<=15) {
				if (enemytime >= 150) {
					totalnum++;
					enemytime = 0;
					createenemy ();
				}
			} else if(totalnum>15&&totalnum<=20){
				if (enemytime >= 150) {
					totalnum++;
					enemytime = 0;
					createenemy ();
				}
			}
		}
	}
	void createbullet(){
		getitem ((AudioClip)Resources.Load ("bgm/shoot"));
		GameObject a = Instantiate (bullet, root);
		a.transform.localPosition = new Vector3 (transform.localPosition.x+offsetx, transform.localPosition.y+offsety, 0);
		GameObject b = Instantiate (bullet, root);
		b.transform.localPosition = new Vector3 (transform.localPosition.x+offsetx2, transform.localPosition.y+offsety2, 0);
	}

	void createenemy(){
		if (can) {
			GameObject e = Instantiate (enemy, root);
			enemylist.Add (e);
			if (totalnum < 10) {
				// By totalnum at creation, enemies 1–9 get scale 1–1.5, 10–15 get 2–2.5, and 16–20
				// get 2.5–3.
				e.GetComponent<Enemy> ().updatebeishu (Random.Range (1f, 1.5f));
			} else if (totalnum >= 10 && totalnum <= 15) {
				e.GetComponent<Enemy> ().updatebeishu (Random.Range (2f, 2.5f));
			} else if (totalnum > 15&& totalnum<=20) {
				e.GetComponent<Enemy> ().updatebeishu (Random.Range (2.5f, 3f));
			}
			if (totalnum >= 20) {
				bosscome ();
			}
		}
	}
	/// <summary>
	/// Timeline: the warning and its sound play at 0 s, the sound repeats at 1 s, the warning is
	/// destroyed at 2 s, and the boss activates at 2.1 s.
	/// </summary>
	void bosscome(){
		
		bosstriggered = true;
		hascome = true;
		warning.SetActive (true);
		getitem ((AudioClip)Resources.Load ("bgm/warn"));
		Invoke ("playagain", 1f);
		Destroy (warning, 2);
		Invoke ("bosscome2", 2.1f);
	}
	void playagain(){
		getitem ((AudioClip)Resources.Load ("bgm/warn"));
	}
	void bosscome2(){
		boss.SetActive (true);
		hascome = false;
	}

	/// <summary>
	/// 小怪爆炸
	/// </summary>
	/// <param name="bom">Bom.</param>
	public void bomb(GameObject bom){
		try {
			// bomblist is indexed by Enemy.type−1, and types run 1..4. Any exception here skips
			// the explosion and its sound.
			GameObject o = Instantiate (bomblist [bom.GetComponent<Enemy> ().type - 1], root);
			o.transform.localPosition = bom.transform.localPosition;
			o.transform.localScale = bom.transform.localScale;
			getitem ((AudioClip)Resources.Load ("bgm/bomb"));
		} catch {
			
		}
	}

	/// <summary>
	/// 运势题怪物自己炸
	/// </summary>
	/// <param name="bom">Bom.</param>
	public void yunshibomb(GameObject bom){
		GameObject o = Instantiate (yunshidie, root);
		o.transform.localPosition = bom.transform.localPosition;
		o.transform.localScale = bom.transform.localScale;
		getitem ((AudioClip)Resources.Load ("bgm/showbomb"));
	}

	public void bossbomb(GameObject bom){

		// The boss explosion reuses the yunshidie effect rather than bomblist.
		GameObject o = Instantiate (yunshidie, root);
		o.transform.localPosition = bom.transform.localPosition;
		o.transform.localScale = bom.transform.localScale;
		// Killing the boss wins, unless the round is already lost. Clearing can stops movement,
		// firing and spawning.
		if (can) {
			success.SetActive (true);
		}
		can = false;
		getitem ((AudioClip)Resources.Load ("bgm/bomb"));
	}
	public void chosebomb(GameObject bom){
		// A destroyed quiz choice hides the question panel. A choice whose t is false loses the
		// round.
		GameObject o = Instantiate (bomblist[bom.GetComponent<Enemy2>().type-1], root);
		o.transform.localPosition = bom.transform.localPosition;
		o.transform.localScale = bom.transform.localScale;
		getitem ((AudioClip)Resources.Load ("bgm/bomb"));
		qab.SetActive (false);
		if (!bom.GetComponent<Enemy2> ().t) {
			loss ();
		}
	}
	public void getheart(){
		heart.SetActive (false);
		getitem ((AudioClip)Resources.Load ("bgm/getitem"));
		// The flag is stored in PlayerPrefs, so it outlives this scene.
		PlayerPrefs.SetInt ("heart",1);
	}

	public void loss(){
		// A round already won or lost keeps its result.
		if (can) {
			lose.SetActive (true);
			can = false;
		}
	}

	public void again(){
		// LoadScene takes effect on the next frame, so the music switch below still finds the
		// "data" object in this scene.
		SceneManager.LoadScene ("guan");
		AudioClip bgm = (AudioClip)Resources.Load ("bgm/bgm");
		if (GameObject.FindGameObjectWithTag ("data")) {
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource> ().clip = bgm;
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource> ().Play ();
		}
	}
	public void comeback(){
		AudioClip bgm = (AudioClip)Resources.Load ("bgm/bgm");
		if (GameObject.FindGameObjectWithTag ("data")) {
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource> ().clip = bgm;
			GameObject.FindGameObjectWithTag ("data").GetComponent<AudioSource> ().Play ();
		}
		SceneManager.LoadScene ("xuanguan");
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "enemy") {
			// Stops the tweens of a listed enemy so it halts where it hit. Any collider tagged
			// "enemy" still loses the round.
			foreach(GameObject g in enemylist){
				if (g == other.gameObject) {
					g.transform.DOKill (false);
				}
			}
			loss ();

		}

	}


}
