using UnityEngine;
using DG.Tweening;

public class Gaun : MonoBehaviour {

	// Use this for initialization
	public float movespeed;
	void Start () {
		move ();
	}
	/// <summary>
	/// Drifts to a fixed point over movespeed seconds; arriving there loses the round and removes
	/// this object.
	/// </summary>
	void move(){
		Vector3 f = new Vector3 (-134, -1254, 0);
		transform.DOLocalMove (f, movespeed, false).SetEase(Ease.Linear).onComplete = move2;
	}
	void move2(){
		GameObject.FindGameObjectWithTag ("ship").SendMessage ("loss");
		Destroy (gameObject);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
