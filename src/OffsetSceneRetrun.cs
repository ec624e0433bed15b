/*
 * Clicking starts loading the Loading scene with target scene 1.
 */
using UnityEngine;

public class OffsetSceneRetrun : MonoBehaviour {
	void OnMouseDown(){
		Application.LoadLevelAsync ("Loading");
		Loading_Manager.theSceneToLoad = 1;
	}
}
