/*
 * Runs an intro slideshow on a UI board while the main camera is past x 13: each image slides from
 * y 0 down to -250 and then gives way to the next. Holding the mouse speeds the slide tenfold, and
 * two or more touches stop it. A click left of world x 10 clears the flags that keep the intro
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {

	public Sprite[] intros;
	public Image introBoard;
	private int tempIntroSerial = 0;

	public float basicMoveSPD;
	private float moveSPD;

	private Vector3 mousePos;
	public Button_Manager buttonManager;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		// The z of minus the camera's z gives the distance from the camera to the z 0 plane, for a
		// camera on the negative z side.
		mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,Camera.main.transform.position.z*-1));

		if(Input.touchCount >= 2){moveSPD = 0;}
		else if(Input.GetMouseButton(0)){moveSPD = basicMoveSPD * 10;}
		else {moveSPD = basicMoveSPD;}

		if(Camera.main.transform.position.x > 13)
		{
			introBoard.sprite = intros[tempIntroSerial];

			introBoard.GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(introBoard.GetComponent<RectTransform>().localPosition, new Vector3(137,-250,0), Time.deltaTime * moveSPD);
			if(introBoard.GetComponent<RectTransform>().localPosition.y < -249)
			{
				introBoard.GetComponent<RectTransform>().localPosition = new Vector3(137,0,0);
				tempIntroSerial += 1;
				// Wrapping after 3 means only the first four sprites in intros are ever shown.
				if(tempIntroSerial > 3)
				{tempIntroSerial = 0;}
			}
			// Alpha peaks mid-slide. At y -125 it is 1.95, at y -62.5 it is 0.95, and at y 0 or
			// -250 it is -0.05.
			introBoard.color = new Color(1,1,1, 1-Mathf.Abs(introBoard.GetComponent<RectTransform>().localPosition.y+125)/125*2+0.95f);

			if(Input.GetMouseButtonDown(0))
			{
				if(mousePos.x < 10)
				{
                    Camera_Ctrl.goToTeamIntro = false;
					buttonManager.listOpened = false;
				}
			}
		}
		else if(Camera.main.transform.position.x < 1)
		{tempIntroSerial = 0;}
	}
}
