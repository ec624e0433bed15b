/*
 * Plays one section of a story chapter: first a chapter title, then each child of the section
 * transform in order. A child with StoryInfo gives narration over a panning, zooming background,
 * and a child with DialogInfo gives dialog lines with character portraits. Update steps the
 * current event only while IsPlaying is true, and sType picks which player runs.
 * AnimBoolControl.fadeMiddle is consumed here to start the first event and to resume after each
 * fade. After the last child, the mask fades out and LoadScene sends the Loading scene on to scene
 * whereToGo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Story_controller_ver2 : MonoBehaviour {

    /// <summary>
    /// Title lasts until the first fade midpoint; after that, GetEvent sets Story or Dialog for
    /// each event.
    /// </summary>
    public enum scriptType
    {
        Title,
        Story,
        Dialog,
    }
    /// <summary>
    /// Scene index that LoadScene hands to Loading_Manager when the section ends.
    /// </summary>
    public static int whereToGo = 2;
    /// <summary>
    /// Gates Update's per-frame step; it is false while waiting for a fade midpoint or a click.
    /// </summary>
    private bool IsPlaying = true;
    public static int currentChapter;
    public static int currentSection;
    /// <summary>
    /// Index into the current event's storyEvent or dialogEvent list; callers set it to 0 before
    /// moving to another event.
    /// </summary>
    int currentAction;
    scriptType sType;
    AudioClip BGM;
    public GameObject CharaGroup;
    public GameObject storyGroup;
    public GameObject dialogGroup;
    public GameObject Mask;
    bool TextAllShowed;

    public StoryChapters SC;
    public Text chapterNum;
    public Text chapterName;
    public SpriteRenderer background;
    public Transform BGPos;
    public Transform BGPivot;
    /// <summary>
    /// Lets SIactionPlay place BGPos only on the first frame of each story action.
    /// </summary>
    bool BGChange = false;

    public StoryInfo SI;
    public Text storyText;
    int EventCount = 0;
    int storyTextCount = 0;
    /// <summary>
    /// Progress of the current story action from 0 to 1, driving both the zoom and which text
    /// shows.
    /// </summary>
    float lerpTime = 0;

    public DialogInfo DI;
    public Image DialogBG;
    public Image CSpriteLeft;
    public Image CSpriteRight;
    public GameObject CLeft;
    public GameObject CRight;
    public Text CNameLeft;
    public Text CNameRight;
    public Text DialogText;
    int dialogTextCount;
    public Sprite CSprite;
    public GameObject WaitingMark;
    /// <summary>
    /// True once the current line is fully on screen, whether it was typed out or completed by a
    /// click.
    /// </summary>
    bool dialogShowEnd;
    string dialogNowUsed;
    /// <summary>
    /// Set after the last line of the last dialog action is shown; the next click then moves on to
    /// the next event.
    /// </summary>
    bool DIend;
    /// <summary>
    /// The running typing coroutine, kept so that a click or SkipToNextEvent can stop it.
    /// </summary>
    IEnumerator co;

    /// <summary>
    /// Portraits on each side in order of arrival; a portrait's list index sets its offset from the
    /// center, and names match the first entry that holds them.
    /// </summary>
    List<chara> leftChara = new List<chara>();
    List<chara> rightChara = new List<chara>();
    public class chara {
        public GameObject CObj;
        public string CName;

        public chara(GameObject _CObj ,string _CName)
        {
            CObj = _CObj;
            CName = _CName;
        }
    }

    // Use this for initialization
    void Start () {
        GetChapterInfo();
        StartCoroutine(ShowTitle());
	}

    void Update () {
        // A click in dialog mode requests the next line by setting IsPlaying. If the line is still
        // typing, the click completes it and clears IsPlaying again, so the same click does not
        // also advance.
        if (Input.GetMouseButtonDown(0)&&sType==scriptType.Dialog)
        {
            IsPlaying = true;
            WaitingMark.SetActive(false);
            if (!dialogShowEnd)
            {
                dialogShowEnd = true;
                DialogText.text = dialogNowUsed;
                StopCoroutine(co);
                WaitingMark.SetActive(true);
                IsPlaying = false;
            }
        }

        if (IsPlaying)
        {
            switch (sType)
            {
                case scriptType.Title:
                    // At the title fade's midpoint, hides the title, loads the first event and
                    // plays the music that event picks.
                    if (AnimBoolControl.fadeMiddle)
                    {
                        AnimBoolControl.fadeMiddle = false;
                        chapterName.transform.parent.gameObject.SetActive(false);
                        storyGroup.SetActive(true);
                        GetEvent();
                        GetComponent<AudioSource>().PlayOneShot(BGM);
                    }
                    break;
                case scriptType.Story:
                    SIactionPlay();
                    break;
                case scriptType.Dialog:
                    // Once DIend is set, the next click moves straight to the next event with no
                    // fade.
                    if (!DIend)
                        DIactionPlay();
                    else
                    {
                        currentAction = 0;
                        EventCount++;
                        GetEvent();
                    }
                    break;
            }
        }
        // These checks run after the switch, so a fade midpoint during story or dialog resumes the
        // next action on the following frame.
        if(AnimBoolControl.fadeMiddle&& sType == scriptType.Story)
        {
            AnimBoolControl.fadeMiddle = false;
            IsPlaying = true;
        }
        if (AnimBoolControl.fadeMiddle && sType == scriptType.Dialog)
        {
            AnimBoolControl.fadeMiddle = false;
            IsPlaying = true;
        }

    }

    public void GetChapterInfo()
    {
        chapterNum.text = SC.Chapter[currentChapter].chapterNum;
        chapterName.text = SC.Chapter[currentChapter].chapterName;
    }

    public void GetEvent()
    {
        // Events are the section's children in order, and the component on a child picks the mode;
        // a child with neither component changes nothing here.
        if (EventCount < SC.Chapter[currentChapter].sections[currentSection].transform.childCount) {
            if (SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<StoryInfo>())
            {
                SI = SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<StoryInfo>();
                // StoryInfo gives its BGM and background as indexes into the chapter's lists,
                // while DialogInfo gives its background sprite directly.
                BGM = SC.Chapter[currentChapter].backgroundmusics[SI.usingBGM];
                background.sprite = SC.Chapter[currentChapter].backgrounds[SI.usingBG];
                sType = scriptType.Story;
            }
            else if (SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<DialogInfo>())
            {
                DI = SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<DialogInfo>();
                BGM = SC.Chapter[currentChapter].backgroundmusics[DI.usingBGM];
                sType = scriptType.Dialog;
                DialogBG.sprite = DI.usingBG;
                DIend = false;
            }
        }
        else
        {
            // With no children left, the screen fades out and the next scene loads after 1 second;
            // playback stops so the fade starts once.
            IsPlaying = false;
            Mask.GetComponent<Animator>().Play("FadeOut");
            Invoke("LoadScene", 1f);
        }
    }
    /// <summary>
    /// Called every frame while a story action plays. It shows the story layout and pans and zooms
    /// the background by lerpTime. At lerpTime 1 it pauses, starts the fade and moves on to the
    /// next action or event.
    /// </summary>
    public void SIactionPlay()
    {
        ChangeStoryType(true);
        BGPivot.position = SI.storyEvent[currentAction].BGPivot;
        if (!BGChange)
        {
            BGPos.position = SI.storyEvent[currentAction].BGPosition;
            BGChange = true;
        }
        BGPivot.localScale = Vector3.one * Mathf.Lerp(SI.storyEvent[currentAction].camScale_Start, SI.storyEvent[currentAction].camScale_End, lerpTime);
        storyText.text = SI.storyEvent[currentAction].storyTexts[storyTextCount];
        if (lerpTime >= 1)
        {
            IsPlaying = false;
            Mask.GetComponent<Animator>().Play("FadeOutAndIn");
            if (currentAction < SI.storyEvent.Count-1)
                currentAction++;
            else
            {
                currentAction = 0;
                EventCount++;
                GetEvent();
            }
            // Per-action state is reset so the next action, started at the fade midpoint, begins
            // at lerpTime 0 with its first text.
            BGChange = false;
            storyTextCount = 0;
            lerpTime = 0;
        }
        else if (lerpTime < 1)
        {
            // lerpTime reaches 1 after moveTime seconds; for example, a moveTime of 4 adds about
            // 0.25 per second.
            lerpTime += Time.deltaTime / SI.storyEvent[currentAction].moveTime;
            // Splits the action into equal slices, one per text: with 3 texts, lerpTime 0.5 gives
            // floor(0.5 / 0.333) = 1, which is the second text.
            storyTextCount = Mathf.FloorToInt(lerpTime / (1f / SI.storyEvent[currentAction].storyTexts.Length));
            // From lerpTime 1 the index would reach Length or more, so it is clamped to the last
            // text.
            if (storyTextCount >= SI.storyEvent[currentAction].storyTexts.Length)
                storyTextCount = SI.storyEvent[currentAction].storyTexts.Length - 1;
        }
    }
    /// <summary>
    /// Runs once per dialog line: Update calls it while IsPlaying is true, and it clears IsPlaying
    /// at the end, so the next line waits for a click. It plays the line's sound, types the text
    /// and shows the speaker's name plate. It then applies each listed character's entrance, sprite
    /// change, exit or shake, and advances the line indexes.
    /// </summary>
    public void DIactionPlay()
    {
        ChangeStoryType(false);
        if(DI.dialogEvent[currentAction].SE != null)
        GetComponent<AudioSource>().PlayOneShot(DI.dialogEvent[currentAction].SE);
        dialogNowUsed = DI.dialogEvent[currentAction].dialogTexts[dialogTextCount];
        co = ShowDialogText(dialogNowUsed);
        StartCoroutine(co);

        // Characters[0] is treated as the speaker, so the name plate appears on its side; the list
        // must not be empty.
        if (DI.dialogEvent[currentAction].Characters[0].cPosition == DialogInfo.CPosition.Left)
        {
            CNameRight.transform.parent.gameObject.SetActive(false);
            CNameLeft.transform.parent.gameObject.SetActive(true);
            CNameLeft.text = DI.dialogEvent[currentAction].Characters[0].cName;
            RectTransform leftNamePlate = CNameLeft.transform.parent.gameObject.GetComponent<RectTransform>();
            // The plate grows by 56 units per character after the first: a 3-character name puts
            // the right edge at -1572 + 112 = -1460, and the right plate mirrors this at 1460.
            float leftPlateEnd = -1572 + (CNameLeft.text.Length - 1) *56;
            leftNamePlate.offsetMax = new Vector2(leftPlateEnd, leftNamePlate.offsetMax.y);
        }
        else
        {
            CNameLeft.transform.parent.gameObject.SetActive(false);
            CNameRight.transform.parent.gameObject.SetActive(true);
            CNameRight.text = DI.dialogEvent[currentAction].Characters[0].cName;
            RectTransform rightNamePlate = CNameRight.transform.parent.gameObject.GetComponent<RectTransform>();
            float rightPlateStart = 1572 - (CNameRight.text.Length - 1) * 56;
            rightNamePlate.offsetMin = new Vector2(rightPlateStart, rightNamePlate.offsetMin.y);
        }

        foreach (DialogInfo.CharacterInfo _cInfo in DI.dialogEvent[currentAction].Characters)
        {
            switch (_cInfo.fadeType)
            {
                // A new portrait goes 150 units further out for each portrait already on that
                // side: with two on the left, it lands at x = -760.
                case DialogInfo.FadeType.In:
                    if (_cInfo.cPosition == DialogInfo.CPosition.Left)
                    {
                        GameObject go = Instantiate(CLeft, CharaGroup.transform.position, CharaGroup.transform.rotation) as GameObject;
                        go.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                        // SetParent keeps the world transform, so the local position and scale are
                        // set after parenting.
                        go.transform.SetParent(CharaGroup.transform);
                        go.GetComponent<RectTransform>().localPosition = new Vector3(-460, 0, 0) + Vector3.left * (leftChara.Count * 150);
                        go.GetComponent<RectTransform>().localScale = Vector3.one;
                        leftChara.Add(new chara(go, _cInfo.cName));
                    }
                    else
                    {
                        GameObject go = Instantiate(CRight, CharaGroup.transform.position, CharaGroup.transform.rotation) as GameObject;
                        go.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                        go.transform.SetParent(CharaGroup.transform);
                        go.GetComponent<RectTransform>().localPosition = new Vector3(460, 0, 0) + Vector3.right * (rightChara.Count * 150);
                        go.GetComponent<RectTransform>().localScale = Vector3.one;
                        rightChara.Add(new chara(go, _cInfo.cName));
                    }
                    break;
                // Stay only swaps the sprite of the first portrait with that name on each side.
                case DialogInfo.FadeType.Stay:
                    for(int i = 0; i < leftChara.Count; i++)
                    {
                        if (_cInfo.cName == leftChara[i].CName)
                        {
                             leftChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                            break;
                        }
                    }

                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (_cInfo.cName == rightChara[i].CName)
                        {
                             rightChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                            break;
                        }
                    }

                    break;
                // Exit plays the exit animation and destroys the object after 1 second. It also
                // removes the portrait from the list at once, so SortChara slides only the ones
                // that remain; the loop breaks because the list has just changed.
                case DialogInfo.FadeType.Out:
                    for (int i = 0; i < leftChara.Count; i++)
                    {
                        if (_cInfo.cName == leftChara[i].CName)
                        {
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().Play("CLeftAnim_R");
                            Destroy(leftChara[i].CObj.gameObject, 1f);
                            leftChara.RemoveAt(i);
                            StartCoroutine(SortChara(leftChara, 1));
                            break;
                        }
                    }
                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (_cInfo.cName == rightChara[i].CName)
                        {
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = _cInfo.cSprite;
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().Play("CRightAnim_R");
                            Destroy(rightChara[i].CObj.gameObject, 1f);
                            rightChara.RemoveAt(i);
                            StartCoroutine(SortChara(rightChara, 2));
                            break;
                        }
                    }
                    break;
                case DialogInfo.FadeType.Both:

                    break;
                default:
                    break;
            }
            // Shake cross-fades the first portrait with that name on each side into the Shake
            // state over 1 second.
            switch (_cInfo.CharaAct)
            {
                case DialogInfo.Act.Shake:
                    for (int i = 0; i < leftChara.Count; i++)
                    {
                        if (_cInfo.cName == leftChara[i].CName)
                        {
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().CrossFade("Shake", 1f);
                            break;
                        }
                    }

                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (_cInfo.cName == rightChara[i].CName)
                        {
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().CrossFade("Shake", 1f);
                            break;
                        }
                    }
                    break;
            }
        }
        // dialogShowEnd is cleared so that the next click first completes the typing started
        // above.
        IsPlaying = false;
        dialogShowEnd = false;
        // Indexes advance after the line is shown: with 3 lines, dialogTextCount goes 0, 1, 2,
        // then back to 0 with the next action, or DIend is set after the last action.
        if (dialogTextCount < DI.dialogEvent[currentAction].dialogTexts.Length-1){
            dialogTextCount++;
        }
        else{
            dialogTextCount = 0;
            if (currentAction < DI.dialogEvent.Count - 1)
                currentAction++;
            else
                DIend = true;
        }
    }

    /// <summary>
    /// true shows the story text element, the first grandchild of storyGroup; false shows the
    /// dialog box, its background and the portrait images instead.
    /// </summary>
    public void ChangeStoryType(bool b)
    {
        storyGroup.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(b);
        CSpriteLeft.gameObject.SetActive(!b);
        CSpriteRight.gameObject.SetActive(!b);
        dialogGroup.SetActive(!b);
        DialogBG.gameObject.SetActive(!b);
    }

    /// <summary>
    /// Reveals one more character every 0.075 s, and i runs up to Length so the last step shows the
    /// whole string: 20 characters take 21 steps, about 1.6 s. A click that stops it sets the same
    /// end state in Update.
    /// </summary>
    public IEnumerator ShowDialogText(string dt){
        for(int i = 0; i <= dt.Length; i++){
            DialogText.text = dt.Substring(0, i);
            yield return new WaitForSeconds(0.075f);
        }
        WaitingMark.SetActive(true);
        dialogShowEnd = true;
    }

    /// <summary>
    /// Holds the title for 3 seconds, then starts the fade whose midpoint Update uses to begin the
    /// first event.
    /// </summary>
    public IEnumerator ShowTitle()
    {
        yield return new WaitForSeconds(3f);
        Mask.GetComponent<Animator>().Play("FadeOutAndIn");
    }

    /// <summary>
    /// Slides the remaining portraits on one side toward the center, left for place 1 and right for
    /// place 2. Each step moves them 2.5 units until the front one passes the inner slot at 460
    /// units; an empty list ends at once.
    /// </summary>
    public IEnumerator SortChara(List<chara> cList, int place)
    {
        if (cList.Count == 0)
            yield break;
        float pos = 460;
        Debug.Log(cList[0].CObj.GetComponent<RectTransform>().localPosition.x);
        if (place == 1)
        {

            // For example, a front portrait at -610 takes 61 steps and stops at -457.5;
            // WaitForSeconds waits at least one frame, so the pace follows the frame rate.
            while (cList[0].CObj.GetComponent<RectTransform>().localPosition.x <= -pos)
            {
                foreach (chara c in cList)
                {
                    c.CObj.GetComponent<RectTransform>().localPosition = new Vector3(c.CObj.GetComponent<RectTransform>().localPosition.x + 2.5f, c.CObj.GetComponent<RectTransform>().localPosition.y, 0);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        else if(place == 2)
        {
            while (cList[0].CObj.GetComponent<RectTransform>().localPosition.x >= pos)
            {
                foreach (chara c in cList)
                {
                    c.CObj.GetComponent<RectTransform>().localPosition = new Vector3(c.CObj.GetComponent<RectTransform>().localPosition.x - 2.5f, c.CObj.GetComponent<RectTransform>().localPosition.y, 0);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed calls; it loads the Loading
    /// scene and sets whereToGo as its target.
    /// </summary>
    public void LoadScene()
    {
        Application.LoadLevel("Loading");
        Loading_Manager.theSceneToLoad = whereToGo;
    }

    /// <summary>
    /// Ends the current story or dialog event early and does nothing on the title. It resets the
    /// per-event counters and stops typing, then fades and calls GetEvent by name after 0.78 s, or
    /// fades out and loads the Loading scene after 1 s.
    /// </summary>
    public void SkipToNextEvent()
    {
        if (sType != scriptType.Title)
        {
            IsPlaying = false;
            currentAction = 0;
            dialogTextCount = 0;
            storyTextCount = 0;
            lerpTime = 0;
            BGChange = false;
            if (co != null)
                StopCoroutine(co);
            EventCount++;
            if (EventCount < SC.Chapter[currentChapter].sections[currentSection].transform.childCount)
            {
                Mask.GetComponent<Animator>().Play("FadeOutAndIn");
                Invoke("GetEvent", 0.78f);
            }
            else
            {
                Mask.GetComponent<Animator>().Play("FadeOut");
                Invoke("LoadScene", 1f);
            }
        }
    }
}
