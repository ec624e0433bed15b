/*
 * Clicking switches calibration to test mode, then removes itself and text.
 */
using UnityEngine;

public class SkipToTest : MonoBehaviour {
	public PlayMetronome _playaudio;
	public GameObject text;

	void OnMouseDown(){
		_playaudio.skip();
		Destroy(text);
		Destroy(gameObject);
	}
}
