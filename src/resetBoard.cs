/*
 * Watches the note_SelfCheck on the same object. Once its timeCnt is between 0.72 and 1.28 s with
 * pressed set, or past 1.35 s, every frame it calls resetTransform on each of the first 24
 * myBC.temp entries whose myTransAccessStartTime is below myStartTime.
 */
using UnityEngine;

public class resetBoard : MonoBehaviour {
	public board_Controller myBC;
	public int myStartTime;
	GameObject tempG;
	// Use this for initialization
	void Start () {
		myBC = GameObject.Find ("button_Manager").GetComponent<board_Controller> ();
		transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().color = new Color (255, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if ((GetComponent<note_SelfCheck> ().timeCnt > 0.72f && GetComponent<note_SelfCheck> ().timeCnt < 1.28f && GetComponent<note_SelfCheck> ().pressed) | GetComponent<note_SelfCheck> ().timeCnt > 1.35f ) {
						for (int i = 0; i < 24; i += 1) {
								if (myBC.temp [i].GetComponent<button_Transform> ().myTransAccessStartTime < myStartTime) {
										myBC.temp [i].GetComponent<button_Transform> ().resetTransform ();
								}
						}
				}
		// A found Unity object tests true, so this destroys the one note03(Clone) returned by the
		// lookup if it started before myStartTime.
		if (tempG = GameObject.Find ("note03(Clone)")) {
			if(tempG.GetComponent<noteSelfDestruct>().myTransAccessStartTime < myStartTime){
			Destroy (tempG);
			}
		}
		}
}
