/*
 * Shows a pressed or unpressed sprite on this UI Image according to the touch nearest to it in
 * world space. Each frame, unless the TimeOut found by the "timeOut" tag reports paused as 1, a
 * nearby held or moving touch sets pressed. An ended touch, a far one, or no touch sets unpressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_Play : MonoBehaviour 
{
	Vector3 mousePos;
	public Sprite unpressed;
	public Sprite pressed;
	public TimeOut gameTimeOut;
	public int paused;
	public  Vector3 myStartPos;
	int touchCount;
	int touchID;

	void Start()
	{
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut> ();
		myStartPos = this.GetComponent<RectTransform> ().localPosition;
	}

	// Update is called once per frame
	void Update () 
	{
		paused = gameTimeOut.paused;
		if (paused == 1)
			return;

		touchCount = Input.touchCount;
		// A far-off starting point; the first touch is always picked, so no index from an earlier frame stays.
		mousePos = new Vector3(1000,1000,1000);
		if (touchCount > 0)
		{
			for(int i = 0; i < touchCount; i++)
			{
				Vector3 tempMousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (i).position.x, Input.GetTouch (i).position.y, 100f));
				if(i == 0 || Vector3.Distance(mousePos, this.transform.position) > Vector3.Distance(tempMousePos, this.transform.position))
				{
					mousePos = tempMousePos;
					touchID = i;
				}
			}

			// At exactly 1 unit neither this test nor the else-if below matches, so the sprite is
			// left as it was.
			if(Vector3.Distance(this.transform.position, mousePos)<1f)
			{
				if (Input.GetTouch (touchID).phase == TouchPhase.Stationary || Input.GetTouch (touchID).phase == TouchPhase.Moved) 
				{
					this.GetComponent<Image> ().sprite = pressed;
				}


			}
			// A Began touch within range leaves the sprite unchanged until it stays or moves.
			if(Input.GetTouch(touchID).phase == TouchPhase.Ended)
			{
				this.GetComponent<Image>().sprite=unpressed;
			}
			else if (Vector3.Distance(this.transform.position, mousePos) > 1f)
			{
				this.GetComponent<Image>().sprite=unpressed;
			}
		}
		else
		{
			this.GetComponent<Image>().sprite=unpressed;
		}
	}
}
