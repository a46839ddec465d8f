/*
 * Runs the boss: it tweens from side to side, shows its remaining hits, and every 20 seconds
 * (first after 4) spawns a four-choice arithmetic quiz. Each quiz instantiates qa under root,
 * writes the sum into qab's first child label, and marks one of the group's four Enemy2 children
 * as correct. The sums get harder with each quiz. Hits arrive through peng, and at zero life the
 * boss reports bossbomb to the "ship" object and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Boss : MonoBehaviour {

	// Use this for initialization
	public int life;
	public float movespeed;
	bool left;
	public GameObject qa;
	public Transform root;
	public GameObject qab;
	int answer;
	/// <summary>
	/// Exclusive upper bound for the operands and also the difficulty stage; it grows by 40 per
	/// quiz (20, 60, 100, ...).
	/// </summary>
	int n = 20;
	void Start () {
		transform.GetChild (0).GetComponent<UILabel> ().text = life + "";
		move ();
		InvokeRepeating ("createqa", 4, 20);
	}
	
	// Update is called once per frame
	void Update () { 
		
	}
	void move(){
		// The int overload excludes the maximum, so each leg lasts 2 or 3 seconds.
		movespeed = Random.Range (2,4);
		// left starts false, so the first leg goes right. Each leg's onComplete calls move again,
		// so the back-and-forth never stops while the boss exists.
		if (left) {
			Vector3 f = new Vector3 (-540 +  GetComponent<UITexture> ().width / 2, transform.localPosition.y, 0);
			transform.DOLocalMove (f, movespeed, false).SetEase(Ease.Linear).onComplete=move;
			left = false;
		} else {
			Vector3 f = new Vector3 (540 - GetComponent<UITexture> ().width / 2, transform.localPosition.y, 0);
			transform.DOLocalMove (f, movespeed, false).SetEase(Ease.Linear).onComplete=move;
			left = true;
		}
	}


	void createqa(){
		print ("s");
		GameObject group = Instantiate (qa, root);
		qab.SetActive (true);
		// a, b and e fall in 1..n−1, and f in 2..4.
		int a = Random.Range (1, n);
		int b = Random.Range (1, n);
		int e = Random.Range (1, n);
		int f = Random.Range (2, 5);
		// First quiz (n=20) asks a+b, the second (n=60) adds a third term, and from the third quiz
		// (n=100) it asks a+b×f+e. For example, 3+5x2+4 gives 17.
		if (n < 60) {
			answer = a + b;
			qab.transform.GetChild (0).GetComponent<UILabel> ().text = a + "+" + b + "=?";
		} else if (n >= 60 && n< 100) {
			answer = a + b+e;
			qab.transform.GetChild (0).GetComponent<UILabel> ().text = a + "+" + b +"+"+e+ "=?";
		} else  {
			answer = a +  b * f+e;
			qab.transform.GetChild (0).GetComponent<UILabel> ().text = a + "+" + b + "x"+f+"+"+e+ "=?";
		}
		// Index 0..3 of the correct child. Each child needs an Enemy2 component and a label at
		// child 2.
		int c = Random.Range (0, 4);
		for (int i = 0; i < 4; i++){
			if (i == c) {
				group.transform.GetChild (i).GetComponent<Enemy2> ().t = true;
				group.transform.GetChild (i).GetComponent<Enemy2> ().life = answer;
				group.transform.GetChild (i).transform.GetChild (2).GetComponent<UILabel> ().text = answer + "";
			} else {
				group.transform.GetChild (i).GetComponent<Enemy2> ().t = false;
				// Wrong answers are offset by +1..19 or −20..−2, so they never equal the answer. They can
				// be negative or repeat each other.
				if (Random.Range (0f, 1f) < 0.5f) {
					group.transform.GetChild (i).GetComponent<Enemy2> ().life = answer + Random.Range (1, 20);
					group.transform.GetChild (i).transform.GetChild (2).GetComponent<UILabel> ().text = group.transform.GetChild (i).GetComponent<Enemy2> ().life+"";
				} else {
					group.transform.GetChild (i).GetComponent<Enemy2> ().life = answer +Random.Range(-20, -1);
					group.transform.GetChild (i).transform.GetChild (2).GetComponent<UILabel> ().text = group.transform.GetChild (i).GetComponent<Enemy2> ().life+"";
				}
			}
		}
		n += 40;
	}
	public void peng(){
		life--;
		transform.GetChild (0).GetComponent<UILabel> ().text = life + "";
		if (life <= 0) {
			// The receiver spawns the explosion and, if the round is still live, shows success.
			GameObject.FindGameObjectWithTag ("ship").SendMessage ("bossbomb",gameObject);
			Destroy (gameObject);
		}
	}

}
