/*
 * Runs a book-opening menu. A click inside a fixed world-space rectangle plays the open animation,
 * and two seconds later it loads the loading scene with a target scene number. After the click,
 * the object eases toward a fixed pose, and once x drops below -346 a black mask fades in.
 */
using UnityEngine;

public class Temp : MonoBehaviour {

	public Camera myCamera;
	private Vector3 mousePos;
	public int selectedBook = 0;
	public GameObject blackMask;
	private Color maskColor = new Color32(0,0,0,0);

	void Start () {
		blackMask.GetComponent<SpriteRenderer>().color = maskColor;
	}

	void Update () {
		// Passing the negated camera z as depth puts the cursor on the plane z = 0 when the camera
		// looks along +z.
		mousePos = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
		                                                   Input.mousePosition.y,
		                                                   (myCamera.transform.position.z * -1)));
		if(Application.loadedLevelName == "Main_List") {
			if(selectedBook == 1) {
				transform.position = Vector3.Lerp(transform.position, new Vector3(-347.3f,5.8f,-12.6f), Time.deltaTime*2);
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(90,180,0), Time.deltaTime*2);
				if(transform.position.x < -346) {
					maskColor.a += Time.deltaTime;
					blackMask.GetComponent<SpriteRenderer>().color = maskColor;
				}
			}
			if(Input.GetMouseButtonDown(0) && mousePos.x > -357 && mousePos.x < -348 && mousePos.y < 4.5f && mousePos.y > -1) {
				if(selectedBook == 0) {
					GetComponent<Animation>().Play("open book");
					selectedBook = 1;
				} 
				Invoke ("loadSongList",2);
			}
		}
	}

	void loadSongList() {
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 2;
	}
}
