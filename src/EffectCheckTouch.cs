/*
 * Ends a touch particle effect once no finger is down by zeroing the particle lifetime and
 * enabling self-destruct, and hides the start effect during gameplay.
 */
using UnityEngine;

public class EffectCheckTouch : MonoBehaviour {

	public GameObject myStartEffect;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 0){
			GetComponent<ParticleSystem>().startLifetime = 0;
			GetComponent<EffectSelfDestruct>().enabled = true;
		}
		if(Application.loadedLevelName == "Game_Play"){
			myStartEffect.SetActive(false);
		}
	}
}
