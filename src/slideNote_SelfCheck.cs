/*
 * Judges a slide note by how long the nearest touch stays within 0.7 world units of it around the
 * hit time, which is noteSpeed seconds after Start. checkButton01 moves timeCnt as a signal:
 * adding or setting 10 pushes the note past the timeCnt < 10 checks into a miss, and setting it
 * just beyond noteSpeed + 0.1 forces the verdict on that frame. The verdict runs once, and the
 * note then destroys itself at noteSpeed + 0.32.
 */
using UnityEngine;
using AndroidAudioBypass;

public class slideNote_SelfCheck : MonoBehaviour {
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
	bool missed, passed;
	public bool pressed;
	public TimeOut gameTimeOut;
	public int paused;
	Transform noteLine, noteMiddle;
	float totalStayTime;
	public float targetTotalStayTime;
	bool clicking;
	int touchCount;
	int touchID;
	public float noteSpeed;
	// Use this for initialization
	void Start () {
		noteLine = gameObject.transform.GetChild(0);
		noteMiddle = gameObject.transform.GetChild(1);
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();
		noteSpeed = Vars.noteSpeed/1000;
	}
	
	// Update is called once per frame
	void Update () {
		paused = gameTimeOut.paused;
		if (paused == 0) {
						timeCnt += Time.deltaTime;
				} else {
			return;
				}
		touchCount = Input.touchCount;
		if (Input.touchCount > 0) {
						mousePos = new Vector3 (10000, 10000, 10000);
						for (int temp = 0; temp < touchCount; temp++) {
								Vector3 tempVect = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (temp).position.x, Input.GetTouch (temp).position.y, 100));
								if (Vector3.Distance (mousePos, transform.position) > Vector3.Distance (tempVect, transform.position)) {
										mousePos = tempVect;
										touchID = temp;
								}
						}
						mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, 100));
		}
		if (touchCount > 0) {
			// clicking is set when a touch begins within 1 unit and is never cleared. With a
			// nonzero targetTotalStayTime, it sends every later stay check to the clicking branch.
			if(Input.GetTouch(touchID).phase == TouchPhase.Began){
				if(Vector3.Distance(mousePos, transform.position) < 1){
					clicking = true;
				}
			}
		}
		checkButton01 ();

	}
	
	void checkButton01() {
		if (touchCount > 0 && !missed && !passed){
			if(Input.GetTouch(touchID).phase == TouchPhase.Moved || Input.GetTouch(touchID).phase == TouchPhase.Stationary){
				if(Vector3.Distance(mousePos, transform.position) < 0.7f){
					// With targetTotalStayTime 0, one frame decides. A touch more than 0.32 s from
					// the hit adds 10 for a miss. Between 0.08 and 0.32 s, timeCnt jumps to
					// noteSpeed + 0.2, so the verdict uses whatever totalStayTime holds. Within
					// 0.08 s, totalStayTime is set to 10, so the later verdict is grade 0.
					if(targetTotalStayTime == 0){
						if(timeCnt < noteSpeed - 0.32f || timeCnt > noteSpeed + 0.32f){
							timeCnt += 10;
							totalStayTime = 0;
						} else if(timeCnt < noteSpeed - 0.08f || timeCnt > noteSpeed + 0.08f){
							timeCnt = noteSpeed + 0.2f;
						} else {
							totalStayTime = 10;
						}
					} else {
						// A touch that began on the note clears totalStayTime, so either jump
						// leads to a grade 3 verdict.
						if(clicking){
							if(timeCnt < noteSpeed - 0.32f){
								timeCnt = 10;
								totalStayTime = 0;
							} else{
								timeCnt = noteSpeed + 0.11f;
								totalStayTime = 0;
							}
						}else{
							// Stay time accrues from noteSpeed - 0.32 - 10*targetTotalStayTime;
							// for example, noteSpeed 1.5 with a target of 0.05 starts counting at
							// 0.68 s. A touch earlier than noteSpeed/8 instead jumps straight to
							// the verdict with no stay time.
							if(timeCnt > noteSpeed - 0.32f - targetTotalStayTime*10){
								totalStayTime += Time.deltaTime;
							} else if(timeCnt < noteSpeed / 8){
								totalStayTime = 0;
								timeCnt = noteSpeed +0.11f;
							} else if (timeCnt < 0.01f){
								totalStayTime = 0;
								timeCnt = 10;
							}

							
						}
					}
				}
			}
		}
		
		
		if (timeCnt > noteSpeed + 0.1f && !pressed) {
			noteLine.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
			noteMiddle.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
			// Grade 0 needs more stay than targetTotalStayTime. Grade 1 comes only once timeCnt is
			// past noteSpeed + 0.32 with some stay time. A timeCnt of 10 or more always falls to
			// grade 3.
			if (totalStayTime > targetTotalStayTime && timeCnt < 10) {
				Instantiate (grade [0], transform.position, transform.rotation);
				Instantiate (gradeAside [0], new Vector3 (-8, 1, 0), transform.rotation);
					Score.grade [0] += 1;
					Score.score += 1000;
					Score.tempCombo += 1;
				GameObject.FindGameObjectWithTag("perfectSE").GetComponent<BypassAudioSource>().Play ();
			} else if (timeCnt > noteSpeed + 0.32f && totalStayTime > 0 && timeCnt < 10) {
				Instantiate (grade [1], transform.position, transform.rotation);
				Instantiate (gradeAside [1], new Vector3 (-8, 1, 0), transform.rotation);
				Score.grade [1] += 1;
				Score.score += 700;
				Score.tempCombo += 1;
				GameObject.FindGameObjectWithTag("perfectSE").GetComponent<BypassAudioSource>().Play ();
			} else if(!missed) {
				Instantiate (gradeAside [3], new Vector3 (-8, 1, 0), transform.rotation);
				Score.grade [3] += 1;
				Score.score = Score.score;
				Score.tempCombo = 0;
			}
			pressed = true;
			if (Score.tempCombo > Score.combo) {
						Score.combo = Score.tempCombo;
				}

		} 
		
		// Destroy waits for the end of the frame. By then the verdict above has set pressed, so
		// the miss block below does not also fire on this path.
		if (timeCnt > noteSpeed + 0.32f && !passed) {
			passed = true;
			noteLine.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
			noteMiddle.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
			Destroy(this.gameObject);
		}

		if (timeCnt > noteSpeed + 0.35f && !missed && !pressed) {
			missed = true;
			Instantiate (gradeAside [3], new Vector3 (-8, 1, 0), transform.rotation);
			Score.grade [3] += 1;
			Score.score = Score.score;
			Score.tempCombo = 0;
			Destroy(this.gameObject);
		}
		
	}
}
