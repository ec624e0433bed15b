/*
 * Acts as a world-space menu button: a left click within 1.3 units of it plays its clip and, one
 * second later, clears the shared Score counters and loads the "Loading" scene. The static pressed
 * flag is shared by every instance and read by TimeOut, so the first accepted click blocks the
 * other buttons' scene changes and all pause input.
 */
using UnityEngine;

public class Button_Menu : MonoBehaviour
{
    Vector3 mousePos;
    public static bool pressed;
    public int myType;  //  0 = backToMenu, 1 = restart

    // Use this for initialization
    void Start()
    {
        pressed = false;
        GetComponent<AudioSource>().volume = Vars.soundEffect;
    }

    // Update is called once per frame
    void Update()
    {
        // Depth is minus the camera z, so a camera at z = -10 facing +z maps the cursor onto the z
        // = 0 plane.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                Input.mousePosition.y,
                                                                Camera.main.transform.position.z * -1));

        if (Input.GetMouseButtonDown(0))
        {
            if (Mathf.Abs(transform.position.x - mousePos.x) < 1.3f)
            {
                if (Mathf.Abs(transform.position.y - mousePos.y) < 1.3f)
                {
                    GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                    // The clip plays on every hit, but only the first click schedules a scene
                    // change.
                    if (pressed == false)
                    {
                        if (myType == 0)
                            Invoke("backToMenu", 1f);
                        else if (myType == 1)
                            Invoke("restart", 1f);
                        pressed = true;
                    }
                        
                }
            }
        }
    }

    void restart()
    {
        dataRefresh();
        Application.LoadLevel("Loading");
        Loading_Manager.theSceneToLoad = 3;
        
    }

    void backToMenu()
    {
        dataRefresh();
        Application.LoadLevel("Loading");
        Loading_Manager.theSceneToLoad = 2;
    }

    void dataRefresh()
    {
        for (int i = 0; i < 7; i++)
        {
            if (i < 4)
                Score.grade[i] = 0;
            else if (i == 4)
                Score.combo = 0;
            else if (i == 5)
                Score.score = 0;
        }
        Score.tempCombo = 0;
        pressed = false;
    }
}
