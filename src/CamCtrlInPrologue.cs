/*
 * Waits 23 seconds of frame time, then switches once to the Loading scene with scene index 1
 * requested.
 */
using UnityEngine;

public class CamCtrlInPrologue : MonoBehaviour {

	private float timer;
	bool loaded;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if(timer>23 && !loaded){
			Application.LoadLevel("Loading");
			Loading_Manager.theSceneToLoad = 1;
			loaded = true;
		}
		if(Input.GetMouseButtonDown(0)){
		}
	}
}
