using UnityEngine;

public class Car : MonoBehaviour {

	public Vector2 pos;
	public Vector2 dir;

	// Use this for initialization
	void Start () {
		// Start overrides any inspector values: position (8,0), heading toward −x.
		pos = new Vector2(8, 0);
		dir = new Vector2(-1, 0);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
