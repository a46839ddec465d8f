/*
 * Sets up and moves a regular enemy. updatebeishu picks a random look, scales the enemy, derives
 * its life from the scale, spins two child layers in opposite directions, and starts a straight
 * fall from above the top edge to below the bottom. On reaching the bottom, a nonzero kind sends
 * loss to the "ship" object, while kind zero restarts the fall from a new random top position.
 * Each peng costs 3 life, and at zero or below the enemy asks the ship to spawn an explosion and
 * destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour {

	// Use this for initialization
	public float movespeed;
	public int type;
	public int kind;
	public int life = 50;
	public float beishu = 1;
	void Start () {
		
	}
	public void updatebeishu(float d){
		// type is 1..4. It selects the "enemy{type}" and "enemy{type}bg" textures, and the ship
		// indexes bomblist by type−1.
		type = Random.Range (1, 5);
		transform.GetChild (0).GetComponent<UITexture> ().mainTexture =(Texture)Resources.Load("enemy"+type+ "bg");
		transform.GetChild (1).GetComponent<UITexture>().mainTexture =(Texture)Resources.Load("enemy"+type+ "bg");
		transform.GetComponent<UITexture>().mainTexture =(Texture)Resources.Load("enemy"+type);
		// Life is floor(d×20), so d=1.23 gives 24 (8 hits at 3 each).
		life =Mathf.FloorToInt(d*10*2);
		transform.GetChild (2).GetComponent<UILabel> ().text =life+"";
		transform.localScale = new Vector3(d,d,1);
		Vector3 r = new Vector3 (0, 0, 360);

		// Tween duration in seconds comes from beishu, not d. With the default beishu of 1, each
		// fall takes 10 s and each ring turn takes about 8.33 s.
		movespeed = 10/beishu;
		transform.GetChild (0).transform.DOLocalRotate (r, movespeed/1.2f,RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
		transform.GetChild (1).transform.DOLocalRotate (-r, movespeed / 1.2f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
		move ();
	}
	// Update is called once per frame
	void Update () {
		
	}
	void move(){
		// Start x keeps the texture inside ±540, half a height above 875. The target lies 1.5
		// heights below −876, with x anywhere within ±600 less half the width.
		transform.localPosition = new Vector3 (Random.Range (-540+ GetComponent<UITexture> ().width / 2,540 - GetComponent<UITexture> ().width / 2), 875+GetComponent<UITexture> ().height / 2, 0);
		Vector3 f = new Vector3 (Random.Range (-600f + GetComponent<UITexture> ().width / 2, 600f - GetComponent<UITexture> ().width / 2), -876-1.5f*GetComponent<UITexture> ().height, 0);
		transform.DOLocalMove (f, movespeed, false).SetEase(Ease.Linear).onComplete = move2;
	}
	void move2(){
		if (kind != 0) {
			GameObject.FindGameObjectWithTag ("ship").SendMessage("loss");
		} else {
			transform.localPosition = new Vector3 (Random.Range (-540+ GetComponent<UITexture> ().width / 2,540 - GetComponent<UITexture> ().width / 2), 875+GetComponent<UITexture> ().height / 2, 0);
			Vector3 f = new Vector3 (Random.Range (-600f + GetComponent<UITexture> ().width / 2, 600f - GetComponent<UITexture> ().width / 2), -876-1.5f*GetComponent<UITexture> ().height, 0);
			transform.DOLocalMove (f, movespeed, false).SetEase(Ease.Linear).onComplete=move2;
		}
	}

	/// <summary>
	/// 碰撞（被子弹打）
	/// </summary>
	public void peng(){
		life-=3;
		transform.GetChild (2).GetComponent<UILabel> ().text = life+"";
		if (life <= 0) {
			GameObject.FindGameObjectWithTag ("ship").SendMessage ("bomb",gameObject);
			Destroy (gameObject);
		}
	}
}
