/*
 * Draws the score bar and rank badges once the board controller reports songSetReady. progress
 * eases 5% per frame toward Score.score over the song's mMaxScore, filling the image and sliding
 * myPen. Rank animators switch on as progress passes 0.5, 0.7, 0.8, 0.9, 0.97 and 1, and each one
 * turns off the one below.
 */
using UnityEngine;

public class score_Line_Anim : MonoBehaviour {
	public GameObject myPen;
	public board_Controller myBoardController;
	public Animator rankPerfect, rankS, rankA, rankB, rankC, rankD;
	public float maxScore;
	float progress;
	bool rankAnimating;
	float penStartPos;
	// Use this for initialization
	void Start () {
		penStartPos = myPen.transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (!myBoardController.songSetReady) {
			return;
				}
		maxScore = myBoardController.song.mMaxScore;
		// Example: moving from 0 toward 0.8, progress reads 0.04 after one frame and 0.078 after
		// two.
		progress = Mathf.Lerp (progress, Score.score / maxScore, 0.05f);
		if (!rankAnimating) {
			if (progress > 0) {
								GetComponent<UnityEngine.UI.Image> ().fillAmount = progress;
						} else if (progress <= 0) {
								GetComponent<UnityEngine.UI.Image> ().fillAmount = 0;
						}
			// The pen eases toward the raw score ratio, not toward progress: a ratio of 0.5 puts
			// its target 1029 units right of penStartPos.
			myPen.transform.localPosition = Vector3.Lerp (myPen.transform.localPosition, new Vector3 (penStartPos + 2058 * Score.score / maxScore, myPen.transform.localPosition.y, myPen.transform.localPosition.z), 0.05f);
				}
		if (progress >= 0.5 & progress < 0.7) {
			rankD.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			// While a rank animates, rankAnimating freezes the fill and the pen. Once the clip's
			// normalizedTime passes 1, the badge's first child sprite is hidden and the pen shows
			// again.
			if(rankD.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f){
					rankAnimating = false;
					rankD.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					myPen.GetComponent<SpriteRenderer>().enabled = true;}
				}
		// The blocks run in order, so at progress 0.85 C is switched on and then off again by the
		// B block; only the highest band's animator stays active at the end of the frame.
		if (progress >= 0.7) {
			rankD.gameObject.SetActive (false);
			rankC.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			if(rankC.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f){
				rankAnimating = false; rankC.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				myPen.GetComponent<SpriteRenderer>().enabled = true;}
		}
		if(progress >= 0.8){
			rankC.gameObject.SetActive (false);
			rankB.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			if(rankB.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f){
				rankAnimating = false; rankB.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				myPen.GetComponent<SpriteRenderer>().enabled = true;}
		}
		if(progress >= 0.9){
			rankB.gameObject.SetActive (false);
			rankA.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			if(rankA.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f){
				rankAnimating = false; rankA.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				myPen.GetComponent<SpriteRenderer>().enabled = true;}
		}
		if(progress >= 0.97){
			rankA.gameObject.SetActive (false);
			rankS.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			if(rankS.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f){
				rankAnimating = false; rankS.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				myPen.GetComponent<SpriteRenderer>().enabled = true;}
		}
		// This band never clears rankAnimating, so the fill stays pinned at 1 and the pen stays
		// hidden from here on.
		if (progress >= 1) {
			rankS.gameObject.SetActive (false);
			rankPerfect.gameObject.SetActive (true);
			rankAnimating = true;
			myPen.GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<UnityEngine.UI.Image> ().fillAmount = 1;
		}
	}
}
