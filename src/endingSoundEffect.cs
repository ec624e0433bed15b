using UnityEngine;

/// <summary>
/// Plays the ending sound once on spawn. It needs an AudioSource on the same object.
/// </summary>
public class endingSoundEffect : MonoBehaviour {

	public AudioClip SE;
	float myVolume;

	// Use this for initialization
	void Start () {
		// Volume is read once, so setting changes made after spawn are not heard.
		myVolume = Vars.soundEffect;
		GetComponent<AudioSource> ().PlayOneShot (SE, myVolume);
	}
	
	// Update is called once per frame
	void Update () {

	
	
	}
}
