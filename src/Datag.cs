using UnityEngine;

/// <summary>
/// Lives on the "data"-tagged object, which also holds the shared AudioSource.
/// </summary>
public class Datag : MonoBehaviour {

	// Use this for initialization
	public int gid;
	/// <summary>
	/// Gates only the one-shot effects in Durkcontro.getitem, not the background music.
	/// </summary>
	public bool music =  true;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
