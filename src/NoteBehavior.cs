/*
 * Animates one note while the TimeOut component reports paused == 0. noteTime counts up, and over
 * noteMaxTime seconds (Vars.noteSpeed read as milliseconds) the child line is resized from the
 * note's own rect toward its middle child's size and turned toward -90 degrees. A multi-tap hint
 * slides down as the note's time runs out, and LongNoteCheck drains the hold prompt when other
 * code calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteBehavior : MonoBehaviour
{
    bool noteTest;
    public float noteMaxTime;
    public float noteTime;
    public float holdMaxTime;
    public float holdTime;
    public Image holdPrompt;
    Transform noteLine;
    Transform noteMiddle;
    RectTransform noteLineRect, noteMiddleRect, myRect;
    public TimeOut gameTimeOut;

    public int paused;

    public float xSize, ySize;

    public bool isMultiTap;
    public RectTransform multiHint;
    void Start()
    {
        noteMaxTime = Vars.noteSpeed / 1000f;
        // Child order matters: child 1 is the shrinking line, and child 0 is the middle it closes
        // in on.
        noteLine = gameObject.transform.GetChild(1);
        noteMiddle = gameObject.transform.GetChild(0);

        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();

        myRect = GetComponent<RectTransform>();
        noteLineRect = noteLine.gameObject.GetComponent<RectTransform>();
        noteMiddleRect = noteMiddle.gameObject.GetComponent<RectTransform>();

        // Zero is treated as unset, so a size factor defaults to 1.
        if (xSize == 0) xSize = 1;
        if (ySize == 0) ySize = 1;

        if (isMultiTap == true)
        {
            multiHint.sizeDelta = new Vector2(80 * xSize, 80 * ySize);
        }

    }

    void Update()
    {
        paused = gameTimeOut.paused;
        if (paused == 0)
        {
            noteTime += Time.deltaTime;
            // When the factors differ, the smaller one scales both start dimensions, and only
            // equal factors are applied each to its own axis. Mathf.Lerp clamps t, so the line
            // holds its end size once noteTime passes noteMaxTime.
            if (xSize > ySize)
            {
                noteLine.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(
                                                                                Mathf.Lerp(myRect.rect.width * ySize, noteMiddleRect.rect.height + 5, noteTime / noteMaxTime),
                                                                               Mathf.Lerp(myRect.rect.height * ySize, noteMiddleRect.rect.width + 5, noteTime / noteMaxTime));
                noteLine.gameObject.GetComponent<RectTransform>().transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(noteLineRect.rotation.z, -90, noteTime / noteMaxTime));
            }
            else if (ySize > xSize)
            {
                noteLine.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(
                                                                                Mathf.Lerp(myRect.rect.width * xSize, noteMiddleRect.rect.height + 5, noteTime / noteMaxTime),
                                                                               Mathf.Lerp(myRect.rect.height * xSize, noteMiddleRect.rect.width + 5, noteTime / noteMaxTime));
                noteLine.gameObject.GetComponent<RectTransform>().transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(noteLineRect.rotation.z, -90, noteTime / noteMaxTime));
            }
            else
            {
                noteLine.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(
                                                                                Mathf.Lerp(myRect.rect.width * xSize, noteMiddleRect.rect.height + 5, noteTime / noteMaxTime),
                                                                               Mathf.Lerp(myRect.rect.height * ySize, noteMiddleRect.rect.width + 5, noteTime / noteMaxTime));
                noteLine.gameObject.GetComponent<RectTransform>().transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(noteLineRect.rotation.z, -90, noteTime / noteMaxTime));
            }

            if (isMultiTap == true)
            {
                // Y falls from 40 to 0 as noteTime runs up to noteMaxTime. For example,
                // noteMaxTime 0.8 and noteTime 0.4 give 20. It is not clamped, so it keeps falling
                // below 0 afterward.
                multiHint.localPosition = new Vector2(multiHint.localPosition.x, 40 * ((noteMaxTime - noteTime) / noteMaxTime));
            }
        }
    }

    /// <summary>
    /// Each call subtracts one frame's deltaTime. The sound starts only on a call made while
    /// holdTime still equals holdMaxTime exactly, and the fill drains from 1: with holdMaxTime 2,
    /// it reaches 0.5 after one second of calls.
    /// </summary>
    public void LongNoteCheck()
    {
        if (holdTime == holdMaxTime){ GameObject.FindGameObjectWithTag("longNote").GetComponent<AndroidAudioBypass.BypassAudioSource>().Play(); }
        holdTime -= Time.deltaTime;
        holdPrompt.fillAmount = holdTime / holdMaxTime;
    }
}
