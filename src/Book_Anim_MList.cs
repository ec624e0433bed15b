/*
 * Animates a book-opening transition on the main list screen, then sends the game to the song list
 * through the loading scene. A click near the avatar sets selectedBook, which Update reads each
 * frame to glide this object to a fixed pose and fade in a black mask. An Invoke calls
 * loadSongList 2.5 seconds later. The static firstTimeToSongList picks between the first-visit
 * path and later visits. Button_Manager's listOpened blocks the click, and the click disables
 * Button_Manager.
 */
using UnityEngine;

public class Book_Anim_MList : MonoBehaviour {

    /// <summary>
    /// Set to 1 on each departure to the song list; static so it outlives the scene change.
    /// </summary>
    public static int fromMList;

    public static int firstTimeToSongList;

    public Camera myCamera;

    Vector3 mousePos;

    public int selectedBook;

    public GameObject blackMask;
    public GameObject myAvatar;

    /// <summary>
    /// Alpha starts at 0, so the mask is invisible until the fade. Alpha grows by Time.deltaTime
    /// each frame, so it reaches full opacity about one second after the book passes x = -346.
    /// </summary>
    Color maskColor = new Color32(0, 0, 0, 0);

    AsyncOperation op;

    bool pressed;

    public Button_Manager myButtonManager;

	// Use this for initialization
	void Start () {
        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
	}
	
	// Update is called once per frame
    void Update()
    {
        // The depth argument puts the world point at the avatar's z, so the distance test below
        // compares positions in the avatar's plane.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, myAvatar.transform.position.z - Camera.main.transform.position.z));
        GetComponent<AudioSource>().volume = Vars.soundEffect;

        if (Application.loadedLevelName == "Main_List")
        {

            if (selectedBook == 1)
            {
                // Lerp with a fraction of deltaTime * 2 closes a share of the remaining gap each
                // frame (about 3% at 60 fps), so the motion eases in toward the target.
                transform.position = Vector3.Lerp(transform.position, new Vector3(-347.3f, 5.8f, -10.4f), Time.deltaTime * 2f);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(90, 180, 0), Time.deltaTime * 2f);
                
                if (transform.position.x < -346)
                {
                    maskColor.a += Time.deltaTime;

                    if (firstTimeToSongList == 0)
                    {
                        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
                    }
                    
                }
            }

            

            if (Input.GetMouseButtonDown(0))
            {
                if (myButtonManager.listOpened)
                    return;
                if ((Vector3.Distance(myAvatar.transform.position, mousePos) < 2.3f) && selectedBook == 0)
                {
                    
                    GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                    selectedBook = 1;
                    Invoke("loadSongList", 2.5f);
                    // Disabling Button_Manager stops its Update, so the hub icons can't be clicked
                    // during the 2.5 second animation.
                    myButtonManager.enabled = false;
                }
            }
            
        }
		
    }

    void loadSongList()
    {
        fromMList = 1;

        // The first visit points the loading scene at build index 6, sets story and tutorial
        // statics, and unlocks the first entries. Later visits go to index 2. Statics set after
        // LoadLevel still apply, because the scene switch completes at the end of the frame,
        // before the loading scene's Start reads theSceneToLoad.
        if (firstTimeToSongList == 0)
        {
            Application.LoadLevel("Loading");
            Story_controller_ver2.currentChapter = 0;
            Loading_Manager.theSceneToLoad = 6;
            firstTimeToSongList = 1;
            Story_controller_ver2.whereToGo = 10;
            TutorialControl.currentTutorial = 0;
            Vars.tutorialUnlocked[0] = true;
            TutorialControl.tutorialReturnScene = 2;
            Vars.songUnlocked[0] = true;
            playerData.storyLoaded[0] = true;
        }
        else
        {
            Application.LoadLevel("Loading");
            Loading_Manager.theSceneToLoad = 2;
        }

    }


}
