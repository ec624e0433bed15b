/*
 * Runs a difficulty picker with no song lookup. It reads the difficulty from playerData.tempSerial
 * and, every frame, moves three icons and their "myframe" children toward that difficulty's
 * layout, and OnChangeDiff changes difficulty and tempSerial with a sound. Each instance also
 * keeps the two diffChoices in pages matched, writing its difficulty into them directly and, in
 * extra mode, hiding them and the two arrows. Update pauses while Book_Usage2.floating is 3, and
 * OnChangeDiff is ignored while Book_Usage2.animating or billing is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class diffChoices : MonoBehaviour {

    public RectTransform[] difficultyIcons;      

    /// <summary>
    /// Rows 0 to 2 give icons 0, 1 and 2 their x targets for each layout in x, y and z; row 3 holds
    /// the selected frame's x and width, and row 4 holds the other frames'.
    /// </summary>
    private Vector3[] difficultyXPos=new Vector3[5];

    public int difficulty;

    public float tempTransSPD;

    public float deltaPos;

    public Sprite[] difficultySprites;

    /// <summary>
    /// Two other pickers driven from here; OnChangeDiff writes their difficulty and fill directly
    /// and shows or hides their GameObjects, so both slots must be set.
    /// </summary>
    public diffChoices[] pages;

    private bool changingDiff;

    public Page_Info mypage;

    /// <summary>
    /// Index 0 plays on a plain difficulty change, 1 when extra mode turns on, 2 when it turns off.
    /// </summary>
    public AudioClip[] SEs;
    /// <summary>
    /// Copied from Vars.soundEffect only in Start, so a later change to that setting does not reach
    /// this AudioSource.
    /// </summary>
    private float myVolume;

    /// <summary>
    /// Two arrows, disabled when extra mode turns on and enabled again when it turns off.
    /// </summary>
    public SpriteRenderer[] myArrows;
    // Use this for initialization
    void Start () {
        setDifficultyPoses();
        difficulty = playerData.tempSerial % 4;

        myVolume = Vars.soundEffect;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().volume=myVolume;
        }
    }
    // Update is called once per frame
    void Update () {
        // While floating is 3 the icons stop where they are, and they go on easing once it
        // changes.
        if(Book_Usage2.floating==3)
        {
            return;
        }
        checkDifficulty();
    }

    void setDifficultyPoses(){
        difficultyXPos [0] = new Vector3 (46f, 339f, 516f);
		difficultyXPos [1] = new Vector3 (20.7f, 197f, 516f);
		difficultyXPos [2] = new Vector3 (20.7f, 197f, 390f);
        difficultyXPos [3] = new Vector3 (0f, 286f, 0f);
        difficultyXPos [4] = new Vector3 (-72f, 144.85f, 0f);
	}

	/// <summary>
	/// Each step is gap / tempTransSPD * dt, so every frame closes a fixed share of the remaining
	/// distance until MoveTowards reaches the target.
	/// </summary>
	void checkDifficulty(){
		// The extra mode (3) has no layout row of its own and shows the hard one.
		int layout = Mathf.Min(difficulty, 2);
		//变换难度图的xPos
		difficultyIcons [0].localPosition = Vector3.MoveTowards (difficultyIcons [0].localPosition, new Vector3 (difficultyXPos [layout].x, difficultyIcons [0].localPosition.y, difficultyIcons [0].localPosition.z), Mathf.Abs (difficultyIcons [0].localPosition.x - difficultyXPos [layout].x) / tempTransSPD * Time.deltaTime);
		difficultyIcons [1].localPosition = Vector3.MoveTowards (difficultyIcons [1].localPosition, new Vector3 (difficultyXPos [layout].y, difficultyIcons [1].localPosition.y, difficultyIcons [1].localPosition.z), Mathf.Abs (difficultyIcons [1].localPosition.x - difficultyXPos [layout].y) / tempTransSPD * Time.deltaTime);
		difficultyIcons [2].localPosition = Vector3.MoveTowards (difficultyIcons [2].localPosition, new Vector3 (difficultyXPos [layout].z, difficultyIcons [2].localPosition.y, difficultyIcons [2].localPosition.z), Mathf.Abs (difficultyIcons [2].localPosition.x - difficultyXPos [layout].z) / tempTransSPD * Time.deltaTime);

		//调整难度框的xDelta
		for (int i = 0; i < 3; i++) {
			// The selected frame eases to width 286 with a step that shrinks along with the gap.
			// The others ease to 144.85 with the gap measured from 143, which keeps a step of at
			// least 1.85 * dt / tempTransSPD so they land exactly.
			if (i == layout) {
				difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta = Vector2.MoveTowards (difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta, new Vector2 (difficultyXPos [3].y, difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta.y), (286f - difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta.x) / tempTransSPD * Time.deltaTime);
			} else {
				difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta = Vector2.MoveTowards (difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta, new Vector2 (difficultyXPos [4].y, difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta.y), (difficultyIcons [i].FindChild ("myframe").GetComponent<RectTransform> ().sizeDelta.x - 143f) / tempTransSPD * Time.deltaTime);
			}
		}

		//变换难度框的xPos，换图
		if (difficulty == 0) {  //easy
			for (int i = 0; i < 3; i++) {
				if (i == 0) {
					// Easy puts the selected frame at row 3's x minus 23.2, normal at row 3's x,
					// and hard at minus 18. Each gap term gives the distance to that same target,
					// e.g. pos - 0 + 23.2 = pos - (-23.2).
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [3].x-23.2f, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [3].x+23.2f) / tempTransSPD * Time.deltaTime);
					difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [3];
					difficultyIcons [i].GetComponent<Image> ().fillAmount = Mathf.Lerp (difficultyIcons [i].GetComponent<Image> ().fillAmount, 1, Time.deltaTime / tempTransSPD);
				} else {
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [4].x, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [4].x) / tempTransSPD * Time.deltaTime);

					if (i == 1)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [1]; }
					if (i == 2)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [2]; }
					difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
				}
			}

		} else if (difficulty == 1) { //normal
			for (int i = 0; i < 3; i++) {
				if (i == 1)  //get seleccted,the frame must move to the pos
				{
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [3].x, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [3].x) / tempTransSPD * Time.deltaTime);
					difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [4];
					difficultyIcons [i].GetComponent<Image> ().fillAmount = Mathf.Lerp (difficultyIcons [i].GetComponent<Image> ().fillAmount, 1, Time.deltaTime / tempTransSPD);
					if (Mathf.Abs (difficultyIcons [i].localPosition.x - 197) < deltaPos)
					{
						
					}
				} else {
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [4].x, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [4].x) / tempTransSPD * Time.deltaTime);

					if (i == 0)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [0]; }
					if (i == 2)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [2]; }
					difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
				}
			} 
		} else if (layout == 2) { //hard
			for (int i = 0; i < 3; i++) {
				if (i == 2) {
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [3].x-18f, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [3].x-(-18f)) / tempTransSPD * Time.deltaTime);
					difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [5];
					difficultyIcons [i].GetComponent<Image> ().fillAmount = Mathf.Lerp (difficultyIcons [i].GetComponent<Image> ().fillAmount, 1, Time.deltaTime / tempTransSPD);
					if (Mathf.Abs (difficultyIcons [i].localPosition.x - 390) < deltaPos)
					{
						
					}
				} else {
					difficultyIcons [i].transform.FindChild ("myframe").localPosition = Vector3.MoveTowards (difficultyIcons [i].transform.FindChild ("myframe").localPosition, new Vector3 (difficultyXPos [4].x, difficultyIcons [i].transform.FindChild ("myframe").localPosition.y, difficultyIcons [i].transform.FindChild ("myframe").localPosition.z), Mathf.Abs (difficultyIcons [i].transform.FindChild ("myframe").localPosition.x - difficultyXPos [4].x) / tempTransSPD * Time.deltaTime);

					if (i == 0)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [0]; }
					if (i == 1)
					{ difficultyIcons [i].GetComponent<Image> ().sprite = difficultySprites [1]; }
					difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
				}
			}  
		}
	}

	public void OnChangeDiff(int diff) //0 e 1 n 2 h switch off 3 swith on
	{
        Debug.Log(diff);
        // Clicks made while Book_Usage2 is animating or billing are dropped, not queued.
        if (Book_Usage2.animating || Book_Usage2.billing)
        {
            return;
        }
        if (diff == 3)
		{
			if (!Vars.mNMEnabled [playerData.tempSerial / 4])
			{	return; }
	    	// Turning extra mode off goes back to hard and shows the two pages and the arrows
	    	// again, with the pages set to 2.
	    	if (difficulty == diff) {
				GetComponent<AudioSource> ().PlayOneShot (SEs [2]);
				difficulty = 2;
                 
                // tempSerial is written before the pages are activated, so a page whose Start
                // first runs on that activation reads the same difficulty from it.
                playerData.tempSerial = ( playerData.tempSerial / 4) * 4 + difficulty;
	
                pages[0].gameObject.SetActive(true);
                pages[1].gameObject.SetActive(true);
                pages[0].difficulty = difficulty;
                pages[1].difficulty = difficulty;
                for (int i = 0; i < 2; i++)
                {
                    myArrows[i].enabled = true;
                }

            } else {
				GetComponent<AudioSource> ().PlayOneShot (SEs [1]);
				difficulty = diff;
                playerData.tempSerial = (playerData.tempSerial / 4) * 4 + diff;


                // The pages get the new difficulty before they are hidden and keep it while
                // inactive.
                pages[0].difficulty = difficulty;
                pages[1].difficulty = difficulty;
                pages[0].gameObject.SetActive(false);
                pages[1].gameObject.SetActive(false);
                for (int i = 0; i < 2; i++)
                {
                    myArrows[i].enabled = false;
                }
            }
		}
		else
		{
			if (difficulty == 3)
				return;
			// Pressing the current difficulty again plays no sound and leaves the pages as they
			// are.
			if (difficulty != diff)
			{
				GetComponent<AudioSource> ().PlayOneShot (SEs [0]);
				difficulty = diff;
                playerData.tempSerial = (playerData.tempSerial / 4) * 4 + diff;

                pages[0].difficulty = difficulty;
                pages[1].difficulty = difficulty;
                // Dropping the pages' newly selected icon to 0.35 fill lets their own
                // checkDifficulty Lerp it back to 1, which animates the pick on each page.
                pages[0].difficultyIcons[difficulty].GetComponent<Image>().fillAmount = 0.35f;
                pages[1].difficultyIcons[difficulty].GetComponent<Image>().fillAmount = 0.35f;
            }
        }
	}
}
