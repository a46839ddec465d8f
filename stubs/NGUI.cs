// Stand-in for NGUI's widgets UILabel and UITexture: the fields that src/ reads and writes; nothing is drawn,
// the example's "show" prints them.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITexture : MonoBehaviour {
	public int width = 100, height = 100;
	public Texture mainTexture;
}
