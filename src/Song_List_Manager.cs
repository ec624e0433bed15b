/*
 * Drives a screen that fades in from a black overlay and lets the player pick one of three
 * difficulties by clicking their icons. It slides the icons and their rank bars toward the layout
 * for the chosen difficulty, and leaves through a play hit box or a back hit box. Start resets the
 * static Score fields and fills the target table. Each frame, Update maps the mouse to world
 * space, advances the fade and calls checkDifficulty before it reads a click, so a new choice
 * starts animating on the next frame. Play waits one second after its sound before loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Song_List_Manager : MonoBehaviour {
    int[] Song_List = new int[10];
    /// <summary>
    /// Starts as opaque black, since 255 maps to alpha 1.0. Update subtracts elapsed seconds from
    /// alpha, so the overlay is clear after about one second, and alpha keeps falling below zero
    /// after that.
    /// </summary>
    Color maskColor = new Color32(0,0,0,255);
    public GameObject blackMask;
    Vector3 mousePos;
    public GameObject myBook;
    /// <summary>
    /// Private and only ever set to true in this class, so after the first hit on either box no
    /// later click starts another load.
    /// </summary>
    bool pressedPlay = false;

    /// <summary>
    /// Chosen difficulty. It picks the row of difficultyXPos and the branch of checkDifficulty that
    /// runs, and only 0, 1 and 2 have a branch there. Clicks set only 0–2, but the Inspector can
    /// set any value, and anything outside 0–4 throws when checkDifficulty indexes the table.
    /// </summary>
    public int difficulty = 0;
    public Sprite[] ranks;
    public GameObject theRank;
    /// <summary>
    /// Needs at least six entries. checkDifficulty moves them in pairs (0,3), (1,4) and (2,5) to a
    /// shared x, and each needs children named song_menu_rank, song_menu_rank_l and
    /// song_menu_rank_r. Clicks test only entries 0–2.
    /// </summary>
    public GameObject[] difficultyIcons;
    /// <summary>
    /// These are not positions. Rows 0–2 hold, for each difficulty, target local x values packed as
    /// x for icons 0/3, y for icons 1/4 and z for icons 2/5. Rows 3 and 4 hold the left (x) and
    /// right (z) ends of an open and a collapsed rank bar.
    /// </summary>
    Vector3[] difficultyXPos = new Vector3[5];
    /// <summary>
    /// Divisor of the remaining distance in every MoveTowards step, so each frame covers
    /// 1/tempTransSPD of the gap that is left. Example: at 5 with one unit to go, the moves are
    /// 0.2, then 0.16, and so on, coming within 0.001 after about 31 frames. At 1 or below the step
    /// is at least the whole distance, so items snap. The ease is counted per frame, not per
    /// second, and the value must be positive.
    /// </summary>
    public float tempTransSPD;
    /// <summary>
    /// Six sprites. Entries 0–2 are the plain look of pairs (0,3), (1,4) and (2,5), and entries 3–5
    /// are the selected look for difficulty 0, 1 and 2.
    /// </summary>
    public Sprite[] difficultySprites;

    public Text highScore;
    public Text highScorePercentage;
    public float testScore;

    // Use this for initialization
    void Start() {
        // Zeroes the static Score fields so nothing left over from an earlier scene is counted in
        // the next song.
        dataSetup();
        // Must run before the first Update, because checkDifficulty reads difficultyXPos every
        // frame.
        setDifficultyPoses();
        // Applies the opaque colour at once so the first frame already starts fully black.
        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
    }

    // Update is called once per frame
    void Update() {
        // The z passed is the negated camera z, which is the camera's distance to the z = 0 plane
        // when it sits at negative z. So mousePos lies on that plane, where the x/y hit boxes
        // below are tested.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
        // Fades by elapsed time, so the fade takes about one second at any frame rate.
        maskColor.a -= Time.deltaTime;
        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
        // Runs before click handling, so a difficulty picked this frame starts moving on the next
        // one.
        checkDifficulty();

        if (Input.GetMouseButtonDown(0)) {
            // While the book plays its page_down or open_book clip, the click is dropped entirely:
            // no hit box and no difficulty pick reacts. myBook must carry an Animation component.
            if (myBook.GetComponent<Animation>().IsPlaying("page_down") ||myBook.GetComponent<Animation>().IsPlaying("open_book")) {
                return;
            }
            // Play hit box: world x strictly between 3.2 and 6.4, and y strictly between -4.2 and
            // -2.8.
            if (mousePos.x > 3.2f && mousePos.x < 6.4f && mousePos.y > -4.2f && mousePos.y < -2.8f && !pressedPlay) {
                pressedPlay = true;
                startGame();
            }
            // Back-button hit box. It shares pressedPlay, so only the first click that leaves the
            // scene starts a load.
            if (mousePos.x > 7.2f && mousePos.x < 8.7f && mousePos.y < 4.6f && mousePos.y > 3.2f && !pressedPlay) {
                pressedPlay = true;
                returnToMainList();
            }

            // 1. match mousePos with rankDots' positions
            if (mousePos.y > 0 && mousePos.y < 1.3f) {
                // Tests only icons 0–2. When two hit ranges overlap, the highest index hit wins,
                // because each later match overwrites difficulty.
                for (int i = 0; i < 3; i++) {
                    // Hit half-width follows the bar's current x scale times 2: about 2 units when
                    // fully open (scale near 1) and about 0.94 when collapsed (scale near 0.471).
                    // It uses the icon's world x but the child's local scale.
                    if (Mathf.Abs(mousePos.x - difficultyIcons[i].transform.position.x) < 2 * difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localScale.x) {
                        difficulty = i;
                    }
                }
            }
        }
    }

    public void startGame() {
        // myBook needs a Book_Usage component whose playSE clip plays at once on the book's
        // AudioSource.
        myBook.GetComponent<AudioSource>().PlayOneShot(myBook.GetComponent<Book_Usage>().playSE);
        // Invoke looks the method up by its name string, so renaming prepareToStartGame stops play
        // from ever loading. The clip gets one second before the scene change begins.
        Invoke("prepareToStartGame", 1.0f);   
    }

    void returnToMainList() {
        myBook.GetComponent<AudioSource>().PlayOneShot(myBook.GetComponent<Book_Usage>().backSE);

        // Starts loading Main_List immediately, with no delay like the one used for play.
        Application.LoadLevelAsync("Main_List");
    }

    void prepareToStartGame() {
        // The loading scene reads its target from the static Loading_Manager.theSceneToLoad. An
        // async load does not finish inside this call, so setting the field on the next line still
        // lands before that scene runs.
        Application.LoadLevelAsync("Loading");
        // Value handed to the loading scene; Story_Controller sets the same field to 2.
        Loading_Manager.theSceneToLoad = 3;
    }

    void dataSetup() {
        // Walks i from 0 to 6: 0–3 clear Score.grade entries, 4 clears combo, 5 clears score, and
        // 6 matches no branch. Score.grade must hold at least four entries.
        for (int i = 0; i < 7; i++) {
            if (i < 4) {
                Score.grade[i] = 0;
            } else if (i == 4) {
                Score.combo = 0;
            } else if (i == 5) {
                Score.score = 0;
            }
        }
        Score.tempCombo = 0;
    }


    void setDifficultyPoses() {
        // Row 0, difficulty 0: icons 0/3 go to 1.177, 1/4 to 3.689 and 2/5 to 5.67. The 1.177 is
        // also written literally in checkDifficulty's arrival test, so both must change together.
        difficultyXPos[0] = new Vector3(1.177f, 3.689f, 5.67f);
        // Row 1: its y, 2.94, is likewise repeated as a literal in the difficulty 1 arrival test.
        difficultyXPos[1] = new Vector3(-0.08f, 2.94f, 5.67f);
        // Row 2: its z, stored as 5.2200003, is compared with the literal 5.22 within 0.001 in the
        // difficulty 2 arrival test.
        difficultyXPos[2] = new Vector3(-0.08f, 1.9f, 5.2200003f);
        // Row 3 holds the open bar's ends, x = -1.985 and z = 1.158, a width of 3.143 that
        // checkDifficulty divides by to set the bar's scale.
        difficultyXPos[3] = new Vector3(-1.985f, -0.411f, 1.158f);
        // Row 4 holds the collapsed bar's ends, -0.72 and 0.76, a width of 1.48, so a collapsed
        // bar scales to 1.48 / 3.143 ≈ 0.471.
        difficultyXPos[4] = new Vector3(-0.72f, 0.04f, 0.76f);
    }
    void checkDifficulty() {
        // Each pair moves only in local x, toward the component of row [difficulty] it owns; y and
        // z are copied from the current position. Example: switching from 0 to 1 sends icons 0/3
        // from 1.177 toward -0.08, and icons 1/4 from 3.689 toward 2.94.
        difficultyIcons[0].transform.localPosition = Vector3.MoveTowards(difficultyIcons[0].transform.localPosition, new Vector3(difficultyXPos[difficulty].x, difficultyIcons[0].transform.localPosition.y, difficultyIcons[0].transform.localPosition.z), Mathf.Abs(difficultyIcons[0].transform.localPosition.x - difficultyXPos[difficulty].x) / tempTransSPD);
        difficultyIcons[3].transform.localPosition = Vector3.MoveTowards(difficultyIcons[3].transform.localPosition, new Vector3(difficultyXPos[difficulty].x, difficultyIcons[3].transform.localPosition.y, difficultyIcons[3].transform.localPosition.z), Mathf.Abs(difficultyIcons[3].transform.localPosition.x - difficultyXPos[difficulty].x) / tempTransSPD);
        difficultyIcons[1].transform.localPosition = Vector3.MoveTowards(difficultyIcons[1].transform.localPosition, new Vector3(difficultyXPos[difficulty].y, difficultyIcons[1].transform.localPosition.y, difficultyIcons[1].transform.localPosition.z), Mathf.Abs(difficultyIcons[1].transform.localPosition.x - difficultyXPos[difficulty].y) / tempTransSPD);
        difficultyIcons[4].transform.localPosition = Vector3.MoveTowards(difficultyIcons[4].transform.localPosition, new Vector3(difficultyXPos[difficulty].y, difficultyIcons[4].transform.localPosition.y, difficultyIcons[4].transform.localPosition.z), Mathf.Abs(difficultyIcons[4].transform.localPosition.x - difficultyXPos[difficulty].y) / tempTransSPD);
        difficultyIcons[2].transform.localPosition = Vector3.MoveTowards(difficultyIcons[2].transform.localPosition, new Vector3(difficultyXPos[difficulty].z, difficultyIcons[2].transform.localPosition.y, difficultyIcons[2].transform.localPosition.z), Mathf.Abs(difficultyIcons[2].transform.localPosition.x - difficultyXPos[difficulty].z) / tempTransSPD);
        difficultyIcons[5].transform.localPosition = Vector3.MoveTowards(difficultyIcons[5].transform.localPosition, new Vector3(difficultyXPos[difficulty].z, difficultyIcons[5].transform.localPosition.y, difficultyIcons[5].transform.localPosition.z), Mathf.Abs(difficultyIcons[5].transform.localPosition.x - difficultyXPos[difficulty].z) / tempTransSPD);

        // Each branch does the same job for its own selection. The selected pair's bar opens
        // toward row 3, and its icon swaps to the selected sprite once it has arrived. The other
        // four icons get a collapsed bar, their plain sprite and full opacity at once.
        if (difficulty == 0) {
            for (int i = 0; i < 6; i++) {
                if (i == 0 || i == 3) {
                    // Opens the selected pair's bar toward the row 3 ends.
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[3].x, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[3].x) / tempTransSPD);
                    // The r end takes its y and z from the l end, so both ends stay level with l.
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[3].z, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[3].z) / tempTransSPD);
                    // Arrival test against the literal 1.177 from row 0, within 0.001. Until it
                    // passes, the icon keeps its previous sprite and takes the else branch.
                    if (Mathf.Abs(difficultyIcons[i].transform.localPosition.x - 1.177f) < 0.001f) {
                        // Swaps to the selected sprite only on arrival, then closes deltaTime × 10
                        // of the colour gap each frame, about a sixth per frame at 60 fps.
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[3];
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 1), Time.deltaTime * 10);
                    } else {
                        // While still moving, the icon fades toward transparent, so the later
                        // sprite swap happens while it is faint if the move lasts several frames.
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 0), Time.deltaTime * 10);
                    }
                } else {
                    // Unselected pairs collapse their bar toward the row 4 ends.
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[4].x) / tempTransSPD);
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[4].z, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[4].z) / tempTransSPD);
                    
                    // Unselected pairs show their plain sprite, chosen by pair index.
                    if (i == 1 || i == 4) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[1];
                    }
                    if (i == 2 || i == 5) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[2];
                    }

                    // Deselected icons jump to full opacity at once instead of fading.
                    difficultyIcons[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                }

                // Runs for all six icons: centres the middle piece between the l and r ends, using
                // l's y and z.
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localPosition = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x + difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x) / 2, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z);
                // Stretches the middle piece to the gap between the ends relative to the open
                // width 3.143. An open bar gives 1.0, or 1.01 here because of the +0.01 that only
                // this branch adds; a collapsed bar gives about 0.471. This scale also sets the
                // click width tested in Update.
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localScale = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x) / (difficultyXPos[3].z - difficultyXPos[3].x) + 0.01f, 1, 1);
            }
        } else if (difficulty == 1) {
            for (int i = 0; i < 6; i++) {
                if (i == 1 || i == 4) {
                    // For difficulty 1 the open bar sits 0.35 right of row 3, at -1.635 and 1.508.
                    // The width is unchanged, so the scale still reaches 1.
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[3].x + 0.35f, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[3].x - 0.35f) / tempTransSPD);
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[3].z + 0.35f, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[3].z - 0.35f) / tempTransSPD);

                    // Arrival is tested against the literal 2.94, row 1's y value for icons 1/4.
                    if (Mathf.Abs(difficultyIcons[i].transform.localPosition.x - 2.94f) < 0.001f) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[4];
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 1), Time.deltaTime * 10);
                    } else {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 0), Time.deltaTime * 10);
                    }
                } else {
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[4].x) / tempTransSPD);
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[4].z, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[4].z) / tempTransSPD);

                    // Deselected pairs pick their plain sprite by pair: 0/3 use sprite 0 and 2/5
                    // use sprite 2.
                    if (i == 0 || i == 3) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[0];
                    }
                    if (i == 2 || i == 5) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[2];
                    }

                    difficultyIcons[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                }
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localPosition = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x + difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x) / 2, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z);
                // Same scale formula as the difficulty 0 branch, but without the +0.01.
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localScale = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x) / (difficultyXPos[3].z - difficultyXPos[3].x), 1, 1);
            }
        } else if (difficulty == 2) {
            for (int i = 0; i < 6; i++) {
                if (i == 2 || i == 5) {
                    // Difficulty 2 uses the row 3 ends unshifted, the same as difficulty 0.
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[3].x, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[3].x) / tempTransSPD);
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[3].z, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[3].z) / tempTransSPD);

                    // The literal 5.22 is compared with row 2's stored 5.2200003; the 0.001
                    // tolerance absorbs the difference.
                    if (Mathf.Abs(difficultyIcons[i].transform.localPosition.x - 5.22f) < 0.001f) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[5];
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 1), Time.deltaTime * 10);
                    } else {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().color = Color.Lerp(difficultyIcons[i].GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 0), Time.deltaTime * 10);
                    }
                } else {
                    difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition, new Vector3(difficultyXPos[4].x, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x - difficultyXPos[4].x) / tempTransSPD);
                    difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition = Vector3.MoveTowards(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition, new Vector3(difficultyXPos[4].z, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z), Mathf.Abs(difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyXPos[4].z) / tempTransSPD);

                    if (i == 0 || i == 3) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[0];
                    }
                    if (i == 1 || i == 4) {
                        difficultyIcons[i].GetComponent<SpriteRenderer>().sprite = difficultySprites[1];
                    }

                    difficultyIcons[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                }
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localPosition = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x + difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x) / 2, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.y, difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.z);
                // Open bars reach scale 1 here and collapsed bars about 0.471, the same as in the
                // other branches.
                difficultyIcons[i].transform.FindChild("song_menu_rank").transform.localScale = new Vector3((difficultyIcons[i].transform.FindChild("song_menu_rank_r").transform.localPosition.x - difficultyIcons[i].transform.FindChild("song_menu_rank_l").transform.localPosition.x) / (difficultyXPos[3].z - difficultyXPos[3].x), 1, 1);
            }
        }
    }
}
