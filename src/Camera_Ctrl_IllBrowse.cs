/*
 * Shows one illustration, picked by the static tempIllustration, and lets the player pan it by
 * dragging and zoom it with the A and D keys or a two-finger pinch. Zoom is held in transSize,
 * clamped to 0.2 to 1, and mapped to the camera's orthographic size. checkBorder keeps the
 * illustration within pan limits that shrink to the centre as the view zooms out. The drag delta
 * is the pointer's world position now minus the one LateUpdate stored last frame. A side bar
 * slides in while touches are active and slides out two seconds after they end.
 */
using UnityEngine;

public class Camera_Ctrl_IllBrowse : MonoBehaviour {

    int touchCount;

    int touchID;

    public Sprite[] illustrations;

    public static int tempIllustration;

    public SpriteRenderer myIllustration;

    Vector3 mousePos;
    Vector3 lastPos;
    Vector3 deltaPos;

    /// <summary>
    /// Zoom factor for the orthographic size of 1080 * sqrt(transSize). A value of 1 gives 1080,
    /// and 0.25 gives 540, showing half the height.
    /// </summary>
    float transSize;

    float xLimit;
    float yLimit;

    bool zoomStart;

    float startDis;

    public GameObject sideBar;

    float timer;

    public float moveSPD;

	// Use this for initialization
	void Start () {
        myIllustration.sprite = illustrations[tempIllustration];
        transSize = 1;
	}
	
	// Update is called once per frame
	void Update () {
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));

        // lastPos is stored in LateUpdate at the end of the previous frame, so this is the
        // pointer's world movement over one frame. Adding it to the illustration makes the image
        // follow the drag.
        deltaPos = mousePos - lastPos;

        Debug.Log(deltaPos);

        if (Input.GetKey(KeyCode.A))
        {
            transSize -= Time.deltaTime;
            if (transSize < 0.2f)
                transSize = 0.2f;
        }

        if (Input.GetKey(KeyCode.D))
        {
            transSize += Time.deltaTime;
            if (transSize > 1f)
                transSize = 1f;
        }

        // Called after key zoom so the pan limits match the new transSize.
        checkBorder();

        Camera.main.GetComponent<Camera>().orthographicSize = 1080 * Mathf.Sqrt(transSize);

        // Input touch & Move

        if (Input.touchCount > 0)
        {
            // Any touch shows the side bar and keeps it out for 2 seconds after the last frame
            // with a touch.
            timer = 2;
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {                    
                    myIllustration.transform.position += deltaPos;
                    checkBorder();
                }
                // Resetting here means going down to one finger ends the pinch, and the next pinch
                // takes a fresh baseline.
                zoomStart = false;
            }
            else
            {
                if (!zoomStart){
                    zoomStart = true;
                    // The pinch keeps transSize times finger spacing constant. With a starting
                    // spacing of 200 px and transSize 0.8, 160 is stored; spreading to 320 px
                    // gives 0.5, zooming in.
                    startDis = transSize * Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                }
                else
                {
                    transSize = startDis / Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

                    if (transSize > 1)
                        transSize = 1;

                    if (transSize < 0.2f)
                        transSize = 0.2f;

                    checkBorder();
                }
            }


        }
        else if (Input.GetMouseButton(0))
        {
            myIllustration.transform.position += deltaPos;
            checkBorder();

        }


        if (timer > 0)
        {
            // Slides in at 500 units per second toward y = 488. It slides out at half that speed
            // toward y = 620.
            sideBar.transform.localPosition = Vector3.MoveTowards(sideBar.transform.localPosition, new Vector3(0, 488, 0), Time.deltaTime * 500);
            timer -= Time.deltaTime;
        }
        else
        {
            sideBar.transform.localPosition = Vector3.MoveTowards(sideBar.transform.localPosition, new Vector3(0, 620, 0), Time.deltaTime * 250);
        }


        touchCount = Input.touchCount;

    }

    void LateUpdate()
    {
        lastPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
    }

    /// <summary>
    /// The pan limit per axis is 1920 or 1080 times (1 - sqrt(transSize)). At transSize 1 the limit
    /// is 0, so the image stays centred; at 0.25 it is 960 by 540. The first four checks clamp hard
    /// at the limit plus 50. With no finger down, the last four ease the image back to the exact
    /// limit at rate moveSPD. The image can therefore overshoot by up to 50 while dragging and
    /// settles afterward.
    /// </summary>
    void checkBorder()
    {
        if (myIllustration.transform.position.x > 1920 * (1 - Mathf.Sqrt(transSize)) + 50)
        {
            myIllustration.transform.position = new Vector3(1920 * (1 - Mathf.Sqrt(transSize)) + 50, myIllustration.transform.position.y, myIllustration.transform.position.z);
        }

        if (myIllustration.transform.position.x < -1920 * (1 - Mathf.Sqrt(transSize)) - 50)
        {
            myIllustration.transform.position = new Vector3(-1920 * (1 - Mathf.Sqrt(transSize)) - 50, myIllustration.transform.position.y, myIllustration.transform.position.z);
        }

        if (myIllustration.transform.position.y > 1080 * (1 - Mathf.Sqrt(transSize)) + 50)
        {
            myIllustration.transform.position = new Vector3(myIllustration.transform.position.x, 1080 * (1 - Mathf.Sqrt(transSize)) + 50, myIllustration.transform.position.z);
        }
        if (myIllustration.transform.position.y < -1080 * (1 - Mathf.Sqrt(transSize)) - 50)
        {
            myIllustration.transform.position = new Vector3(myIllustration.transform.position.x, -1080 * (1 - Mathf.Sqrt(transSize)) - 50, myIllustration.transform.position.z);
        }

        if (Input.touchCount == 0){
            if (myIllustration.transform.position.x > 1920 * (1 - Mathf.Sqrt(transSize)))
            {
                myIllustration.transform.position = Vector3.Lerp(myIllustration.transform.position, new Vector3(1920 * (1 - Mathf.Sqrt(transSize)), myIllustration.transform.position.y, myIllustration.transform.position.z), Time.deltaTime * moveSPD);
            }

            if (myIllustration.transform.position.x < -1920 * (1 - Mathf.Sqrt(transSize)))
            {
                myIllustration.transform.position = Vector3.Lerp(myIllustration.transform.position, new Vector3(-1920 * (1 - Mathf.Sqrt(transSize)), myIllustration.transform.position.y, myIllustration.transform.position.z), Time.deltaTime * moveSPD);
            }

            if (myIllustration.transform.position.y > 1080 * (1 - Mathf.Sqrt(transSize)))
            {
                myIllustration.transform.position = Vector3.Lerp(myIllustration.transform.position, new Vector3(myIllustration.transform.position.x, 1080 * (1 - Mathf.Sqrt(transSize)), myIllustration.transform.position.z), Time.deltaTime * moveSPD);
            }

            if (myIllustration.transform.position.y < -1080 * (1 - Mathf.Sqrt(transSize)))
            {
                myIllustration.transform.position = Vector3.Lerp(myIllustration.transform.position, new Vector3(myIllustration.transform.position.x, -1080 * (1 - Mathf.Sqrt(transSize)), myIllustration.transform.position.z), Time.deltaTime * moveSPD);
            }
            
        }


    }

    /// <summary>
    /// The index is set before loading the Loading scene, whose Start reads it.
    /// </summary>
    public void backToMainMenu()
    {
        Loading_Manager.theSceneToLoad = 1;
        Application.LoadLevel("Loading");
    }


}
