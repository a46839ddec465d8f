using UnityEngine;

public class Bullet : MonoBehaviour {

	// Use this for initialization
	public float xSpeed = 1f;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Moves xSpeed units along local y every frame, so bullet speed depends on frame rate.
		transform.Translate (0f, xSpeed, 0f);
		// Bullets that miss are removed once past the top.
		if (transform.localPosition.y > 1000) {
			Destroy (gameObject);
		}
	}
	void OnTriggerEnter(Collider other) {
		if (other.tag == "enemy") {
			other.SendMessage ("peng");
			Destroy (gameObject);
		}

	}
}
