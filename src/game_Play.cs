using UnityEngine;

/// <summary>
/// Fades a black sprite from opaque to clear at the start of play.
/// </summary>
public class game_Play : MonoBehaviour {
	public GameObject blackMask;
	Color maskColor = new Color32(0,0,0,255);
	// Use this for initialization
	void Start () {
		blackMask.GetComponent<SpriteRenderer> ().color = maskColor;
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha drops by one per second, so the fade takes about one second; it keeps going
		// negative after that.
		maskColor.a -= Time.deltaTime;
		blackMask.GetComponent<SpriteRenderer> ().color = maskColor;
	}
}
