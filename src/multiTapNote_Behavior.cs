/*
 * Spawns a run of prompt objects from one note position at a fixed interval and judges one tap per
 * prompt, in order. Each Update picks the touch nearest the note and maps it into the board
 * canvas. It then spawns the next prompt, grades a Began touch inside the note's box against the
 * current prompt's expected time, and marks overdue prompts as misses. clickCnt points at the
 * prompt being judged, and the object destroys itself once clickCnt reaches totalNum.
 */
using UnityEngine;
using AndroidAudioBypass;

public class multiTapNote_Behavior : MonoBehaviour {
	float checkBeat = 5000;
	public float milisecondsPerBeat;
	float timeSinceCreated;
	int totalNum, tempNum;
	public bool transFormSuceeded;
	public GameObject myPrompt;
	public GameObject[] grade;
	public GameObject[] gradeAside;
	GameObject[] Prompts = new GameObject[50];
	int tempPromptSerial;
	int clickCnt;
	public GameObject myCanvas;
	RectTransform myCanvasRectTransform;
	TimeOut gameTimeOut;
	int paused;
	Vector2 mousePosOnMyRect;
	Vector2 myPosOnMyRect;
	int touchCount;
	int touchID;
	Vector3 mousePos;
	Vector2 myNoteSize;
	// Use this for initialization
	void Start () {
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();
		myCanvas = GameObject.Find ("boardCanvas");
		myCanvasRectTransform = myCanvas.GetComponent<RectTransform> ();
		myPosOnMyRect = GetComponent<RectTransform> ().localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		paused = gameTimeOut.paused;
		if (paused == 1) {
			return;
		}

		touchCount = Input.touchCount;
		if (Input.touchCount > 0) {
			// The far sentinel lets the first real touch win the distance test; touchID ends on
			// the touch nearest the note.
			mousePos = new Vector3 (10000, 10000, 10000);
			for (int temp = 0; temp < touchCount; temp++) {
				Vector3 tempVect = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (temp).position.x, Input.GetTouch (temp).position.y, 100));
				if (Vector3.Distance (mousePos, transform.position) > Vector3.Distance (tempVect, transform.position)) {
					mousePos = tempVect;
					touchID = temp;
				}
			}
			RectTransformUtility.ScreenPointToLocalPointInRectangle (myCanvasRectTransform, Input.GetTouch (touchID).position, Camera.main, out mousePosOnMyRect);
		}
		// Both clocks add Time.deltaTime, so milisecondsPerBeat is compared in that same unit.
		// checkBeat starts at 5000, so the first prompt appears on the first unpaused frame for
		// any smaller interval.
		checkBeat += Time.deltaTime;
		timeSinceCreated += Time.deltaTime;

		if (checkBeat > milisecondsPerBeat && tempPromptSerial < totalNum){
			checkBeat = 0;
			// Prompts has 50 slots, filled in spawn order. clickCnt indexes the same array, so the
			// oldest unjudged prompt is the one graded and removed.
			Prompts[tempPromptSerial] = (GameObject) Instantiate (myPrompt, transform.position, transform.rotation);
			Prompts[tempPromptSerial].transform.SetParent(myCanvas.transform, false);
			Prompts[tempPromptSerial].transform.localPosition = myPosOnMyRect;
			Prompts[tempPromptSerial].GetComponent<NoteBehavior> ().xSize = myNoteSize.x;
			Prompts[tempPromptSerial].GetComponent<NoteBehavior> ().ySize = myNoteSize.y;
			tempPromptSerial += 1;
		}
		if (clickCnt >= totalNum) {
						Destroy (this.gameObject);
				}


		//if click, delete note
		if (Mathf.Abs(mousePosOnMyRect.x - myPosOnMyRect.x) < 40 * myNoteSize.x && Mathf.Abs(mousePosOnMyRect.y - myPosOnMyRect.y) < 40 * myNoteSize.y && touchCount > 0) {
		if (Input.GetTouch (touchID).phase == TouchPhase.Began) {
						// Tap k is expected at Vars.noteSpeed/1000 + k*milisecondsPerBeat.
						// Example: noteSpeed 1500, interval 0.5 and k 2 give 2.5. A tap at 2.55 is
						// within 0.1 for grade 0, a tap at 2.3 is within 0.25 for grade 1, and a
						// tap further off is ignored.
						if (Mathf.Abs (timeSinceCreated - Vars.noteSpeed/1000 - clickCnt * milisecondsPerBeat) < 0.1f && transFormSuceeded) {
								GameObject.Instantiate (grade [0], transform.position, transform.rotation);
								Instantiate (gradeAside [0], new Vector3 (-8, 1, 0), transform.rotation);
								Score.grade [0] += 1;
								Score.score += 1000;
								Score.tempCombo += 1;
								GameObject.FindGameObjectWithTag ("perfectSE").GetComponent<BypassAudioSource> ().Play ();
								if(Prompts[clickCnt].gameObject){
								Destroy (Prompts[clickCnt].gameObject);
								}
							clickCnt += 1;
						} else if (Mathf.Abs (timeSinceCreated - Vars.noteSpeed/1000 - clickCnt * milisecondsPerBeat) < milisecondsPerBeat * 0.5f ) {
								GameObject.Instantiate (grade [1], transform.position, transform.rotation);
								Instantiate (gradeAside [1], new Vector3 (-8, 1, 0), transform.rotation);
								Score.grade [1] += 1;
								Score.score += 700;
								Score.tempCombo += 1;
								GameObject.FindGameObjectWithTag ("perfectSE").GetComponent<BypassAudioSource> ().Play ();
								if(Prompts[clickCnt].gameObject){
									Destroy (Prompts[clickCnt].gameObject);
								}
							clickCnt += 1;
						}
				}
		}


		// A prompt still unhit half an interval after its expected time scores as grade 3 and
		// breaks the combo; clickCnt then moves to the next prompt.
		if (timeSinceCreated - Vars.noteSpeed/1000 > clickCnt * milisecondsPerBeat + milisecondsPerBeat * 0.5f) {
						Instantiate (gradeAside [3], new Vector3 (-8, 1, 0), transform.rotation);
						Score.grade [3] += 1;
						Score.tempCombo = 0;
			if(Prompts[clickCnt].gameObject){
				Destroy (Prompts[clickCnt].gameObject);
			}
						clickCnt += 1;
				}
	}


/// <summary>
/// Must run before the first Update: while totalNum is still 0, clickCnt &gt;= totalNum holds and
/// the object destroys itself.
/// </summary>
public void setNote(float mbp, int tNum, Vector2 notesize){
		milisecondsPerBeat = mbp;
		totalNum = tNum;
		myNoteSize = notesize;
	}
}
