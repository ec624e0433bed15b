/*
 * Keeps five bypass audio sources at the effect volume, checking only the first one for a change.
 */
using UnityEngine;
using AndroidAudioBypass;

public class bypassSECtrol : MonoBehaviour {

	public BypassAudioSource[] mySEs;
	public AudioClip[] SEs;
	
	void Start () {
	}
	void Update () {
		if (mySEs [0].m_volume != Vars.soundEffect) {
			for (int i=0; i<5; i++) {
				mySEs[i].m_volume = Vars.soundEffect;
			}
		}
	}
}
