/*
 * Eases the camera toward one of three horizontal stops picked by two static flags that other code
 * sets. While no book is selected, the mouse adds a slight parallax offset.
 */
using UnityEngine;

public class Camera_Ctrl : MonoBehaviour {

	public GameObject moveTarget;
	public Book_Anim_MList myBookAnim;
	Vector3 mousePos;
	public static bool goToCollectionPage;
	public static bool goToTeamIntro;
	public float moveSPD;

	// Use this for initialization
	void Start () {
		if(goToCollectionPage){
			transform.position = new Vector3(-14f,0,-95f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(goToCollectionPage){
			moveTarget.transform.position = new Vector3(-14f, 0, 0);
		}else if(goToTeamIntro){
			moveTarget.transform.position = new Vector3(14f, 0, 0);
		}else{
			 moveTarget.transform.position = new Vector3(0, 0, 0);
		}
		// Left of x = -1, on the collection side, the camera moves faster: 4 against 1.5.
		if(transform.position.x > -1f){
			moveSPD = 1.5f;
		}else{
			moveSPD = 4f;	
		}
		if(myBookAnim.selectedBook == 0){
			mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-transform.position.z));
		}else{
			mousePos = moveTarget.transform.position;
		}
		// The target x is the stop plus 1/55 of the mouse offset, so a mouse at x = 11 with the
		// stop at 0 gives 0.2. Y follows the stop and z is kept.
		transform.position = Vector3.Lerp (transform.position, new Vector3(moveTarget.transform.position.x + (mousePos.x - moveTarget.transform.position.x) /55 , moveTarget.transform.position.y, transform.position.z), Time.deltaTime * moveSPD);
	}
}
