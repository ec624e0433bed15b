/*
 * Moves two groups of crowd sprites, one per side, in response to the combo or, online, to the
 * race against a rival. Each side's first four children are wrapped in an applause value: children
 * 0 and 1 form the mHP pair, 2 and 3 the mSP pair, plus the side's world x. Offline, the combo
 * sets a phase: phases 1 and 2 slide mHP sprites toward local x -mStartPosX, and phases 3 and 4
 * hand their spot to the mSP sprites, which glide back to 0. Online, the rival's progress fill
 * chooses which pair is placed at -mStartPosX, set directly each frame.
 */
using UnityEngine;

public class applauseManager : MonoBehaviour
{
    public GameObject[] side = new GameObject[2];
    public int phase;
    public float moveSPD;
    /// <summary>
    /// The struct holds object references, so setting positions through these copies moves the real
    /// child objects.
    /// </summary>
    applause applauseleft, applauseright;
    public int a;
    /// <summary>
    /// The combo count at which the next burst effect is spawned; it is reset to 50 whenever the
    /// combo is 20 or less.
    /// </summary>
    int targetCombo;
    public GameObject applauseEffect, applauseEffect2;

    public bool onlineMode;
    public networkCanvasInfo myNCInfo;
    public score_Line_Anim myScoreLine;
    // Use this for initialization
    void Start()
    {
        applauseleft = new applause(side[0].transform.GetChild(0).gameObject,
                                    side[0].transform.GetChild(1).gameObject,
                                    side[0].transform.GetChild(2).gameObject,
                                    side[0].transform.GetChild(3).gameObject,
                                    side[0].transform.position.x);
        applauseright = new applause(side[1].transform.GetChild(0).gameObject,
                                     side[1].transform.GetChild(1).gameObject,
                                     side[1].transform.GetChild(2).gameObject,
                                     side[1].transform.GetChild(3).gameObject,
                                     side[1].transform.position.x);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame and never cleared, so a lobby object seen once keeps online mode on.
        if (GameObject.Find("LobbyManager"))
        {
            onlineMode = true;
        }
        if (onlineMode)
        {
            applauseEffect.SetActive(true);
            //phase setup

            if (myNCInfo.myRivalsProgressLine.GetComponent<UnityEngine.UI.Image>().fillAmount > myScoreLine.GetComponent<UnityEngine.UI.Image>().fillAmount)
            {
                // A rival fill ahead of ours gives phase 2; equal or behind gives phase 1.
                phase = 2;
            }
            else
            {
                phase = 1;
            }
            //special effect setup
            if (Score.tempCombo > 20)
            {
                if (Score.tempCombo > 50)
                {
                    if (Score.tempCombo > targetCombo)
                    {
                        // One burst per 50 combo: with targetCombo 50, combo 51 spawns and raises
                        // it to 100, then 101 spawns next, and so on. A jump past several steps
                        // catches up with one spawn per frame.
                        targetCombo += 50;
                        Instantiate(applauseEffect2, Vector3.zero, transform.rotation);
                    }
                }
            }
            else
            {
                targetCombo = 50;
            }
            //setting the phase.
            if (phase == 1)
            {
                // Phase 1 puts the mHP pair at local x -mStartPosX and the mSP pair at 0; phase 2
                // swaps them. For an unrotated, unscaled side still at its Start position,
                // -mStartPosX cancels the side's world x. For example, a side at x 6 with a child
                // at local -6 puts that child at world x 0.
                applauseleft.mHP[0].transform.localPosition = new Vector3(-applauseleft.mStartPosX, 0, 0);
                applauseright.mHP[0].transform.localPosition = new Vector3(-applauseright.mStartPosX, 0, 0);
                // Child 1 of each pair keeps local z 0.2 in every placement, offset in depth from
                // child 0.
                applauseleft.mHP[1].transform.localPosition = new Vector3(-applauseleft.mStartPosX, 0, 0.2f);
                applauseright.mHP[1].transform.localPosition = new Vector3(-applauseright.mStartPosX, 0, 0.2f);
                applauseleft.mSP[0].transform.localPosition = new Vector3(0, 0, 0);
                applauseright.mSP[0].transform.localPosition = new Vector3(0, 0, 0);
                applauseleft.mSP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
                applauseright.mSP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
            }
            else if (phase == 2)
            {
                applauseleft.mSP[0].transform.localPosition = new Vector3(-applauseleft.mStartPosX, 0, 0);
                applauseright.mSP[0].transform.localPosition = new Vector3(-applauseright.mStartPosX, 0, 0);
                applauseleft.mSP[1].transform.localPosition = new Vector3(-applauseleft.mStartPosX, 0, 0.2f);
                applauseright.mSP[1].transform.localPosition = new Vector3(-applauseright.mStartPosX, 0, 0.2f);
                applauseleft.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                applauseright.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                applauseleft.mHP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
                applauseright.mHP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
            }
        }
        else
        {
            //phase setup
            if (Score.tempCombo > 20)
            {
                // Above 20 sets phase 1, and above 50 overrides it with 2 in the same frame. So a
                // phase 3 or 4 in progress is dropped as soon as the combo climbs again.
                applauseEffect.SetActive(true);
                phase = 1;
                if (Score.tempCombo > 50)
                {
                    phase = 2;
                    if (Score.tempCombo > targetCombo)
                    {
                        targetCombo += 50;
                        Instantiate(applauseEffect2, Vector3.zero, transform.rotation);
                    }
                }
            }
            else
            {
                applauseEffect.SetActive(false);
                targetCombo = 50;
                // The handover runs once per drop: phase 1 becomes 3 and phase 2 becomes 4, so
                // neither check matches on later frames. Each mSP sprite takes its mHP partner's
                // current x, and the mHP sprite snaps back to 0.
                if (phase == 1)
                {
                    phase = 3;
                    applauseleft.mSP[0].transform.localPosition = new Vector3(applauseleft.mHP[0].transform.localPosition.x, 0, 0);
                    applauseright.mSP[0].transform.localPosition = new Vector3(applauseright.mHP[0].transform.localPosition.x, 0, 0);
                    applauseleft.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                    applauseright.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                }
                // Not an else, but phase 1 has already become 3 above, so only a phase still at 2
                // enters here.
                if (phase == 2)
                {
                    phase = 4;
                    applauseleft.mSP[0].transform.localPosition = new Vector3(applauseleft.mHP[0].transform.localPosition.x, 0, 0);
                    applauseright.mSP[0].transform.localPosition = new Vector3(applauseright.mHP[0].transform.localPosition.x, 0, 0);
                    applauseleft.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                    applauseright.mHP[0].transform.localPosition = new Vector3(0, 0, 0);
                    applauseleft.mSP[1].transform.localPosition = new Vector3(applauseleft.mHP[1].transform.localPosition.x, 0, 0.2f);
                    applauseright.mSP[1].transform.localPosition = new Vector3(applauseright.mHP[1].transform.localPosition.x, 0, 0.2f);
                    applauseleft.mHP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
                    applauseright.mHP[1].transform.localPosition = new Vector3(0, 0, 0.2f);
                }
            }
            //move setting.
            if (phase == 1)
            {
                // MoveTowards advances at most moveSPD units per second and stops exactly on the
                // target. For example, moveSPD 4 covers 3 units in 0.75 s.
                applauseleft.mHP[0].transform.localPosition = Vector3.MoveTowards(applauseleft.mHP[0].transform.localPosition,
                    new Vector3(-applauseleft.mStartPosX, 0, 0), moveSPD * Time.deltaTime);
                applauseright.mHP[0].transform.localPosition = Vector3.MoveTowards(applauseright.mHP[0].transform.localPosition,
                    new Vector3(-applauseright.mStartPosX, 0, 0), moveSPD * Time.deltaTime);
            }
            else if (phase == 2)
            {
                // Phase 2 moves both mHP sprites. mHP[1] only moves here, so it stays where it is
                // while phase is 1.
                applauseleft.mHP[0].transform.localPosition = Vector3.MoveTowards(applauseleft.mHP[0].transform.localPosition,
                    new Vector3(-applauseleft.mStartPosX, 0, 0), moveSPD * Time.deltaTime);
                applauseright.mHP[0].transform.localPosition = Vector3.MoveTowards(applauseright.mHP[0].transform.localPosition,
                    new Vector3(-applauseright.mStartPosX, 0, 0), moveSPD * Time.deltaTime);
                applauseleft.mHP[1].transform.localPosition = Vector3.MoveTowards(applauseleft.mHP[1].transform.localPosition,
                    new Vector3(-applauseleft.mStartPosX, 0, 0.2f), moveSPD * Time.deltaTime);
                applauseright.mHP[1].transform.localPosition = Vector3.MoveTowards(applauseright.mHP[1].transform.localPosition,
                    new Vector3(-applauseright.mStartPosX, 0, 0.2f), moveSPD * Time.deltaTime);
            }
            else if (phase == 3)
            {
                // The mSP sprites return at half speed, so moveSPD 4 covers 3 units in 1.5 s.
                // Phase 3 moves only mSP[0].
                applauseleft.mSP[0].transform.localPosition = Vector3.MoveTowards(applauseleft.mSP[0].transform.localPosition,
                    new Vector3(0, 0, 0f), (moveSPD / 2) * Time.deltaTime);
                applauseright.mSP[0].transform.localPosition = Vector3.MoveTowards(applauseright.mSP[0].transform.localPosition,
                    new Vector3(0, 0, 0f), (moveSPD / 2) * Time.deltaTime);
            }
            else if (phase == 4)
            {
                applauseleft.mSP[0].transform.localPosition = Vector3.MoveTowards(applauseleft.mSP[0].transform.localPosition,
                    new Vector3(0, 0, 0f), (moveSPD / 2) * Time.deltaTime);
                applauseright.mSP[0].transform.localPosition = Vector3.MoveTowards(applauseright.mSP[0].transform.localPosition,
                    new Vector3(0, 0, 0f), (moveSPD / 2) * Time.deltaTime);
                applauseleft.mSP[1].transform.localPosition = Vector3.MoveTowards(applauseleft.mSP[1].transform.localPosition,
                    new Vector3(0, 0, 0.2f), (moveSPD / 2) * Time.deltaTime);
                applauseright.mSP[1].transform.localPosition = Vector3.MoveTowards(applauseright.mSP[1].transform.localPosition,
                    new Vector3(0, 0, 0.2f), (moveSPD / 2) * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Built in Start from fixed child indices, so each side needs at least four children in this
    /// order.
    /// </summary>
    struct applause
    {
        public GameObject[] mHP, mSP;
        public float mStartPosX;
        public applause(GameObject hp1, GameObject hp2, GameObject sp1, GameObject sp2, float mspx)
        {
            mHP = new GameObject[2];
            mHP[0] = hp1;
            mHP[1] = hp2;
            mSP = new GameObject[2];
            mSP[0] = sp1;
            mSP[1] = sp2;
            mStartPosX = mspx;
        }
    }
}
