/*
 * Drags an object named kuai: a moving first touch is raycast from uicamera each frame.
 */
using UnityEngine;

public class move : MonoBehaviour {

	public Camera uicamera;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount>0){
			print("ss");
			if(Input.GetTouch(0).phase==TouchPhase.Moved){
				Ray ray=uicamera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit)){
					print("ss");
					if(hit.transform.name=="kuai"){
						// The touch delta in screen pixels is added unscaled to local position.
						hit.transform.localPosition+=(Vector3)Input.GetTouch(0).deltaPosition;
					}
					print(hit.point);
				}

			}
		}
	}
}
