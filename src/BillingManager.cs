/*
 * Runs the results panel shown after a song. A stage counter in `array` first counts up the four
 * grade totals, the combo and the score. It then saves the high score and picks the rank, clear
 * seal and achievement, and may award one equipment item. Finally it fades everything out and
 * hands control back. Update moves through the stages, and showScore, checkEquipmentInfo,
 * itemBoxMovement and returnToSongList each act only in their own range of `array`. Song data is
 * read from and written to playerData.songs[playerData.tempSerial], the play's results come from
 * the static Score fields, and unlock and equipment flags are written into Vars and
 * CollectionsPageManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class BillingManager : MonoBehaviour
{
    public GameObject fadeOutGameObjectLeader;
    public GameObject fadeOutCanvasLeader;
    /// <summary>
    /// Serves both as units per second for the downward slide and as alpha lost per second, so an
    /// element at alpha 1 becomes transparent about 1/6 s after it starts fading.
    /// </summary>
    private float fadeOutSPD = 6f;
    /// <summary>
    /// One random delay for each fading element: entries 0–11 for the sprite children of
    /// fadeOutGameObjectLeader and 12–18 for the seven text children of fadeOutCanvasLeader.
    /// </summary>
    private float[] fadeOutStartTime;
    public GameObject[] others;

    public Sprite[] billingBacks;

    public Sprite[] diffs;
    public SpriteRenderer diff;
    public Sprite[] diffSerials;
    public SpriteRenderer diffSerial;
    public SpriteRenderer diffSerialTenth;

    public Sprite[] ranks;
    public SpriteRenderer rank;
    public GameObject[] rankParticles;

    public GameObject[] texts;
    /// <summary>
    /// Panel stage. 0–3 count the grade totals, 4 the combo and 5 the score; 6 shows the final
    /// results and waits for a click; 7 flies the item box away; 8 fades out and closes. Releasing
    /// the mouse during 0–5 jumps to 6.
    /// </summary>
    public int array;
    /// <summary>
    /// Displayed counters for the seven text slots; slots 0–5 climb toward their Score values
    /// during stages 0–5, and slot 6 keeps its initial zero until stage 6 writes the percentage.
    /// </summary>
    private int[] tempScore = new int[7];
    Text[] grades = new Text[7];

    /// <summary>
    /// Time since the last counting step; showScore resets it once it reaches 0.04 s.
    /// </summary>
    private float timeCnt = 0f;

    private float fadeoutTimer;

    public SpriteRenderer clearSeal;

    public SpriteRenderer newRecord;

    public SpriteRenderer achievementPic;
    public Sprite[] achievementPics;

    public SpriteRenderer songName;
    public Sprite[] songNames;
    public SpriteRenderer songPic;
    public Sprite[] songPics;

    /// <summary>
    /// Set to 1 when an item is awarded. It decides whether the click at stage 6 leads to stage 7
    /// or straight to stage 8, and itemBoxMovement clears it.
    /// </summary>
    public int getItem;
    public GameObject itemBox;
    public Image tempItem;
    public Text tempMessage;
    string[] itemMessages = new string[6];
    public Sprite[] items;
    /// <summary>
    /// Horizontal progress of the fly-away, from 0 to 590, which also sets the box's y offset and
    /// scale.
    /// </summary>
    public float itemBoxPosX;

    public AudioClip[] SEs;

    /// <summary>
    /// Set on the first checkRank call.
    /// </summary>
    bool checkedRank;

    private float myVolume, mySEVolume;

    // Use this for initialization
    void Start()
    {
        myVolume = Vars.soundLevel;
        GetComponent<AudioSource>().volume = myVolume;
        mySEVolume = Vars.soundEffect;

        // Binds the seven Text components from texts in order and shows the starting zero
        // counters.
        for (int i = 0; i < 7; i++)
        {
            grades[i] = texts[i].GetComponent<Text>();
            grades[i].text = tempScore[i].ToString();
        }

        // 19 delays, one for each of the 12 sprite children and 7 canvas children that
        // returnToSongList moves.
        fadeOutStartTime = new float[19];
        for (int i = 0; i < 19; i++)
        {
            fadeOutStartTime[i] = Random.Range(0, 0.25f);
        }

        Debug.Log("mDiff is " + playerData.songs[playerData.tempSerial].mDiff);

        // mDiff is treated as 1-based, so mDiff 1 shows diffs[0].
        diff.sprite = diffs[playerData.songs[playerData.tempSerial].mDiff - 1];
        // Level 10 is drawn with the extra tenth renderer plus digit sprite 0 (10 - 10); other
        // levels index diffSerials directly, so level 7 uses diffSerials[7].
        if (playerData.songs[playerData.tempSerial].mLevel == 10)
        {
            diffSerialTenth.enabled = true;
            diffSerial.sprite = diffSerials[playerData.songs[playerData.tempSerial].mLevel - 10];
        }
        else
        {
            diffSerial.sprite = diffSerials[playerData.songs[playerData.tempSerial].mLevel];
        }
        // Four serials share one song, so tempSerial 4–7 all show songNames[1] and songPics[1].
        songName.sprite = songNames[playerData.tempSerial / 4];
        songPic.sprite = songPics[playerData.tempSerial / 4];

        // Rank, seal, achievement and new-record art stay hidden until stage 6 reveals them.
        rank.GetComponent<SpriteRenderer>().enabled = false;
        clearSeal.enabled = false;
        achievementPic.enabled = false;
        newRecord.enabled = false;

        // Difficulty 4 gets the second background sprite; every other difficulty uses the first.
        if(playerData.songs[playerData.tempSerial].mDiff == 4)
        {
            others[1].GetComponent<SpriteRenderer>().sprite = billingBacks[1];
        }
        else
        {
            others[1].GetComponent<SpriteRenderer>().sprite = billingBacks[0];
        }

        // The messages must be filled before checkEquipmentInfo can award an item and read them.
        itemBoxSettings();

        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Stage 8 runs the fade-out on every frame until returnToSongList deactivates this object
        // after 1.8 s.
        if (array == 8)
        {
            returnToSongList();
        }
        timeCnt += Time.deltaTime;
        showScore();

        // A release during counting skips to stage 6, whose step writes every final value at once.
        if (Input.GetMouseButtonUp(0))
        {
            if (array < 6)
            {
                array = 6;
            }
        }

        // From stage 6 on, items are checked and a click moves the panel to stage 7 or 8.
        if(array >= 6)
        {
            checkEquipmentInfo();
        }

        itemBoxMovement();
    }

    void returnToSongList()
    {
        // Seconds since the fade-out began; each element waits for its own random delay from
        // fadeOutStartTime.
        fadeoutTimer += Time.deltaTime;
        // Sprite children slide down only after their delay, but their alpha falls from the first
        // frame. The colour is rebuilt with white RGB, so any tint is replaced.
        for (int i = 0; i < 12; i++)
        {
            if (fadeoutTimer > fadeOutStartTime[i])
            {
                fadeOutGameObjectLeader.transform.GetChild(i).transform.position = new Vector3(fadeOutGameObjectLeader.transform.GetChild(i).transform.position.x, fadeOutGameObjectLeader.transform.GetChild(i).transform.position.y - Time.deltaTime * fadeOutSPD, fadeOutGameObjectLeader.transform.GetChild(i).transform.position.z);
            }
            fadeOutGameObjectLeader.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, fadeOutGameObjectLeader.transform.GetChild(i).GetComponent<SpriteRenderer>().color.a - Time.deltaTime * fadeOutSPD);
        }
        // Canvas texts use delays 12–18 and begin both sliding and fading only once their delay
        // has passed.
        for (int i = 0; i < 7; i++)
        {
            if (fadeoutTimer > fadeOutStartTime[12 + i])
            {
                fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position = new Vector3(fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.x, fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.y - Time.deltaTime * fadeOutSPD, fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.z);
                fadeOutCanvasLeader.transform.GetChild(i).GetComponent<Text>().color = new Color(1, 1, 1, fadeOutCanvasLeader.transform.GetChild(i).GetComponent<Text>().color.a - Time.deltaTime * fadeOutSPD);
            }
        }

        // others[0] moves toward local z -6 at twice fadeOutSPD, 12 units per second, keeping its
        // x and y.
        others[0].transform.localPosition = Vector3.MoveTowards(others[0].transform.localPosition, new Vector3(others[0].transform.localPosition.x, others[0].transform.localPosition.y, -6f), Time.deltaTime * fadeOutSPD * 2);
        others[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, others[2].GetComponent<SpriteRenderer>().color.a - Time.deltaTime * fadeOutSPD);

        rank.color = new Color(1, 1, 1, rank.color.a - Time.deltaTime * fadeOutSPD);

        // Rank particles switched on by checkRank are turned off at once.
        for(int i = 0; i < 3; i++)
        {
            rankParticles[i].SetActive(false);
        }

        // The background sprite chosen in Start fades only after 1.2 s, later than the rest.
        if (fadeoutTimer > 1.2f)
        {
            others[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, others[1].GetComponent<SpriteRenderer>().color.a - Time.deltaTime * fadeOutSPD);
        }

        // At 1.8 s the static results are cleared and the Book_Usage2 flags are reset, and only
        // then does the panel deactivate itself.
        if (fadeoutTimer > 1.8)
        {
            dataRefresh();
            Book_Usage2.billing = false;
            Book_Usage2.floating = 0;
            Book_Usage2.animating = false;

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Index k here matches items[k] and Vars.equipmentAchieved[k] in checkEquipmentInfo.
    /// </summary>
    void itemBoxSettings()
    {
        itemMessages[0] = "獲得 海螺帽子！！";
        itemMessages[1] = "獲得 水母披肩！！";
        itemMessages[2] = "獲得 鮮奶油帽！！";
        itemMessages[3] = "獲得 草莓聖代杯！！";
        itemMessages[4] = "獲得 導覽帽！！";
        itemMessages[5] = "獲得 導覽服！！";
    }

    /// <summary>
    /// Clears the static play results so the next song starts from zero. Loop indices 0–3 reset the
    /// grade counts, 4 the combo and 5 the score, 6 matches no branch, and tempCombo is reset after
    /// the loop.
    /// </summary>
    void dataRefresh()
    {
        for (int i = 0; i < 7; i++)
        {
            if(i < 4)
            {
                Score.grade[i] = 0;
            }
            else if(i == 4)
            {
                Score.combo = 0;
            }
            else if(i == 5)
            {
                Score.score = 0;
            }
        }
        Score.tempCombo = 0;
    }

    void checkEquipmentInfo()
    {
        // Runs on every frame of stage 6; the Vars.equipmentAchieved flag set on award stops the
        // same item from being granted twice.
        if(array == 6)
        {
            // Serials 4–7 give item 0 above 0.7 and 9–11 give item 1 above 0.7. Serials 17–19 give
            // item 2 and 21–23 item 3 above 0.8, and 29–31 give item 4 and 34–35 item 5 above 0.9.
            // Any other serial awards nothing. By tempSerial / 4, serials 9–11 belong to song 2
            // and 34–35 to song 8.
            switch (playerData.tempSerial)
            {
                case 4: case 5: case 6: case 7:
                    // showScore rewrites mMaxScore from this play's grades on a stage-6 step,
                    // which can come a frame after this check first runs; the check repeats on
                    // later frames with the new value.
                    if(playerData.songs[playerData.tempSerial].mHighScore/playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && !Vars.equipmentAchieved[0])
                    {
                        Vars.equipmentAchieved[0] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if(itemBox.GetComponent<RectTransform>().localPosition.y < 719)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[0];
                        tempMessage.text = itemMessages[0];
                    }
                    break;

                case 9: case 10: case 11:
                    if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && !Vars.equipmentAchieved[1])
                    {
                        Vars.equipmentAchieved[1] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[1];
                        tempMessage.text = itemMessages[1];
                    }
                    break;

                case 17: case 18: case 19:
                    if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.8 && !Vars.equipmentAchieved[2])
                    {
                        Vars.equipmentAchieved[2] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[2];
                        tempMessage.text = itemMessages[2];
                    }
                    break;
                case 21: case 22: case 23:
                    if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.8 && !Vars.equipmentAchieved[3])
                    {
                        Vars.equipmentAchieved[3] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if (itemBox.GetComponent<RectTransform>().localPosition.y < 719)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[3];
                        tempMessage.text = itemMessages[3];
                    }
                    break;
                case 29: case 30: case 31:
                    if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.9 && !Vars.equipmentAchieved[4])
                    {
                        Vars.equipmentAchieved[4] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[4];
                        tempMessage.text = itemMessages[4];
                    }
                    break;
                case 34: case 35:
                    if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.9 && !Vars.equipmentAchieved[5])
                    {
                        Vars.equipmentAchieved[5] = true;
                        getItem = 1;
                        itemBox.SetActive(true);
                        if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f)
                        {
                            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                        }
                        tempItem.sprite = items[5];
                        tempMessage.text = itemMessages[5];
                    }
                    break;
            }
        }

        // A click at stage 6 goes to stage 7 when an item was awarded, so the box flies off first;
        // otherwise it goes to stage 8 to fade out directly.
        if(Input.GetMouseButtonDown(0))
        {
            if(getItem > 0)
            {
                array = 7;
            }
            else
            {
                array = 8;
            }
        }
    }

    /// <summary>
    /// In stage 7 the box moves right at 450 units per second along y = 0.0011490951·x² while
    /// shrinking. At x = 590 it reaches about (590, 400) with scale 0, roughly 1.3 s after starting
    /// from 0, and then getItem is cleared and stage 8 begins.
    /// </summary>
    void itemBoxMovement()
    {
        if(array == 7)
        {
            itemBoxPosX += Time.deltaTime * 450;

            // Clamping at 590 keeps the scale (590 - x) / 590 from going negative.
            if(itemBoxPosX > 590)
            {
                itemBoxPosX = 590;
                getItem = 0;
                if (getItem <= 0)
                {
                    array = 8;
                }
            }

            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(itemBoxPosX,0.0011490951f* itemBoxPosX*itemBoxPosX);
            itemBox.GetComponent<RectTransform>().localScale = new Vector2((590 - itemBoxPosX) / 590, (590-itemBoxPosX) / 590);

            if(Input.GetMouseButtonDown(0))
            {
                if(itemBox.GetComponent<RectTransform>().localPosition.y < -300)
                {
                    array = 8;
                    itemBox.GetComponent<RectTransform>().localPosition = new Vector2(590, 400);
                    itemBox.GetComponent<RectTransform>().localScale = new Vector2((590 - itemBoxPosX) / 590, (590 - itemBoxPosX) / 590);
                }
            }
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
        array += 1;
        yield return 0;
    }

    /// <summary>
    /// Performs one counting step each time 0.04 s have passed. Below stage 4, stage k raises grade
    /// counter k by 3; stage 4 raises the combo by 4, and stage 5 raises the score. Once a counter
    /// reaches or passes its Score value, the exact value is written and the stage moves on.
    /// </summary>
    void showScore()
    {
        if (timeCnt < 0.04)
        {
            return;
        }
        timeCnt = 0;
        // A tick sound plays on every step of the counting stages.
        if(array < 6)
        {
            GetComponent<AudioSource>().PlayOneShot(SEs[0],mySEVolume);
        }

        // Example: a target of 10 shows 3, 6, 9 and 12, then the exact 10, and stage 1 begins; a
        // target of 0 advances on the first step.
        if (array < 4)
        {
            if (tempScore[array] < Score.grade[array])
            {
                tempScore[array] += 3;
                grades[array].text = tempScore[array].ToString();
            }
            else
            {
                grades[array].text = Score.grade[array].ToString();
                array += 1;
            }
        }

        else if (array == 4)
        {
            if (tempScore[array] < Score.combo)
            {
                tempScore[array] += 4;
                grades[array].text = tempScore[array].ToString();
            }
            else
            {
                grades[array].text = Score.combo.ToString();
                array += 1;
            }
        }

        else if (array == 5)
        {
            if (tempScore[array] < Score.score)
            {
                // One tenth of the final score per tick, at least 1, so the score fills in about ten
                // ticks.
                tempScore[array] += (int)Mathf.Max(1f, Score.score / 10);
                grades[array].text = tempScore[array].ToString();
            }
            else
            {
                grades[array].text = ((int)Score.score).ToString();
                array += 1;
            }
        }
        else if(array == 6)
        {
            // Stage 6 repeats every 0.04 s and rewrites all final values, which also covers a
            // click that skipped the counting.
            grades[0].text = Score.grade[0].ToString();
            grades[1].text = Score.grade[1].ToString();
            grades[2].text = Score.grade[2].ToString();
            grades[3].text = Score.grade[3].ToString();
            grades[4].text = Score.combo.ToString();
            grades[5].text = ((int)Score.score).ToString();
            // After the high score is raised, this test is false on later steps, but newRecord
            // stays shown.
            if(Score.score > playerData.songs[playerData.tempSerial].mHighScore)
            {
                newRecord.enabled = true;
                playerData.songs[playerData.tempSerial].mHighScore = Score.score;
            }

            // 1000 for each entry counted in the four grades: counts 100, 20, 5 and 0 give 125000.
            // checkRank and the item checks divide the high score by this.
            playerData.songs[playerData.tempSerial].mMaxScore = 1000 * (Score.grade[0] + Score.grade[1] + Score.grade[2] + Score.grade[3]);
            checkRank();

            // The percentage uses this play's score, not the high score, so 110000 of 125000 shows
            // 88.00%.
            grades[6].text = (Score.score / playerData.songs[playerData.tempSerial].mMaxScore * 100).ToString("f2") + "%";
        }
    }

    /// <summary>
    /// Rank art uses the saved high score over mMaxScore, so a weaker replay still shows the best
    /// rank. A ratio of at least 0.97 shows ranks[4], 0.9 ranks[0], 0.8 ranks[1], 0.7 ranks[2] and
    /// 0.5 ranks[3]; below 0.5 no rank shows. The top three tiers also start one particle effect.
    /// </summary>
    void checkRank()
    {
        if(playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.97)
        {
            rank.GetComponent<SpriteRenderer>().sprite = ranks[4];
            rank.GetComponent<SpriteRenderer>().enabled = true;
            rankParticles[0].SetActive(true);
        }
        else if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.9)
        {
            rank.GetComponent<SpriteRenderer>().sprite = ranks[0];
            rank.GetComponent<SpriteRenderer>().enabled = true;
            rankParticles[1].SetActive(true);
        }
        else if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.8)
        {
            rank.GetComponent<SpriteRenderer>().enabled = true;
            rank.GetComponent<SpriteRenderer>().sprite = ranks[1];
            rankParticles[2].SetActive(true);
        }
        else if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.7)
        {
            rank.GetComponent<SpriteRenderer>().enabled = true;
            rank.GetComponent<SpriteRenderer>().sprite = ranks[2];
        }
        else if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.5)
        {
            rank.GetComponent<SpriteRenderer>().enabled = true;
            rank.GetComponent<SpriteRenderer>().sprite = ranks[3];
        }
        else
        {
            rank.GetComponent<SpriteRenderer>().enabled = false;
        }

        // A ratio of at least 0.7 shows the seal and unlocks the next song while the song index is
        // below 11. Song indices 0, 3 and 6 also unlock the song three ahead; serial 13 is song 3,
        // so it unlocks songs 4 and 6.
        if(playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.7)
        {
            clearSeal.enabled = true;
            if(playerData.tempSerial / 4 < 11)
            {
                Vars.songUnlocked[(playerData.tempSerial/4)+1] = true;
                CollectionsPageManager.songAccessed[(playerData.tempSerial / 4) + 1] = true;
            }
            if(playerData.tempSerial/4 % 3 == 0 && playerData.tempSerial/4 < 9)
            {
                Vars.songUnlocked[(playerData.tempSerial / 4) + 3] = true;
                CollectionsPageManager.songAccessed[(playerData.tempSerial / 4) + 3] = true;
            }
        }
        else
        {
            clearSeal.enabled = false;
        }

        achievementPic.enabled = true;
        // No entries in grades 1–3 sets mAchievement to 2. No entries in grade 3 alone raises it
        // to at least 1 without lowering a 2. Otherwise the picture is hidden and the stored value
        // is kept.
        if((int)(Score.grade[3] + Score.grade[2] + Score.grade[1]) == 0)
        {
            achievementPic.sprite = achievementPics[1];
            playerData.songs[playerData.tempSerial].mAchievement = 2;
        }
        else if ((int)Score.grade[3] == 0)
        {
            achievementPic.sprite = achievementPics[0];
            if (playerData.songs[playerData.tempSerial].mAchievement < 1)
                playerData.songs[playerData.tempSerial].mAchievement = 1;
        }
        else
        {
            achievementPic.enabled = false;
        }

        // checkRank runs on every stage-6 step, so this flag limits the result sound to one play:
        // SEs[1] for a ratio of at least 0.97 and SEs[2] otherwise.
        if(!checkedRank)
        {
            checkedRank = true;
            if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.97)
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[1], mySEVolume);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[2], mySEVolume);
            }
        }
    }
}
