/*
 * Runs a difficulty picker for the lobby. It keeps a chosen difficulty (0 to 3) matched to
 * playerData.tempSerial and, every frame, moves three difficulty icons and their "myframe"
 * children toward the layout for that difficulty. Start reads the difficulty back out of
 * tempSerial. Update finds the LobbyMainMenu on "MainPanel" if it is missing, takes its song
 * index, rewrites tempSerial, shows that song's picture and name, and then calls checkDifficulty
 * to animate. OnChangeDiff, called with a button's value, changes difficulty and tempSerial and
 * plays a sound, and the next checkDifficulty pass draws the change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Network;
using Debug = UnityEngine.Debug;

public class diffChoiceForNetwork : MonoBehaviour
{
    /// <summary>
    /// Three icons indexed easy, normal and hard; each needs a child named "myframe", which
    /// checkDifficulty looks up by name every frame.
    /// </summary>
    public RectTransform[] difficultyIcons;

    /// <summary>
    /// Rows 0 to 2 hold, for each layout, the target x of icons 0, 1 and 2 in their x, y and z; row
    /// 3 holds the selected frame's x position and width, and row 4 holds those of the other
    /// frames.
    /// </summary>
    private Vector3[] difficultyXPos = new Vector3[5];

    /// <summary>
    /// 0 easy, 1 normal, 2 hard, 3 extra mode on top of hard; Start overwrites any Inspector value
    /// from tempSerial.
    /// </summary>
    public int difficulty;

    /// <summary>
    /// Divisor in every easing step, so smaller values move faster: a step is gap / tempTransSPD *
    /// Time.deltaTime, so with 0.25 and a 0.02 s frame a piece covers 8% of its remaining gap per
    /// frame, and when deltaTime reaches tempTransSPD it lands in one frame because MoveTowards
    /// never passes its target.
    /// </summary>
    public float tempTransSPD;

    public float deltaPos;

    public Sprite[] difficultySprites;

    private bool changingDiff;

    public Page_Info mypage;

    /// <summary>
    /// Index 0 plays on a plain difficulty change, 1 when extra mode turns on, 2 when it turns off;
    /// they play through this object's AudioSource.
    /// </summary>
    public AudioClip[] SEs;

    /// <summary>
    /// Looked up by name in Update when unset; until it is found, no song art is shown and Update
    /// does not rewrite tempSerial.
    /// </summary>
    public LobbyMainMenu myMainMenu;
    /// <summary>
    /// Copied from the lobby each frame and used to index mySongPics, songNames and
    /// Vars.mNMEnabled, so those arrays must cover every song index the lobby can hold.
    /// </summary>
    private int mySongSerial;

    public Image mysongPic;
    public Sprite[] mySongPics;

    public Image songName;
    public Sprite[] songNames;

    /// <summary>
    /// Switched on by Update only once the lobby menu has been found.
    /// </summary>
    public GameObject songNameCanvas;

    private void Start ()
    {
        setDifficultyPoses();
        // tempSerial packs song and difficulty as song * 4 + difficulty, so the low two bits give
        // 0 to 3. The extra mode (3) shows the hard layout, as checkDifficulty draws it.
        difficulty = playerData.tempSerial % 4;
    }

    private void Update ()
    {
        // GameObject.Find runs every frame while the menu is missing; the component is fetched on
        // the first frame "MainPanel" exists.
        if(!myMainMenu)
        {
            if (GameObject.Find("MainPanel"))
                myMainMenu = GameObject.Find("MainPanel").GetComponent<LobbyMainMenu>();
        }
        else
        {
            mySongSerial = myMainMenu.mysongSerial;

            // Rebuilt each frame so a song change in the lobby keeps the chosen difficulty; a song
            // without the extra mode drops it back to hard, as the toggle would. For example, song
            // 5 on hard gives 5 * 4 + 2 = 22.
            if (difficulty == 3 && !Vars.mNMEnabled[mySongSerial])
                difficulty = 2;
            playerData.tempSerial = mySongSerial * 4 + difficulty;

            mysongPic.sprite = mySongPics[mySongSerial];

            songNameCanvas.SetActive(true);
            songName.sprite = songNames[mySongSerial];
        }

        // Runs even before the menu is found, so the icons still animate to the difficulty read in
        // Start.
        checkDifficulty();
    }

    void setDifficultyPoses()
    {
        difficultyXPos[0] = new Vector3(-60f, 40f, 108f);
        difficultyXPos[1] = new Vector3(-60f, 0f, 108f);
        difficultyXPos[2] = new Vector3(-60f, 10f, 82f);
        difficultyXPos[3] = new Vector3(-19f, 290f, 0f);
        difficultyXPos[4] = new Vector3(-75f, 175f, 0f);
    }

    /// <summary>
    /// Called every frame; each piece is moved one step toward its target instead of being set, so
    /// a difficulty change plays as an ease-out over several frames. The selected icon gets sprite
    /// 3 plus its index and a fill easing toward 1, and the others get the sprite equal to their
    /// index and a full fill at once.
    /// </summary>
    void checkDifficulty ()
    {
        // The extra mode (3) has no layout row of its own and shows the hard one.
        int layout = Mathf.Min(difficulty, 2);
        //变换难度图的xPos
        difficultyIcons[0].localPosition = Vector3.MoveTowards(difficultyIcons[0].localPosition, new Vector3(difficultyXPos[layout].x, difficultyIcons[0].localPosition.y, difficultyIcons[0].localPosition.z), Mathf.Abs(difficultyIcons[0].localPosition.x - difficultyXPos[layout].x) / tempTransSPD * Time.deltaTime);
        // Icons 1 and 2 take their targets from the y and z of the same layout row; only x is
        // moved, and the current y and z are kept.
        difficultyIcons[1].localPosition = Vector3.MoveTowards(difficultyIcons[1].localPosition, new Vector3(difficultyXPos[layout].y, difficultyIcons[1].localPosition.y, difficultyIcons[1].localPosition.z), Mathf.Abs(difficultyIcons[1].localPosition.x - difficultyXPos[layout].y) / tempTransSPD * Time.deltaTime);
        difficultyIcons[2].localPosition = Vector3.MoveTowards(difficultyIcons[2].localPosition, new Vector3(difficultyXPos[layout].z, difficultyIcons[2].localPosition.y, difficultyIcons[2].localPosition.z), Mathf.Abs(difficultyIcons[2].localPosition.x - difficultyXPos[layout].z) / tempTransSPD * Time.deltaTime);

        //调整难度框的xDelta
        for (int i = 0; i < 3; i++)
        {
            // The selected frame widens to row 3's width and the others narrow to row 4's. Their
            // gaps are measured from 290.1 and 174 rather than the targets 290 and 175, so near
            // the end each step is still at least 0.1 or 1 times dt / tempTransSPD and the width
            // lands exactly instead of closing in forever.
            if(i == layout)
            {
                difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta = Vector2.MoveTowards(difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta, new Vector2(difficultyXPos[3].y, difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.y), (290.1f - difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x) / tempTransSPD * Time.deltaTime);
            }
            else
            {
                difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta = Vector2.MoveTowards(difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta, new Vector2(difficultyXPos[4].y, difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.y), (difficultyIcons[i].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x - 174f) / tempTransSPD * Time.deltaTime);
            }
        }

        //变换难度框的xPos，换图
        if (difficulty == 0)  //easy
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[3].x, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[3].x) / tempTransSPD * Time.deltaTime);
                    difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[3];
                    // Lerp with t = dt / tempTransSPD brings the fill back toward 1 from wherever
                    // it was left.
                    difficultyIcons[i].GetComponent<Image>().fillAmount = Mathf.Lerp(difficultyIcons[i].GetComponent<Image>().fillAmount, 1, Time.deltaTime / tempTransSPD);
                }
                else
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[4].x) / tempTransSPD * Time.deltaTime);

                    if (i == 1)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[1]; }
                    if (i == 2)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[2]; }
                    difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
                }
            }

        }
        else if (difficulty == 1) //normal
        {
            for (int i = 0; i < 3; i++)
            {
                // The target here is row 3's x plus 19, which with row 3 at -19 puts the frame at
                // 0; the gap term subtracts the same 19, so the step is measured to that same
                // target.
                if (i == 1)  //get seleccted,the frame must move to the pos
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[3].x+19f, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[3].x -19f) / tempTransSPD * Time.deltaTime);
                    difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[4];
                    difficultyIcons[i].GetComponent<Image>().fillAmount = Mathf.Lerp(difficultyIcons[i].GetComponent<Image>().fillAmount, 1, Time.deltaTime / tempTransSPD);
                    if (Mathf.Abs(difficultyIcons[i].localPosition.x - 197) < deltaPos)
                    {
                        
                    }
                }
                else
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[4].x) / tempTransSPD * Time.deltaTime);

                    if (i == 0)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[0]; }
                    if (i == 2)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[2]; }
                    difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
                }
            } 
        }
        else if (layout == 2)  //hard
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[3].x, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[3].x) / tempTransSPD * Time.deltaTime);
                    difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[5];
                    difficultyIcons[i].GetComponent<Image>().fillAmount = Mathf.Lerp(difficultyIcons[i].GetComponent<Image>().fillAmount, 1, Time.deltaTime / tempTransSPD);
                    if (Mathf.Abs(difficultyIcons[i].localPosition.x - 390) < deltaPos)
                    {
                        
                    }
                }
                else
                {
                    difficultyIcons[i].transform.FindChild("myframe").localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("myframe").localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("myframe").localPosition.y, difficultyIcons[i].transform.FindChild("myframe").localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("myframe").localPosition.x - difficultyXPos[4].x) / tempTransSPD * Time.deltaTime);

                    if (i == 0)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[0]; }
                    if (i == 1)
                    { difficultyIcons[i].GetComponent<Image>().sprite = difficultySprites[1]; }
                    difficultyIcons[i].GetComponent<Image>().fillAmount = 1;
                }
            }  
        }
    }

    /// <summary>
    /// diff 0 to 2 picks a plain difficulty and 3 toggles extra mode. Only the low two bits of
    /// tempSerial change, since tempSerial / 4 keeps the song: song 5 on hard, 22, becomes 5 * 4 +
    /// 3 = 23 when extra mode turns on and 22 again when it turns off.
    /// </summary>
    public void OnChangeDiff ( int diff ) //0 e 1 n 2 h switch off 3 swith on
    {
        Debug.Log(diff);
        if (diff == 3)
        {
            // A song whose Vars.mNMEnabled entry is false ignores the toggle, with no sound.
            if (!Vars.mNMEnabled[playerData.tempSerial / 4])
            {
                return;
            }    
            // Pressing the toggle while in extra mode turns it off and goes to hard, not to the
            // difficulty held before.
            if (difficulty == diff)
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[2]);
                difficulty = 2;

                playerData.tempSerial = (playerData.tempSerial / 4) * 4 + difficulty;
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[1]);
                difficulty = diff;
                playerData.tempSerial = (playerData.tempSerial / 4) * 4 + diff;
            }
        }
        else
        {
            // While extra mode is on, the plain buttons do nothing until it is toggled off.
            if (difficulty == 3)
                return;
            // Pressing the current difficulty again plays no sound and changes nothing.
            if (difficulty != diff)
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[0]);
                difficulty = diff;
                playerData.tempSerial = (playerData.tempSerial / 4)*4 + diff;
            }
        }
    }
}
