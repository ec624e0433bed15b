/*
 * Judges one note on touch timing and, for buttonType 2, scores holding it afterwards. timeCnt
 * counts unpaused seconds, and the hit time is Vars.noteSpeed/1000, read once in Start.
 * checkButton01 grades the first touch that lands in the note box and sets pressed; after that,
 * checkButton02 adds hold score while the touch stays on the note. A note that is never touched is
 * hidden at the hit time plus 0.32 and scored as a miss at plus 0.35.
 */
using UnityEngine;
using AndroidAudioBypass;

public class note_SelfCheck : MonoBehaviour {
	Vector3 mousePos;
	public float timeCnt;
	public int buttonType;
	public GameObject buttonPressed;
	public GameObject[] grade;
	public GameObject[] gradeAside;
	public GameObject mainCam;
	public AudioClip perfectSound;
	public AudioClip goodSound;
	public bool transformSuceeded;
	Score score;
	float scoreGotFromHold;
	bool missed, passed;
	public bool pressed;
	public TimeOut gameTimeOut;
	public int paused;
	Transform noteLine, noteMiddle;
	int touchCount;
	int touchID;
	float noteSPD;
	// Use this for initialization
	void Start () {
		noteLine = gameObject.transform.GetChild(0);
		noteMiddle = gameObject.transform.GetChild(1);
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();
		noteSPD = Vars.noteSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		paused = gameTimeOut.paused;
		// Stops the clock and the input checks while paused.
		if (paused == 0) {
			timeCnt += Time.deltaTime;
					} else {
			return;
					}
		checkButton01 ();
		if (buttonType == 2) {
						checkButton02 ();
				}

		}
	void checkButton01(){
		if (Input.touchCount > 0 && !missed && !passed) {
						touchCount = Input.touchCount;
						mousePos = new Vector3 (10000, 10000, 10000);
						// Starting from a far sentinel lets the touch nearest the note win;
						// touchID records its index for placing the grade sprite and for the hold
						// check.
						for (int temp = 0; temp < touchCount; temp++) {
								Vector3 tempVect = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (temp).position.x, Input.GetTouch (temp).position.y, 100));
								if (Vector3.Distance (mousePos, transform.position) > Vector3.Distance (tempVect, transform.position)) {
										mousePos = tempVect;
										touchID = temp;
								}
						}
						// Any touch phase counts, not just Began, so a finger already resting
						// there grades the note on the first frame it falls inside 0.75 of the
						// note size.
						if (Mathf.Abs(mousePos.x - this.transform.position.x) < this.GetComponent<NoteBehavior> ().xSize * 0.75) {
								if (Mathf.Abs (mousePos.y - this.transform.position.y) < this.GetComponent<NoteBehavior> ().ySize * 0.75 && !pressed) {
										noteLine.gameObject.GetComponent<UnityEngine.UI.Image> ().enabled = false;
										noteMiddle.gameObject.GetComponent<UnityEngine.UI.Image> ().enabled = false;

										// Windows around the hit time are 0.08 s for grade 0 (only
										// with transformSuceeded), 0.18 s for grade 1 and 0.28 s
										// for grade 2; anything else is grade 3 with the combo
										// reset. Example: noteSpeed 1200 puts the hit at 1.2 s, so
										// a touch at 1.25 is grade 0, at 1.35 grade 1 and at 1.45
										// grade 2. Without transformSuceeded, a touch in the grade
										// 0 window falls to grade 1.
										if (timeCnt > noteSPD / 1000 - 0.08f && timeCnt < noteSPD / 1000 + 0.08f && transformSuceeded) {
												GameObject tempG = (GameObject)Instantiate (grade [0], Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, this.transform.position.z -0.1f)), transform.rotation);
												tempG.transform.localScale = new Vector3 (1, 1, 1);
												Instantiate (gradeAside [0], new Vector3 (-8, 1, 0), transform.rotation);
												Score.grade [0] += 1;
												Score.score += 1000;
												Score.tempCombo += 1;
												GameObject.FindGameObjectWithTag ("perfectSE").GetComponent<BypassAudioSource> ().Play ();
										} else if (timeCnt > noteSPD / 1000 - 0.18f && timeCnt < noteSPD / 1000 + 0.18f) {
												GameObject tempG = (GameObject)Instantiate (grade [1], Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, this.transform.position.z -0.1f)), transform.rotation);
												tempG.transform.localScale = new Vector3 (1, 1, 1);
												Instantiate (gradeAside [1], new Vector3 (-8, 1, 0), transform.rotation);
												Score.grade [1] += 1;
												Score.score += 700;
												Score.tempCombo += 1;
												GameObject.FindGameObjectWithTag ("perfectSE").GetComponent<BypassAudioSource> ().Play ();
										} else if (timeCnt > noteSPD / 1000 - 0.28f && timeCnt < noteSPD / 1000 + 0.28f) {
												GameObject tempG = (GameObject)Instantiate (grade [2], Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, this.transform.position.z -0.1f)), transform.rotation);
												tempG.transform.localScale = new Vector3 (1, 1, 1);
												Instantiate (gradeAside [2], new Vector3 (-8, 1, 0), transform.rotation);
												Score.grade [2] += 1;
												Score.score += 400;
												Score.tempCombo += 1;
												GameObject.FindGameObjectWithTag ("goodSE").GetComponent<BypassAudioSource> ().Play ();
										} else if(!missed) {
												Instantiate (gradeAside [3], new Vector3 (-8, 1, 0), transform.rotation);
												Score.grade [3] += 1;
												Score.score = Score.score;
												Score.tempCombo = 0;
										}
										pressed = true;
										// Score.combo keeps the highest tempCombo reached.
										if (Score.tempCombo > Score.combo) {
												Score.combo = Score.tempCombo;
										}
									
								}
						} 
				}
				
				if (timeCnt > noteSPD / 1000 + 0.35f && !missed && !pressed) {
						missed = true;
						Instantiate (gradeAside [3], new Vector3 (-8, 1, 0), transform.rotation);
						Score.grade [3] += 1;
						Score.score = Score.score;
						Score.tempCombo = 0;
				}
				
				// This triggers at plus 0.32, before the 0.35 miss above. From then on
				// checkButton01 ignores touches, so an untouched note can only end as that miss.
				if (timeCnt > noteSPD / 1000 + 0.32f && !passed) {
						passed = true;
						noteLine.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
						noteMiddle.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
				}

		}

		void checkButton02(){
				float holdMaxTime = this.GetComponent<NoteBehavior> ().holdMaxTime;
				if (pressed) {
						// touchID indexes this frame's touches: once an earlier finger lifts, the hold's finger is a lower one.
						if ((touchID = Mathf.Min (touchID, Input.touchCount - 1)) >= 0) {
								if (Input.GetTouch (touchID).phase == TouchPhase.Moved || Input.GetTouch (touchID).phase == TouchPhase.Stationary) {
										mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, 100));
										if (Mathf.Abs(mousePos.x - this.transform.position.x) < this.GetComponent<NoteBehavior> ().xSize) {
												if (Mathf.Abs(mousePos.y - this.transform.position.y) < this.GetComponent<NoteBehavior> ().ySize){
														this.GetComponent<NoteBehavior> ().LongNoteCheck ();
														// Hold score accrues from 0.35 s before the hit time
														// at 300/holdMaxTime per second and stops once
														// scoreGotFromHold reaches 300. The cap is checked
														// before adding, so the last frame can go slightly
														// past it. Example: holdMaxTime 2 gives 150 per
														// second and about 2 s to reach the cap.
														if (timeCnt > noteSPD / 1000 - 0.35f) {
																if (scoreGotFromHold < 300) {
																		Score.score += (Time.deltaTime * 300) / holdMaxTime;
																		scoreGotFromHold += (Time.deltaTime * 300) / holdMaxTime;
																}
														}
												}
										}
								}
						} else {
								// With no touches left, touchID becomes -1 and the hold prompt's
								// fill is cleared.
								this.GetComponent<NoteBehavior> ().holdPrompt.fillAmount = 0;
						}
				}
		}
}
