/*
 * Drives a falling enemy: it spins two children, falls from above the screen to below it and is
 * destroyed, and loses life when hit.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy2 : MonoBehaviour {
	public int life;
	public float movespeed;
	public bool t;
	public int type=1;
	// Use this for initialization
	void Start () {
		Vector3 v=new Vector3(0,0,360);
		movespeed=8;
		// Children 0 and 1 spin opposite ways forever; with movespeed 8 a turn takes about 6.7
		// seconds.
		transform.GetChild(0).transform.DOLocalRotate(v,(movespeed/1.2f),RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
		transform.GetChild(1).transform.DOLocalRotate(-v,(movespeed/1.2f),RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	void move(){
		// Random x keeps the texture inside ±540; width 100 gives -490 to 490.
		transform.localPosition=new Vector3(Random.Range(-540+GetComponent<UITexture>().width/2,
		                                                540-GetComponent<UITexture>().width/2),
	                                    	875+
		                                    GetComponent<UITexture>().height/2
			                                    );
		Vector3 v=new Vector3(transform.localPosition.x,-876-1.5f*GetComponent<UITexture>().height,0);
		transform.DOLocalMove(v,movespeed,false).SetEase(Ease.Linear).onComplete=move2;

	}
	void move2(){
		Destroy(gameObject);
	}
	public void peng(){
		// Each hit costs 14 at 200 life or more, otherwise 8.
		if(life>=200){
			life-=14;
		}
		else{
			life-=8;
		}
		transform.GetChild(2).GetComponent<UILabel>().text=life.ToString();
		if(life<=0){
		GameObject.FindGameObjectWithTag("ship").SendMessage("chosebomb",gameObject);
		Destroy(transform.parent.gameObject);
		}

	}
}
