/*
 * Spawns the prompts of a slide note one at a time on a beat clock. setMoveTargets fills the
 * target and direction tables, setNote sets the beat length, and Start sets target 0 to the note's
 * own local position. On each unpaused frame, Time.deltaTime is added to checkBeat, and the next
 * prompt is instantiated under boardCanvas once checkBeat passes that prompt's beat.
 */
using UnityEngine;

public class SlideNoteBehavior : MonoBehaviour {
    float timeSinceCreated;
    int paused;
    TimeOut gameTimeOut;
    public int maxTargetNum;
    public int tempTargetNum;

    /// <summary>
    /// Fixed capacity, so setMoveTargets indices must stay below 100.
    /// </summary>
    Vector3[] moveTarget = new Vector3[100];
    int[] moveDirection = new int[100];
    public float milisecondsPerBeat;
    float checkBeat;
    GameObject noteLine;
    float noteSpd;
    public GameObject myPrompt, mySubPrompt;
    public GameObject myCanvas;

    // Use this for initialization
    void Start () {
        moveTarget[0] = transform.localPosition;
        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();
        noteLine = transform.FindChild("NoteLine").gameObject;

        myCanvas = GameObject.Find("boardCanvas");
    }
    // Update is called once per frame
    void Update()
    {
        paused = gameTimeOut.paused;

        if (paused == 1)
            return;

        timeSinceCreated += Time.deltaTime;
        if (timeSinceCreated >= 0.00)
        {
            checkBeat += Time.deltaTime;
            if (tempTargetNum < maxTargetNum)
            {
                // At most one prompt spawns per frame. With milisecondsPerBeat 0.5, target 0
                // spawns on the first unpaused frame, target 1 after 0.5 s of checkBeat and target
                // 2 after 1.0 s. Because the value is compared with summed deltaTime, it is in
                // seconds.
                if (checkBeat > milisecondsPerBeat * tempTargetNum)
                {
                    GameObject prompt = (GameObject)Instantiate(myPrompt, transform.position, transform.rotation);
                    prompt.transform.SetParent(myCanvas.transform, false);
                    prompt.transform.localPosition = moveTarget[tempTargetNum];
                    GameObject subPrompt = (GameObject)Instantiate(mySubPrompt, prompt.transform.position, transform.rotation);

                    int direction = moveDirection[tempTargetNum];
                    // The first prompt shows the direction stored for target 1.
                    if (tempTargetNum == 0)
                        direction = moveDirection[tempTargetNum + 1];
					
					// Directions 1 to 4 turn the arrow by +90, 0, -90 and 180 degrees; any other
					// value leaves it unturned.
					switch(direction){
                        case 1:
                            subPrompt.transform.Rotate(new Vector3(0,0,90));
                            break;
                        case 2:
                            subPrompt.transform.Rotate(new Vector3(0,0,0));
                            break;
                        case 3:
                            subPrompt.transform.Rotate(new Vector3(0,0,-90));
                            break;
                        case 4:
                            subPrompt.transform.Rotate(new Vector3(0,0,180));
                            break;
					}
                    subPrompt.transform.SetParent(prompt.transform);
                    // The first prompt gets a stay time of 0, and later ones get a tenth of
                    // milisecondsPerBeat.
                    if (tempTargetNum == 0)
                        prompt.GetComponent<slideNote_SelfCheck>().targetTotalStayTime = 0f;
                    else
                        prompt.GetComponent<slideNote_SelfCheck>().targetTotalStayTime = milisecondsPerBeat * 0.1f;
                    tempTargetNum++;
                }
            }
        }
    }

    public void setNote(float spd, float mpb)
    {
        milisecondsPerBeat = mpb;
    }

    public void setMoveTargets(int num, Vector3 targetPos, int dir)
    {
        moveTarget[num] = targetPos;
        moveDirection[num] = dir;
    }
}
