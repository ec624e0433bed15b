/*
 * Lets 80-unit square UI tiles be pulled by touch into a larger block, with one tile acting as
 * leader for the others. In Update, each tile finds the touch nearest to it and maps that touch
 * into its parent's local space. It also copies limits, direction and progress from myLeader.
 * While allowToEnlarge is above -1, LateUpdate runs setMyTransform: a pressed tile stretches
 * toward the touch, and other tiles shrink or fade as the touch sweeps over them. Once progress
 * reaches 0.8, the tile moves on to transformPerform, where the leader slides to transformEndPos
 * and grows to its full block.
 */
using UnityEngine;
using UnityEngine.UI;


public class button_Transform : MonoBehaviour 
{
	/// <summary>
	/// Set when a touch begins strictly within 40 units of this tile's centre while allowToEnlarge
	/// is 2. Cleared on release and in transformPerform; it selects the stretching branch of
	/// setMyTransform.
	/// </summary>
	public bool isPressedForTransform;
	/// <summary>
	/// The chosen touch in the parent RectTransform's local space, the same space as localPosition,
	/// so it can be compared with tile centres directly. It keeps its last value while no touch
	/// exists.
	/// </summary>
	public Vector2 mousePosOnMyRect;
	RectTransform myRectTransform;
	public RectTransform myCanvasRectTransform;
	/// <summary>
	/// Resting centre taken in Start; every reset returns here at 80 by 80.
	/// </summary>
	public Vector3 myStartPos;
	public GameObject buttonAvatar;
	/// <summary>
	/// Centre the leader slides to in transformPerform, set by setMouseEndPos.
	/// </summary>
	public Vector3 transformEndPos;
	/// <summary>
	/// How many 40-unit bands, from 0 to 5, the touch lies left, right, above or below the leader's
	/// start. setMyTransform multiplies these by 80 to test whether this tile lies in the touched
	/// span. Beyond 240 units the previous value is kept.
	/// </summary>
	public int leftRange;
	public int rightRange;
	public int upperRange;
	public int bottomRange;
	/// <summary>
	/// Tile whose limits, direction and progress this one copies each Update; it may be this tile
	/// itself. With none set, Update stops after reading the touch.
	/// </summary>
	public button_Transform myLeader;
	/// <summary>
	/// Destroyed by the leader once its slide reaches transformEndPos.
	/// </summary>
	public GameObject myHintNote;
	public GameObject myHintNote2;
	/// <summary>
	/// -1 selects transformPerform in LateUpdate, and any higher value selects setMyTransform. Only
	/// 2 lets a touch start a pull, and setMyTransform sets it back to -1 once progress reaches
	/// 0.8.
	/// </summary>
	public int allowToEnlarge;
	/// <summary>
	/// Largest block size in tiles per axis. Sizes are capped at limit times 80, and centres are
	/// kept within 40 times (limit - 1) of the start.
	/// </summary>
	public int xTransformLimit;
	public int yTransformLimit;
	/// <summary>
	/// Equals (width + height) / 80 / (xLimit + yLimit): 1 at full size and 2/(x+y) for a single
	/// tile. The value 0.8 separates snapping back from committing.
	/// </summary>
	public float enlargeProgress;
	/// <summary>
	/// Values 1 to 4 give the corner the block grows toward: 1 right-down, 2 left-down, 3 right-up,
	/// 4 left-up, as setMouseEndPos and the blocked branches of setMyTransform show.
	/// </summary>
	public int transformDir;
	public int myTransAccessStartTime;
	int touchCount;
	Vector3 mousePos;
	int touchID;
	// Use this for initialization
	void Start () 
	{
		isPressedForTransform = false;
		myRectTransform = this.GetComponent<RectTransform> ();
		myCanvasRectTransform = this.transform.parent.GetComponent<RectTransform> ();
		myStartPos = myRectTransform.localPosition;
		transformEndPos = myStartPos;
		xTransformLimit = 1;
		yTransformLimit = 1;
		// -1 starts the tile in transformPerform, which holds it at rest while progress is below
		// 0.8.
		allowToEnlarge = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Runs before the leader check so touchCount and touchID stay current for LateUpdate.
		multiTouchCheck ();

		if (touchCount > 0) 
		{
			RectTransformUtility.ScreenPointToLocalPointInRectangle (myCanvasRectTransform, Input.GetTouch (touchID).position, Camera.main, out mousePosOnMyRect); 
		}
		if (myLeader) 
		{
			// Unity runs every Update before any LateUpdate, so a follower copies the progress its
			// leader computed in the previous frame's setMyTransform.
			xTransformLimit = myLeader.xTransformLimit;
			yTransformLimit = myLeader.yTransformLimit;
			transformDir = myLeader.transformDir;
			enlargeProgress = myLeader.enlargeProgress;

			if (this.gameObject != myLeader.gameObject) 
			{
				// A follower hides fully once the leader's pull passes 0.8.
				if (enlargeProgress >= 0.8)
					this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
			}
		}
		else
		{
			return;
		}
		if (touchCount > 0) 
		{
			//first UI detected // whether I am the leader or dependent ? small or large // what do they use for ?
			if(Input.GetTouch(touchID).phase == TouchPhase.Began && allowToEnlarge == 2)
			{
				// These four tests accept a touch strictly inside the 80-unit square around the
				// current centre: centre (0,0) accepts (39,-39) but not (40,0).
				if(mousePosOnMyRect.x > myRectTransform.localPosition.x-40)
				{
					if(mousePosOnMyRect.x < myRectTransform.localPosition.x + 40)
					{
						if(mousePosOnMyRect.y > myRectTransform.localPosition.y-40)
						{
							if(mousePosOnMyRect.y < myRectTransform.localPosition.y + 40)
							{
								//allow myself be pulled
								if(!isPressedForTransform)
								{
									// The pull sound plays only if the tile was not already
									// pressed.
									GameObject.FindGameObjectWithTag("pull").GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
								}
								isPressedForTransform = true;
							}
						}
					}
				}
			}
			
			
			//target detected // whether I am the leader or dependent ? small or large  //whether the transform button is pressed or not// what do they use for
			if(Input.GetTouch(touchID).phase == TouchPhase.Ended)
			{
				if(isPressedForTransform)
				{
					isPressedForTransform=false;
					//first UI, if not pulled correctly, found my progress < 0.8  set myrectTransform to nomral

					if(enlargeProgress<0.8f)
					{
						// Released before 0.8, the tile snaps back to rest; at or past 0.8 its
						// shape is left for transformPerform.
						myRectTransform.localPosition=myStartPos;
						myRectTransform.sizeDelta= new Vector2(80,80);
					}
					else
					{
					}
					
				}
				else if (myLeader)
				{
					//enlarging stage
					//target UI:found progress <0.8 set progress to normal
					//target>=0.8   normal button
					
					if(enlargeProgress<0.8f)
					{
						// An unpressed tile released below 0.8 also returns to rest and becomes
						// opaque again, undoing any fade from setMyTransform.
						myRectTransform.localPosition=myStartPos;
						myRectTransform.sizeDelta= new Vector2(80,80);
						this.GetComponent<Image>().color = new Color(1,1,1,1);
					}
				}
				
				
			}
		}
	}
	/// <summary>
	/// Runs after all Updates, so both stages see this frame's touch and copied leader values.
	/// </summary>
	void LateUpdate()
	{
		if (allowToEnlarge > -1) 
		{
			setMyTransform ();
		} 
		else 
		{
			transformPerform ();
		}
	}

	/// <summary>
	/// Picks the touch whose world point lies closest to this tile; any touch nearer than the far
	/// start point replaces it. With no touches, touchID and mousePos keep their earlier values, so
	/// callers test touchCount first.
	/// </summary>
	void multiTouchCheck()
	{
			touchCount = Input.touchCount;
			if(Input.touchCount > 0)
		{
			mousePos = new Vector3(10000,10000,10000);
		for (int i = 0; i < touchCount; i++) 
		{
			Vector3 tempMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x,Input.GetTouch(i).position.y,100f));
			if(Vector3.Distance(mousePos, this.transform.position) > Vector3.Distance(tempMousePos, this.transform.position))
			{
				mousePos = tempMousePos;
				touchID = i;
			}
		}
		}

	}
	/// <summary>
	/// Leaves the pull stage; a follower drops its leader while a leader keeps itself. A tile at or
	/// past 0.8 keeps its shape, and one below it returns to rest with progress 0.
	/// </summary>
	public void lowerResetTransform()
	{
		allowToEnlarge = -1;
		
		if (this.gameObject == myLeader.gameObject) 
		{
		}
		else
		{
			myLeader = null;
		}
		if (enlargeProgress < 0.8f) 
		{
			this.GetComponent<RectTransform> ().localPosition = myStartPos;
			this.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, 80);
			this.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			enlargeProgress = 0;
		}
	}
	/// <summary>
	/// Returns the tile to its Start state and drops its leader, whatever the progress.
	/// </summary>
	public void resetTransform()
	{
		allowToEnlarge = -1;
		enlargeProgress = 0;
		xTransformLimit = 1;
		yTransformLimit = 1;
		transformEndPos = myStartPos;
		myLeader = null;
		this.GetComponent<RectTransform> ().localPosition = myStartPos;
		this.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, 80);
		this.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
	}

	/// <summary>
	/// Offsets pos by half the extra block size toward the growth corner, giving the full block's
	/// centre. For dir 3, pos (0,0) and limits 2 and 3, the result is (40, 80, 0). Any other dir
	/// leaves transformEndPos unchanged.
	/// </summary>
	public void setMouseEndPos(Vector3 pos, int dir, int xLimit, int yLimit)
	{
		xTransformLimit = xLimit;
		yTransformLimit= yLimit;
		transformDir = dir;
		if (transformDir == 1) 
		{
			transformEndPos = new Vector3 (pos.x + 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0);
		} 
		else if (transformDir == 2) 
		{
			transformEndPos = new Vector3 (pos.x - 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0);
		} 
		else if (transformDir == 3) 
		{
			transformEndPos = new Vector3 (pos.x + 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0);
		} 
		else if (transformDir == 4) 
		{
			transformEndPos = new Vector3 (pos.x - 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0);
		}
	}
	public Vector3 getTransformEndPos()
	{
		return transformEndPos;
	}

	/// <summary>
	/// Size in tiles, not units.
	/// </summary>
	public Vector2 getNoteSize()
	{
		return new Vector2 (xTransformLimit, yTransformLimit);
	}

	public void resetButton()
	{
	}
	/// <summary>
	/// Pull stage. A pressed tile resizes to the touch; otherwise, while the leader's
	/// allowToEnlarge is 2, this tile reacts as the touch sweeps across it. Otherwise a release
	/// below 0.8 resets it, and every path leaves pull mode once progress reaches 0.8.
	/// </summary>
	void setMyTransform()
	{
		if (isPressedForTransform) 
		{
			// Growing right keeps the left edge at startX - 40 and puts the right edge on the
			// touch: startX 0 and touch 100 give centre 30 and width 140. The test uses the
			// current centre, so pulling back to within 40 of it snaps the width to 80 through the
			// else branch.
			if(mousePosOnMyRect.x> myRectTransform.localPosition.x + 40)
			{
				// Directions 2 and 4 grow left, so a rightward pull leaves the width as it was.
				if(transformDir == 2 || transformDir ==4)
				{}
				else
				{
					myRectTransform.localPosition = new Vector3((myStartPos.x - 40+ mousePosOnMyRect.x)/2,myRectTransform.localPosition.y,0);
					myRectTransform.sizeDelta = new Vector2((mousePosOnMyRect.x - myRectTransform.localPosition.x)*2,myRectTransform.rect.height);
				}
			}
			else if(mousePosOnMyRect.x< myRectTransform.localPosition.x - 40)
			{
				if(transformDir == 1 || transformDir ==3)
				{}
				else
				{
					myRectTransform.localPosition = new Vector3((myStartPos.x + 40+ mousePosOnMyRect.x)/2,myRectTransform.localPosition.y,0);
					myRectTransform.sizeDelta = new Vector2((myRectTransform.localPosition.x - mousePosOnMyRect.x)*2,myRectTransform.rect.height);
				}
			}
			else
			{
				myRectTransform.localPosition = new Vector3(myStartPos.x,myRectTransform.localPosition.y,0);
				myRectTransform.sizeDelta = new Vector2(80,myRectTransform.rect.height);
			}
			// The vertical axis works the same way; directions 1 and 2 grow down, 3 and 4 up.
			if(mousePosOnMyRect.y> myRectTransform.localPosition.y + 40)
			{
				if(transformDir == 1 || transformDir ==2)
				{}
				else
				{
					myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x,(myStartPos.y - 40+ mousePosOnMyRect.y)/2,0);
					myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width,(mousePosOnMyRect.y - myRectTransform.localPosition.y)*2);
				}
			}
			else if(mousePosOnMyRect.y< myRectTransform.localPosition.y - 40)
			{
				if(transformDir == 3 || transformDir ==4)
				{}
				else
				{
					myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x,(myStartPos.y + 40+ mousePosOnMyRect.y)/2,0);
					myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width,(myRectTransform.localPosition.y - mousePosOnMyRect.y)*2);
				}
			}
			else
			{
				myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x,myStartPos.y,0);
				myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width,80);
			}

			// Size is capped first, then the centre is clamped so the block stays inside the area
			// its limits allow.
			if(myRectTransform.sizeDelta.x/80 > xTransformLimit)
			{
				
				myRectTransform.sizeDelta = new Vector2(xTransformLimit*80,myRectTransform.sizeDelta.y);
			}
			if(myRectTransform.sizeDelta.y/80 > yTransformLimit)
			{
				
				myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x,yTransformLimit*80);
			}

			if(myRectTransform.localPosition.y > myStartPos.y + 40*(yTransformLimit - 1))
			{
				myRectTransform.localPosition=new Vector3(myRectTransform.localPosition.x,myStartPos.y + 40*(yTransformLimit - 1),0);
			}
			if(myRectTransform.localPosition.y < myStartPos.y - 40*(yTransformLimit - 1))
			{
				myRectTransform.localPosition=new Vector3(myRectTransform.localPosition.x,myStartPos.y - 40*(yTransformLimit - 1),0);
			}
			if(myRectTransform.localPosition.x > myStartPos.x + 40*(xTransformLimit - 1))
			{
				myRectTransform.localPosition=new Vector3(myStartPos.x + 40*(xTransformLimit - 1),myRectTransform.localPosition.y,0);
			}
			if(myRectTransform.localPosition.x < myStartPos.x - 40*(xTransformLimit - 1))
			{
				myRectTransform.localPosition=new Vector3(myStartPos.x - 40*(xTransformLimit - 1),myRectTransform.localPosition.y,0);
			}
			// With limits 2 and 1, a 160 by 80 block gives (160 + 80) / 80 / 3 = 1, while a single
			// tile gives 2/3.
			enlargeProgress = (myRectTransform.sizeDelta.x + myRectTransform.sizeDelta.y)/80/(xTransformLimit+yTransformLimit);
		}
		else if (myLeader.allowToEnlarge == 2) 
		{
			if (touchCount > 0) 
			{
				if (Input.GetTouch (touchID).phase == TouchPhase.Moved || Input.GetTouch (touchID).phase == TouchPhase.Stationary) 
				{
					// 2/(x+y) is the leader's progress as a single tile, so followers wait until it
					// has been pulled 0.1 past that.
					if (enlargeProgress > 2f / (xTransformLimit + yTransformLimit) + 0.1f) {
						//not leader, start myTransForm
						//set limitation to let me not enter the leader pic
						if (mousePosOnMyRect.x - myLeader.myStartPos.x > -40f) {
							// Bands are 40 units wide from the leader's start: a touch 100 units
							// left gives 2, which is tested below as 160 units.
							leftRange = 0;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x > -80f) {
							leftRange = 1;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x > -120f) {
							leftRange = 2;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x > -160f) {
							leftRange = 3;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x > -200f) {
							leftRange = 4;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x > -240f) {
							leftRange = 5;
						}
				
						if (mousePosOnMyRect.x - myLeader.myStartPos.x < 40f) {
							rightRange = 0;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x < 80f) {
							rightRange = 1;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x < 120f) {
							rightRange = 2;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x < 160f) {
							rightRange = 3;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x < 200f) {
							rightRange = 4;
						} else if (mousePosOnMyRect.x - myLeader.myStartPos.x < 240f) {
							rightRange = 5;
						}

						if (mousePosOnMyRect.y - myLeader.myStartPos.y < 40f) {
							upperRange = 0;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y < 80f) {
							upperRange = 1;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y < 120f) {
							upperRange = 2;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y < 160f) {
							upperRange = 3;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y < 200f) {
							upperRange = 4;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y < 240f) {
							upperRange = 5;
						}
				
						if (mousePosOnMyRect.y - myLeader.myStartPos.y > -40f) {
							bottomRange = 0;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y > -80f) {
							bottomRange = 1;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y > -120f) {
							bottomRange = 2;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y > -160f) {
							bottomRange = 3;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y > -200f) {
							bottomRange = 4;
						} else if (mousePosOnMyRect.y - myLeader.myStartPos.y > -240f) {
							bottomRange = 5;
						}
				
						// A touch over this tile, while the tile sits off both the leader's row
						// and column, resets it half transparent.
						if (Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) < 40f
							&& Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) < 40f
							&& Mathf.Abs (myRectTransform.localPosition.y - myLeader.myStartPos.y) > 40f
							&& Mathf.Abs (myRectTransform.localPosition.x - myLeader.myStartPos.x) > 40f) {
							myRectTransform.localPosition = myStartPos;
							myRectTransform.sizeDelta = new Vector2 (80, 80);
							this.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
						} else {
							//left and right enlarge
							if (myStartPos.y >= myLeader.myStartPos.y - 80 * bottomRange - 1f && myStartPos.y <= myLeader.myStartPos.y + 80 * upperRange + 1f 
								    && myStartPos.x >= myLeader.myStartPos.x - 80 * leftRange - 1f && myStartPos.x <= myLeader.myStartPos.x + 80 * rightRange + 1f) {
								// Reached only when this tile's start lies in the span from the
								// leader to the touch, with 1 unit of tolerance. leftRange !=
								// rightRange means the touch is 40 to 240 units off the leader's
								// column, so horizontal sweeps are handled here and vertical ones
								// below.
								if (Mathf.Abs (myStartPos.x - mousePosOnMyRect.x) <= 40f && leftRange != rightRange) {
									// With the leader to the right, the left edge stays at startX
									// - 40 and the right edge follows the touch, so the tile
									// narrows as the touch moves away from the leader; the next
									// branch is the mirror case.
									if (myLeader.myStartPos.x >= myStartPos.x && mousePosOnMyRect.x < myStartPos.x + 40f) {
										myRectTransform.localPosition = new Vector3 ((myStartPos.x - 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
										myRectTransform.sizeDelta = new Vector2 ((mousePosOnMyRect.x - myRectTransform.localPosition.x) * 2, myRectTransform.rect.height);
									} else if (myLeader.myStartPos.x < myStartPos.x && mousePosOnMyRect.x > myStartPos.x - 40f) {
										myRectTransform.localPosition = new Vector3 ((myStartPos.x + 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
										myRectTransform.sizeDelta = new Vector2 ((myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2, myRectTransform.rect.height);
									} else {
													myRectTransform.localPosition = myStartPos;
													myRectTransform.sizeDelta = new Vector2 (80, myRectTransform.sizeDelta.y);
									}
											
									// Alpha follows the width: 80 gives 1 and just over 32 gives
									// 0.86. From 20 to 32 it rises linearly from 0, so width 26
									// gives 0.43. Exactly 32, or 20 and under, gives 0.
									if (Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 32f) {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, (Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 - 32f) / 48f * 0.14f + 0.86f);
									} else if (Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 < 32f && Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 20f) {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, (Mathf.Abs (myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 - 20f) / 12f * 0.86f);
									} else {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
									}
										
								} else if (Mathf.Abs (myStartPos.y - mousePosOnMyRect.y) <= 40f && upperRange != bottomRange) {
									if (myLeader.myStartPos.y >= myStartPos.y && mousePosOnMyRect.y < myStartPos.y + 40f) {
										myRectTransform.localPosition = new Vector3 (myRectTransform.localPosition.x, (myStartPos.y - 40 + mousePosOnMyRect.y) / 2, 0);
										myRectTransform.sizeDelta = new Vector2 (myRectTransform.rect.width, (mousePosOnMyRect.y - myRectTransform.localPosition.y) * 2);
									} else if (myLeader.myStartPos.y < myStartPos.y && mousePosOnMyRect.y > myStartPos.y - 40f) {
										myRectTransform.localPosition = new Vector3 (myRectTransform.localPosition.x, (myStartPos.y + 40 + mousePosOnMyRect.y) / 2, 0);
										myRectTransform.sizeDelta = new Vector2 (myRectTransform.rect.width, (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2);
									} else {
										myRectTransform.localPosition = myStartPos;
										myRectTransform.sizeDelta = new Vector2 (myRectTransform.sizeDelta.x, 80);
									}
											
									if (Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 > 32f) {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, (Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 - 32f) / 48f * 0.14f + 0.86f);
									} else if (Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 < 32f && Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) > 10f) {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, (Mathf.Abs (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 - 20f) / 12f * 0.86f);
									} else {
										this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
									}
								} else {
									// A touch in neither this tile's row nor column hides the tile
									// at rest size.
									myRectTransform.localPosition = myStartPos;
									myRectTransform.sizeDelta = new Vector2 (80, 80);
									this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);

								}
							} else {
								// Outside the span, the tile returns to rest fully visible.
								myRectTransform.localPosition = myStartPos;
								myRectTransform.sizeDelta = new Vector2 (80, 80);
								this.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
							}
						}
					}
				}
			}
		} else if (touchCount > 0) {
				// While the leader's pull is not allowed, a release below 0.8 returns the tile to
				// rest.
				if (Input.GetTouch (touchID).phase == TouchPhase.Ended) {
					if (enlargeProgress < 0.8f) {
						//first UI, if not pulled correctly, found my progress < 0.8  set myrectTransform to nomral
						
							myRectTransform.localPosition = myStartPos;
							myRectTransform.sizeDelta = new Vector2 (80, 80);
							this.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
						
					}
				}
		}
				if (enlargeProgress >= 0.8f) {

			// Hands the tile to transformPerform on the next LateUpdate. This holds for followers
			// too, since their progress is the leader's.
			allowToEnlarge=-1;
			//switch back to transform mode
		}
	}
	/// <summary>
	/// Commit stage. Below 0.8 the tile returns to rest and drops its press; above it, small or
	/// faded tiles turn fully transparent and only the leader animates.
	/// </summary>
	void transformPerform()
	{
		if (enlargeProgress < 0.8f) {
			myRectTransform.localPosition = myStartPos;
			myRectTransform.sizeDelta = new Vector2 (80, 80);
			this.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			if(isPressedForTransform)
			{
				isPressedForTransform =false;
			}
			return;
				}
		else {
			// Width plus height under 140 is smaller than a full 80 by 80 tile, which sums to 160.
			if (myRectTransform.sizeDelta.x + myRectTransform.sizeDelta.y < 140) {
				//arrive the goal, a limit alpha value
				this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
			} else {
				// Alpha under 0.6, as left by the fade in setMyTransform, hides the tile
				// completely.
				if (this.GetComponent<Image> ().color.a < 0.6f) {
					this.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
				} else {
					if (this.gameObject == myLeader.gameObject) {
						// Each axis grows 1 unit per frame toward limit times 80.
						if (myRectTransform.sizeDelta.x / 80 < xTransformLimit) {
							myRectTransform.sizeDelta = new Vector2 (Mathf.MoveTowards (myRectTransform.sizeDelta.x, xTransformLimit * 80, 1f), myRectTransform.sizeDelta.y);
						}
						if (myRectTransform.sizeDelta.y / 80 < yTransformLimit) {
							myRectTransform.sizeDelta = new Vector2 (myRectTransform.sizeDelta.x, Mathf.MoveTowards (myRectTransform.sizeDelta.y, yTransformLimit * 80, 1f));
						}
						// While the centre slides at 60 units a second, the size is rebuilt from
						// its distance to the start. A centre 40 units right gives width 160, so
						// the edge opposite the growth stays on the start tile's edge.
						if (Vector3.Distance (myRectTransform.localPosition, transformEndPos) > 0) {
							myRectTransform.localPosition = Vector3.MoveTowards (myRectTransform.localPosition, transformEndPos, 60f * Time.deltaTime);
							myRectTransform.sizeDelta = new Vector2 (Mathf.Abs (myLeader.myRectTransform.localPosition.x - myStartPos.x) * 2 + 80, Mathf.Abs (myLeader.myRectTransform.localPosition.y - myStartPos.y) * 2 + 80);
						} else if (myHintNote) {
							if (myHintNote2) {
								Destroy (myHintNote2);
							}
							isPressedForTransform = false;
							Destroy (myHintNote);
						}
					}
				}
			}
		}
	}
}
