/*
 * A blinking UI hint that removes itself when a touch begins on it, and freezes while the TimeOut
 * object reports a pause. Each frame multiTouchCheck picks the touch nearest this object. Update
 * then tests where that touch began, in the parent canvas's coordinates, against an 80 by 80 box
 * centred on the hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class transformHintSelfCheck : MonoBehaviour {

    float timer;

    public float myLife;
    public float myBeat;

    public Vector2 mousePosOnMyRect;
    public RectTransform myCanvasRectTransform;

    RectTransform myRectTransform;

    public TimeOut gameTimeOut;

    public int paused;

    void Start()
    {
        myRectTransform = GetComponent<RectTransform>();
        myCanvasRectTransform = transform.parent.GetComponent<RectTransform>();

        // Needs an object tagged "timeOut" with a TimeOut component in the scene when this starts.
        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();
    }

    void Update()
    {
        paused = gameTimeOut.paused;

        if (paused == 1)
            return;

        timer += Time.deltaTime;

        // Alpha runs from 0 to 1 and back as PingPong(Time.time * 2, myBeat) / myBeat. With myBeat
        // at 1, a full blink takes 1 second.
        GetComponent<Image>().color = new Color(1, 1, 1, Mathf.PingPong(Time.time * 2f, myBeat) / myBeat);
        
        // Must run before the touch test so touchID points at this frame's nearest touch.
        multiTouchCheck();

        if (touchCount > 0)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvasRectTransform, Input.GetTouch(touchID).position, Camera.main, out mousePosOnMyRect);

            if (Input.GetTouch(touchID).phase == TouchPhase.Began)
            {
                if (mousePosOnMyRect.x > myRectTransform.localPosition.x - 40f)
                {
                    if (mousePosOnMyRect.x < myRectTransform.localPosition.x + 40f)
                    {
                        if (mousePosOnMyRect.y > myRectTransform.localPosition.y - 40f)
                        {
                            if (mousePosOnMyRect.y < myRectTransform.localPosition.y + 40f)
                            {
                                Destroy(gameObject);
                            }
                        }
                    }
                }
            }
        }
    }

    int touchCount;

    Vector3 mousePos;
    int touchID;

    void multiTouchCheck()
    {
        touchCount = Input.touchCount;
        if (Input.touchCount > 0){

			// The far-off starting point means any real touch replaces it, so touchID is set
			// whenever a touch exists.
			mousePos = new Vector3(10000, 10000, 10000);
			
            for (int i = 0; i < touchCount; i++)
            {
                // Touches are projected to depth 100 and compared with this object's world
                // position to choose the closest one.
                Vector3 currTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 100));

                if (Vector3.Distance(mousePos, transform.position) > Vector3.Distance(currTouchPos, transform.position))
                {
                    mousePos = currTouchPos;
                    touchID = i;
                }
            }        

        }
    }

}
