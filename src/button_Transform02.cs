/*
 * Lets the player drag from one 80-unit grid cell to stretch a separate avatar rect over a block
 * of xTransformLimit by yTransformLimit cells in one of four directions, while the other instances
 * on the same canvas shrink, fade or reset to show which cells the stretch covers. Update reads
 * the mouse in canvas space and starts or ends a press; LateUpdate then runs setMyTransform while
 * allowToEnlarge is above -1 and transformPerform once it is -1. Instances coordinate through
 * static fields: the clicked cell, the direction and limits, the shared progress and whether any
 * press is active. Because every Update runs before any LateUpdate, each instance sees the current
 * frame's press state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class button_Transform02 : MonoBehaviour {

	/// <summary>
	/// True only on the instance whose cell took the click, until the button is released or
	/// transformPerform clears it.
	/// </summary>
	private bool isPressedForTransform;
	/// <summary>
	/// Mouse point in the parent canvas's local space, refreshed each Update, so it compares
	/// directly with localPosition values.
	/// </summary>
	private Vector2 mousePosOnMyRect;
	private RectTransform myRectTransform;
	/// <summary>
	/// Rect that is stretched over the covered cells; it is shown in place of this button's Image
	/// during a press.
	/// </summary>
	private RectTransform AvatarRectTransform;
	public RectTransform myCanvasRectTransform;
	/// <summary>
	/// Cell center captured in Start; every reset returns the button here at 80x80.
	/// </summary>
	public Vector3 myStartPos;
	public GameObject buttonAvatar;

	/// <summary>
	/// Shared by all instances: the localPosition of the clicked cell, which anchors the stretch
	/// and the range checks.
	/// </summary>
	private static Vector3 mousePosWhenClicked;
	public static Vector3 mousePosEnd;

	/// <summary>
	/// Mouse distance from the avatar center on each side, in 40-unit steps from 0 to 5; a distance
	/// past 240 keeps the previous value.
	/// </summary>
	private int leftRange;
	private int rightRange;
	private int upperRange;
	private int bottomRange;

	/// <summary>
	/// Above 0 lets a click start a stretch, and that click sets 2. A click that misses drops 1 to
	/// 0 but leaves 2. A value of -1 hands LateUpdate to transformPerform, and nothing in this
	/// class raises it again.
	/// </summary>
	public int allowToEnlarge;
	public static int xTransformLimit;
	public static int yTransformLimit;

	/// <summary>
	/// Shared fill ratio, (avatar width + height) / 80 / (xLimit + yLimit). It reaches 1 when the
	/// avatar covers the whole note, and 0.85 is the commit threshold.
	/// </summary>
	public static float enlargeProgress;
	/// <summary>
	/// True while any instance is pressed; the other instances read it to know a stretch is under
	/// way.
	/// </summary>
	private static bool clickedTheRightButton;

	public static int transformDir; //1為右下，2為左下，3為右上，4為左上


	// Use this for initialization
	void Start () {
		isPressedForTransform = false;
		AvatarRectTransform = buttonAvatar.GetComponent<RectTransform>();
		myRectTransform = GetComponent<RectTransform> ();
		// Replaces the inspector value with the parent, so mouse points and localPosition share
		// one space.
		myCanvasRectTransform = transform.parent.GetComponent<RectTransform> ();
		myStartPos = myRectTransform.localPosition;

		allowToEnlarge = 0;
	}

	// Update is called once per frame
	void Update () {

		RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvasRectTransform, Input.mousePosition, Camera.main, out mousePosOnMyRect);

		if (Input.GetMouseButtonDown (0) && allowToEnlarge > 0) {
			// Hit test: the mouse lies within ±40 of this button's center, i.e. inside its 80x80
			// cell.
			if (mousePosOnMyRect.x > myRectTransform.localPosition.x - 40f && mousePosOnMyRect.x < myRectTransform.localPosition.x + 40f) {
				if (mousePosOnMyRect.y > myRectTransform.localPosition.y - 40f && mousePosOnMyRect.y < myRectTransform.localPosition.y + 40f) {

					mousePosWhenClicked = myRectTransform.localPosition;

					// Only direction 1 recomputes the end from this cell. Other directions keep
					// what setMouseEndPos stored.
					if(transformDir == 1){
						mousePosEnd = new Vector3(mousePosWhenClicked.x + 40*(xTransformLimit-1), mousePosWhenClicked.y - 40*(yTransformLimit-1), 0f);
					}

					isPressedForTransform = true;
					clickedTheRightButton = true;
					// Swaps the button's own image for the avatar, placed on this cell.
					GetComponent<Image> ().enabled = false;
					buttonAvatar.SetActive (true);
					AvatarRectTransform.localPosition = myRectTransform.localPosition;
					allowToEnlarge = 2;
				} else if (allowToEnlarge == 1) {
					allowToEnlarge = 0;
				}
			} else if (allowToEnlarge == 1) {
				allowToEnlarge = 0;
			}
		}
		// A release below 0.85 snaps the avatar back to one cell at the start. At or above it, the
		// avatar is left for transformPerform to finish.
		if (Input.GetMouseButtonUp (0) && isPressedForTransform) {
			isPressedForTransform = false;
			clickedTheRightButton = false;

			if (enlargeProgress < 0.85f) {
				AvatarRectTransform.localPosition = myStartPos;
				AvatarRectTransform.sizeDelta = new Vector2 (80f, 80f);
			}
		}
	}

	void LateUpdate () {
		if(allowToEnlarge > -1){
			setMyTransform ();
		} else{
			transformPerform();
		}
	}

	public void resetEnlargeProgress(){
		enlargeProgress = 0f;
	}

	/// <summary>
	/// Stores the direction and limits for all instances and puts the end at the center of the
	/// block whose corner cell is pos. For example, dir 1 with limits 3x2 gives (pos.x+80,
	/// pos.y-40). A dir outside 1–4 leaves mousePosEnd unchanged.
	/// </summary>
	public void setMouseEndPos(Vector3 pos, int dir, int xLimit, int yLimit){
		transformDir = dir;
		xTransformLimit = xLimit;
		yTransformLimit = yLimit;
		if (transformDir == 1) { //右下
			mousePosEnd = new Vector3 (pos.x + 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0f);
		}
		if (transformDir == 2) { //左下
			mousePosEnd = new Vector3 (pos.x - 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0f);
		}
		if (transformDir == 3) { //右上
			mousePosEnd = new Vector3 (pos.x + 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0f);
		}
		if (transformDir == 4) { //左上
			mousePosEnd = new Vector3 (pos.x - 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0f);
		}
	}

	public Vector3 getMouseEndPos(){
		return mousePosEnd;
	}

	public Vector2 getNoteSize(){
		return new Vector2 (xTransformLimit, yTransformLimit);
	}

	void setMyTransform(){

		// No press anywhere: each frame restores the full, opaque cell.
		if (!clickedTheRightButton) {

			myRectTransform.localPosition = myStartPos;
			myRectTransform.sizeDelta = new Vector2 (80f, 80f);
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);

		} else {
			// Only the pressed instance drives the avatar; the other instances fall to the branch
			// below.
			if (isPressedForTransform) {

				// Past the cell's right edge, the avatar spans from the start cell's left edge to
				// the mouse. For example, start.x 0 and mouse.x 120 give center 40 and width 160.
				if (mousePosOnMyRect.x > myRectTransform.localPosition.x + 40f) {
					// The empty branches leave that axis unchanged when the mouse moves against
					// the allowed direction.
					if (transformDir == 2 || transformDir == 4) {
						
					} else{
						AvatarRectTransform.localPosition = new Vector3 ((myStartPos.x - 40f + mousePosOnMyRect.x) / 2, AvatarRectTransform.localPosition.y, 0f);
						AvatarRectTransform.sizeDelta = new Vector2 ((mousePosOnMyRect.x - AvatarRectTransform.localPosition.x) * 2f, AvatarRectTransform.rect.height);
					}
				} else if (mousePosOnMyRect.x < myRectTransform.localPosition.x - 40f) {
					if (transformDir == 1 || transformDir == 3) {

					} else{
						AvatarRectTransform.localPosition = new Vector3((myStartPos.x + 40f + mousePosOnMyRect.x) / 2, AvatarRectTransform.localPosition.y, 0f);
						AvatarRectTransform.sizeDelta = new Vector2((AvatarRectTransform.localPosition.x - mousePosOnMyRect.x) * 2f, AvatarRectTransform.rect.height);
					}
				} else {
					// Inside the cell's column, the width returns to one cell at the start x.
					AvatarRectTransform.localPosition = new Vector3(myStartPos.x, AvatarRectTransform.localPosition.y, 0f);
					AvatarRectTransform.sizeDelta = new Vector2(80, AvatarRectTransform.rect.height);
				}

				// Same scheme vertically: up is allowed for directions 3 and 4, down for 1 and 2.
				if (mousePosOnMyRect.y > myRectTransform.localPosition.y + 40f) {
					if (transformDir == 1 || transformDir == 2){
						
					} else{
						AvatarRectTransform.localPosition = new Vector3(AvatarRectTransform.localPosition.x, (myStartPos.y - 40f + mousePosOnMyRect.y) / 2, 0f);
						AvatarRectTransform.sizeDelta = new Vector2(AvatarRectTransform.rect.width, (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y) * 2f);
					}
				} else if (mousePosOnMyRect.y < myRectTransform.localPosition.y - 40f) {
					if (transformDir == 3 || transformDir == 4){

					} else{
						AvatarRectTransform.localPosition = new Vector3(AvatarRectTransform.localPosition.x, (myStartPos.y + 40f + mousePosOnMyRect.y) / 2, 0f);
						AvatarRectTransform.sizeDelta = new Vector2(AvatarRectTransform.rect.width, (AvatarRectTransform.localPosition.y - mousePosOnMyRect.y) * 2f);
					}
				} else {
					AvatarRectTransform.localPosition = new Vector3(AvatarRectTransform.localPosition.x, myStartPos.y, 0f);
					AvatarRectTransform.sizeDelta = new Vector2(AvatarRectTransform.rect.width, 80);
				}

				// Caps the size at the note's cell count. The center clamps below then keep the
				// capped block next to the start cell.
				if (AvatarRectTransform.sizeDelta.x / 80 > xTransformLimit) {
					AvatarRectTransform.sizeDelta = new Vector2 (xTransformLimit * 80, AvatarRectTransform.sizeDelta.y);
				}

				if (AvatarRectTransform.sizeDelta.y / 80 > yTransformLimit) {
					AvatarRectTransform.sizeDelta = new Vector2 (AvatarRectTransform.sizeDelta.x, yTransformLimit*80);
				}

				// Keeps the center within half a cell per extra cell of the start. This matches
				// the capped size.
				if (AvatarRectTransform.localPosition.y > myStartPos.y + 40 * (yTransformLimit-1)) {
					AvatarRectTransform.localPosition = new Vector3(AvatarRectTransform.localPosition.x, myStartPos.y + 40 * (yTransformLimit-1), 0f);
				}
				if (AvatarRectTransform.localPosition.y < myStartPos.y - 40 * (yTransformLimit-1)) {
					AvatarRectTransform.localPosition = new Vector3(AvatarRectTransform.localPosition.x, myStartPos.y - 40 * (yTransformLimit-1), 0f);
				}
				if (AvatarRectTransform.localPosition.x > myStartPos.x + 40 * (xTransformLimit-1)) {
					AvatarRectTransform.localPosition = new Vector3(myStartPos.x + 40 * (xTransformLimit-1), AvatarRectTransform.localPosition.y, 0f);
				}
				if (AvatarRectTransform.localPosition.x < myStartPos.x - 40 * (xTransformLimit-1)) {
					AvatarRectTransform.localPosition = new Vector3(myStartPos.x - 40 * (xTransformLimit-1), AvatarRectTransform.localPosition.y, 0f);
				}

				// For example, limits 3x2 with a 160x80 avatar give 240/80/5 = 0.6.
				enlargeProgress = (AvatarRectTransform.sizeDelta.x + AvatarRectTransform.sizeDelta.y) / 80 / (xTransformLimit + yTransformLimit);
			
			} else if (Input.GetMouseButton (0) && enlargeProgress > 2f/(xTransformLimit+yTransformLimit) + 0.1f) {

				// Runs on the other instances once the avatar is more than 0.1 past the
				// single-cell ratio 2/(x+y). The four buckets below measure the mouse offset from
				// the avatar center.
				if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -40) {
					leftRange = 0;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -80) {
					leftRange = 1;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -120) {
					leftRange = 2;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -160) {
					leftRange = 3;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -200) {
					leftRange = 4;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x > -240) {
					leftRange = 5;
				}

				if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 40) {
					rightRange = 0;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 80) {
					rightRange = 1;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 120) {
					rightRange = 2;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 160) {
					rightRange = 3;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 200) {
					rightRange = 4;
				} else if (mousePosOnMyRect.x - AvatarRectTransform.localPosition.x < 240) {
					rightRange = 5;
				}

				if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 40) {
					upperRange = 0;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 80) {
					upperRange = 1;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 120) {
					upperRange = 2;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 160) {
					upperRange = 3;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 200) {
					upperRange = 4;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y < 240) {
					upperRange = 5;
				}

				if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -40) {
					bottomRange = 0;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -80) {
					bottomRange = 1;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -120) {
					bottomRange = 2;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -160) {
					bottomRange = 3;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -200) {
					bottomRange = 4;
				} else if (mousePosOnMyRect.y - AvatarRectTransform.localPosition.y > -240) {
					bottomRange = 5;
				}

				if (this.transform.name == "Button (8)") {
					Debug.Log (mousePosWhenClicked);

				}

				// Cells at least 80*limit-1 from the clicked cell on either axis can never be
				// covered, so they leave setMyTransform.
				if(Mathf.Abs(myStartPos.y - mousePosWhenClicked.y) >= 80*yTransformLimit-1 || Mathf.Abs(myStartPos.x - mousePosWhenClicked.x) >= 80*xTransformLimit-1){
					allowToEnlarge = -1;
				} else{
					// Cells on the wrong side of the clicked cell for the direction are excluded
					// too. For dir 1 that means above it or left of it; the 1-unit slack absorbs
					// float error.
					if(transformDir == 1){
						if(myStartPos.y - mousePosWhenClicked.y > 1f || myStartPos.x - mousePosWhenClicked.x < -1f){
							allowToEnlarge = -1;
						}
					} else if(transformDir == 2){
						if(myStartPos.y - mousePosWhenClicked.y > 1f || myStartPos.x - mousePosWhenClicked.x > 1f){
							allowToEnlarge = -1;
						}
					} else if(transformDir == 3){
						if(myStartPos.y - mousePosWhenClicked.y < -1f || myStartPos.x - mousePosWhenClicked.x < -1f){
							allowToEnlarge = -1;
						}
					} else if(transformDir == 4){
						if(myStartPos.y - mousePosWhenClicked.y < -1f || myStartPos.x - mousePosWhenClicked.x > 1f){
							allowToEnlarge = -1;
						}
					} 
				}

				// The mouse is over this cell, but the cell is diagonal to the clicked one: show
				// it half transparent at full size.
				if (Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) < 40f && Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) < 40f &&
					Mathf.Abs(myRectTransform.localPosition.y - mousePosWhenClicked.y) > 40f && Mathf.Abs(myRectTransform.localPosition.x - mousePosWhenClicked.x) > 40f) {
					myRectTransform.localPosition = myStartPos;
					myRectTransform.sizeDelta = new Vector2 (80f, 80f);
					GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else if (myStartPos.y >= mousePosWhenClicked.y - 80 * bottomRange - 1 && myStartPos.y <= mousePosWhenClicked.y + 80*upperRange + 1 && 
					myStartPos.x >= mousePosWhenClicked.x - 80*leftRange -1 && myStartPos.x <= mousePosWhenClicked.x + 80*rightRange + 1) {

					// Reached when the cell lies inside the box spanned from the clicked cell by
					// 80 times each range. If the mouse is in this cell's column and at least 40
					// off the avatar center, the cell is trimmed horizontally.
					if(Mathf.Abs(myStartPos.x - mousePosOnMyRect.x) <= 40f && leftRange != rightRange) {
						if(AvatarRectTransform.localPosition.x >= myStartPos.x && mousePosOnMyRect.x < myStartPos.x + 40f){
							// The cell keeps the span from its left edge to the mouse. For
							// example, start.x 160 and mouse.x 140 give center 130 and width 20.
							myRectTransform.localPosition = new Vector3 ((myStartPos.x - 40f + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0f);
							myRectTransform.sizeDelta = new Vector2 ((mousePosOnMyRect.x - myRectTransform.localPosition.x) * 2f, myRectTransform.rect.height);
						} else if(AvatarRectTransform.localPosition.x < myStartPos.x && mousePosOnMyRect.x > myStartPos.x - 40f){
							myRectTransform.localPosition = new Vector3 ((myStartPos.x + 40f + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0f);
							myRectTransform.sizeDelta = new Vector2 ((myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2f, myRectTransform.rect.height);
						} else {
							myRectTransform.localPosition = myStartPos;
							myRectTransform.sizeDelta = new Vector2(80f, myRectTransform.sizeDelta.y);
						}
						// Alpha follows the remaining width w = 2·|center − mouse|. From 32 to 80
						// it maps to 0.86–1; from 20 to 32 it maps to 0–0.86; below that the cell
						// is invisible. For example, w 26 gives 0.43.
						if(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 32f){
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, (Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2f - 32f) / (80-32) * 0.14f + 0.86f);
						} else if(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 < 32f && Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 20f){
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, (Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2f - 20f) / (32-20) * 0.86f);
						} else {
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, 0f);
						}

					}else if(Mathf.Abs(myStartPos.y - mousePosOnMyRect.y) <= 40f && upperRange != bottomRange) {
						// Vertical counterpart, trimming the height when the mouse is in this
						// cell's row.
						if(AvatarRectTransform.localPosition.y >= myStartPos.y && mousePosOnMyRect.y < myStartPos.y + 40f){
							myRectTransform.localPosition = new Vector3 (myRectTransform.localPosition.x, (myStartPos.y - 40f + mousePosOnMyRect.y) / 2, 0f);
							myRectTransform.sizeDelta = new Vector2 (myRectTransform.rect.width, (mousePosOnMyRect.y - myRectTransform.localPosition.y) * 2f);
						} else if(AvatarRectTransform.localPosition.y < myStartPos.y && mousePosOnMyRect.y > myStartPos.y - 40f){
							myRectTransform.localPosition = new Vector3 (myRectTransform.localPosition.x, (myStartPos.y + 40f + mousePosOnMyRect.y) / 2, 0f);
							myRectTransform.sizeDelta = new Vector2 (myRectTransform.rect.width, (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2f);
						} else {
							myRectTransform.localPosition = myStartPos;
							myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, 80f);
						}
						// As in the x branch above, the visible height is twice the distance.
						if(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 > 32f){
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, (Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2f - 32f) / (80-32) * 0.14f + 0.86f);
						} else if(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 < 32f && Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) > 10f){
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, (Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2f - 20f) / (32-20) * 0.86f);
						} else {
							GetComponent<Image> ().color = new Color(1f, 1f, 1f, 0f);
						}

					} else {
						// Inside the box but not trimmed: the cell is hidden at full size.
						myRectTransform.localPosition = myStartPos;
						myRectTransform.sizeDelta = new Vector2 (80f, 80f);
						GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					}
				} else {
					// Outside the box: the cell is shown normally.
					myRectTransform.localPosition = myStartPos;
					myRectTransform.sizeDelta = new Vector2 (80f, 80f);
					GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}

			} else if (Input.GetMouseButtonUp (0) && enlargeProgress < 0.85f) {
				myRectTransform.localPosition = myStartPos;
				myRectTransform.sizeDelta = new Vector2 (80f, 80f);
				GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
		}

		// Crossing 0.85 commits this instance. Every instance still in setMyTransform switches to
		// transformPerform on the next LateUpdate.
		if (enlargeProgress > 0.85f) {
			allowToEnlarge = -1;
		}
		
	}

	/// <summary>
	/// Below 0.85, every excluded or released instance resets to an opaque cell each frame. The
	/// pressed one also restores its image and hides the avatar.
	/// </summary>
	void transformPerform(){
		if (enlargeProgress < 0.85f) {
				myRectTransform.localPosition = myStartPos;
				myRectTransform.sizeDelta = new Vector2 (80f, 80f);
				GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);

				if (isPressedForTransform) {
					GetComponent<Image> ().enabled = true;
					isPressedForTransform = false;
					clickedTheRightButton = false;
					buttonAvatar.SetActive (false);
				}
				return;

		}

		// Cells trimmed so that width + height falls under 140 become fully transparent, as do
		// cells already under 0.6 alpha.
		if (myRectTransform.sizeDelta.x + myRectTransform.sizeDelta.y < 140) {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
		} else {
		
		if (GetComponent<Image> ().color.a < 0.6f) {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
		} else if (myRectTransform.localPosition == mousePosWhenClicked) {
			if (AvatarRectTransform.sizeDelta.x/80 < xTransformLimit) {
				AvatarRectTransform.sizeDelta = new Vector2 (Mathf.MoveTowards(AvatarRectTransform.sizeDelta.x, xTransformLimit*80, 1), AvatarRectTransform.sizeDelta.y);
			}
			if (AvatarRectTransform.sizeDelta.y/80 < yTransformLimit) {
				AvatarRectTransform.sizeDelta = new Vector2 (AvatarRectTransform.sizeDelta.x, Mathf.MoveTowards(AvatarRectTransform.sizeDelta.y, yTransformLimit*80, 1));
			}

			if (Vector3.Distance (AvatarRectTransform.localPosition, mousePosEnd) > 0) {
				// Moves the avatar toward mousePosEnd at 60 units per second and sizes it to
				// 2·offset + 80 per axis. For example, an offset of (80,-40) gives 240x160, i.e.
				// 3x2 cells.
				AvatarRectTransform.localPosition = Vector3.MoveTowards (AvatarRectTransform.localPosition, mousePosEnd, 60 * Time.deltaTime);
				AvatarRectTransform.sizeDelta = new Vector2 (Mathf.Abs (mousePosWhenClicked.x - AvatarRectTransform.localPosition.x) * 2f + 80f, Mathf.Abs (mousePosWhenClicked.y - AvatarRectTransform.localPosition.y) * 2f + 80f);
			} else {
				// Once the avatar reaches the end, the first object found with this name is
				// destroyed.
				if (GameObject.Find ("note03(Clone)")) {
							
					Destroy (GameObject.Find ("note03(Clone)"));
				}
			}
		}
		}

	}

}
