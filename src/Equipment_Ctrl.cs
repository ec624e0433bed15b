/*
 * Runs a two-row carousel for picking a cap and a piece of clothing, and applies the pick to two
 * sprite renderers and to the shared Vars values. Each row has a main icon and a sub icon kept 495
 * UI units apart. Clicking an arrow calls setCap or setCloth to place the neighbour beside the
 * centred icon. Update's per-row state machine then either slides one step on a short tap, or
 * scrolls while the button is held and snaps the nearest icon to the centre. Icons that pass ±500
 * jump 999 units to the far side and shift their index by two. LateUpdate reads whichever icon
 * lies within 250 of the centre and writes its index to Vars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Equipment_Ctrl : MonoBehaviour {
	public Camera myCamera;
	private Vector3 mousePos;
	public Button_Manager myButtonManager;
	/// <summary>
	/// World-space hit centres of the left and right arrows for the cap row (y 1.5) and the cloth
	/// row (the 2 variants, y -3.3). A click counts when the cursor lies within 0.7 of one; the z
	/// of 18.9 matches the depth used for mousePos.
	/// </summary>
	private Vector3 leftPos;
	private Vector3 rightPos;
	private Vector3 leftPos2;
	private Vector3 rightPos2;
	public SpriteRenderer myCap;
	public SpriteRenderer myCloth;
	public Image myCapIcon;
	public Image myClothIcon;
	public Image myCapIconSub;
	public Image myClothIconSub;
	public Sprite[] Caps;
	public Sprite[] Clothes;
	public Sprite[] CapsIcon;
	public Sprite[] ClothesIcon;
	/// <summary>
	/// Indices of the sprites on each row's main and sub icon, kept in 0..maxSerial. Within a row,
	/// the icon on the left of another carries the next higher index (wrapping) and the one on the
	/// right the next lower.
	/// </summary>
	public int capSerial;
	public int capSerialSub;
	public int clothSerial;
	public int clothSerialSub;
	public Text capText;
	public Text clothText;
	string[] capTexts;
	string[] clothTexts;
	/// <summary>
	/// timer and timercloth do two jobs. In state 1 they count held seconds up from 0; after a tap
	/// release they hold a code from -1 to -4 that picks which icon slides, and which way, in state
	/// 3.
	/// </summary>
	public float timer;
	public float timercloth;
	/// <summary>
	/// Shared by both rows. In state 2 it is a scroll speed in UI units per second, growing by 6000
	/// per second until it reaches at least 1300. After any release it is 15 and serves as the Lerp
	/// rate, so at 60 frames per second each frame closes about a quarter of the remaining gap.
	/// </summary>
	float spd = 200;
	/// <summary>
	/// Highest valid index for every sprite and name table; Caps, Clothes, CapsIcon and ClothesIcon
	/// must each hold at least maxSerial+1 entries.
	/// </summary>
	public int maxSerial;
	/// <summary>
	/// Per-row state: 0 idle, 1 pressed on an arrow, 2 held past 0.2 s and scrolling, 3 sliding one
	/// step after a tap, 4 snapping to the centre after a hold.
	/// </summary>
	public int capState = 0;
	public int clothState = 0;
	// Use this for initialization
	void Start () {
		// Restores the earlier choice from Vars. setTexts reads maxSerial, so the inspector value
		// must already be set.
		leftPos = new Vector3(-250,1.5f,18.9f);
		rightPos = new Vector3(-242.2f,1.5f,18.9f);
		leftPos2 = new Vector3(-250,-3.3f,18.9f);
		rightPos2 = new Vector3(-242.2f,-3.3f,18.9f);
		capSerial = Vars.capSerial;
		clothSerial = Vars.clothSerial;
		setTexts();
	}
	
	// Update is called once per frame
	void Update () {
		// The z of 18.9 projects the cursor to the same depth as the arrow positions, so the
		// distance checks compare points in one plane.
		mousePos = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,18.9f));
		// Input and animation are skipped while this object sits above y 0.1, so the selector
		// reacts only once it is in place.
		if(transform.position.y>0.1)
			return;
		if(Input.GetMouseButtonDown(0)){
			// A click inside this small world-space box clears the selection flags on the button
			// manager; the rest of the frame still runs.
			if(mousePos.x>-231.5&&mousePos.x<-230.3&&mousePos.y>4.8&&mousePos.y<6f){
				myButtonManager.isSelectingEquipment = 0;
				myButtonManager.listOpened = false;
				myButtonManager.openPhase = 0;
			}
			// A press is taken only while the row is idle, so clicks during an animation are
			// ignored. setCap runs on the press so that the neighbour is placed and given its
			// sprite before any motion. The arrows are 7.8 apart with a 0.7 radius, so at most one
			// call can happen.
			if(capState==0){
				if(Vector3.Distance(mousePos,leftPos)<.7f){
					setCap(-1);
					capState = 1;
				}
				if(Vector3.Distance(mousePos,rightPos)<.7f){
					setCap(1);
					capState = 1;
				}
				// Both icons are shown whenever an idle row sees a press, even off the arrows; the
				// finishing animations hide whichever icon ends up off-centre.
				myCapIcon.enabled = true;
				myCapIconSub.enabled = true;
			}
			if(clothState==0){
				if(Vector3.Distance(mousePos,leftPos2)<.7f){
					setCloth(-1);
					clothState = 1;
				}
				if(Vector3.Distance(mousePos,rightPos2)<.7f){
					setCloth(1);
					clothState = 1;
				}
				myClothIcon.enabled = true;
				myClothIconSub.enabled = true;
			}
		}
		if(Input.GetMouseButton(0)){
			if(capState==1){
				timer+=Time.deltaTime;
				// Holding longer than 0.2 s turns the press into continuous scrolling; a shorter
				// press is handled as a tap on release.
				if(timer>.2){
					capState = 2;
				}
			}else if(capState==2){
				if(spd<1300){
					spd+=6000*Time.deltaTime;
				}
				// Scrolling only advances while the cursor stays over an arrow. Both icons move by
				// the same amount, which keeps their 495 spacing.
				if(Vector3.Distance(mousePos,leftPos)<.7f){
					myCapIcon.rectTransform.localPosition = 
						new Vector3(myCapIcon.rectTransform.localPosition.x-Time.deltaTime*spd,165.5f,0);
					myCapIconSub.rectTransform.localPosition = 
						new Vector3(myCapIconSub.rectTransform.localPosition.x-Time.deltaTime*spd,165.5f,0);
				}
				if(Vector3.Distance(mousePos,rightPos)<.7f){
					myCapIcon.rectTransform.localPosition = 
						new Vector3(myCapIcon.rectTransform.localPosition.x+Time.deltaTime*spd,165.5f,0);
					myCapIconSub.rectTransform.localPosition = 
						new Vector3(myCapIconSub.rectTransform.localPosition.x+Time.deltaTime*spd,165.5f,0);
				}
			}
			if(clothState==1){
				timercloth+=Time.deltaTime;
				if(timercloth>.2){
					clothState = 2;
				}
			}else if(clothState==2){
				if(spd<1300){
					spd+=6000*Time.deltaTime;
				}
				if(Vector3.Distance(mousePos,leftPos2)<.7f){
					myClothIcon.rectTransform.localPosition = 
						new Vector3(myClothIcon.rectTransform.localPosition.x-Time.deltaTime*spd,-187.1f,0);
					myClothIconSub.rectTransform.localPosition = 
						new Vector3(myClothIconSub.rectTransform.localPosition.x-Time.deltaTime*spd,-187.1f,0);
				}
				if(Vector3.Distance(mousePos,rightPos2)<.7f){
					myClothIcon.rectTransform.localPosition = 
						new Vector3(myClothIcon.rectTransform.localPosition.x+Time.deltaTime*spd,-187.1f,0);
					myClothIconSub.rectTransform.localPosition = 
						new Vector3(myClothIconSub.rectTransform.localPosition.x+Time.deltaTime*spd,-187.1f,0);
				}
			}
		}
		if(Input.GetMouseButtonUp(0)){
			// A tap becomes a one-step slide, and the code stored in timer depends on which icon
			// is centred and which arrow is under the cursor. Codes -1 and -3 slide the main icon
			// to -495 and +495; codes -2 and -4 slide the sub icon. If the cursor has left both
			// arrows, timer keeps its positive count and state 3 falls through to idle.
			if(capState==1){
				// The main icon counts as centred only while its x lies strictly between -250 and
				// 250; otherwise the sub icon is the centred one. The same test recurs in setCap,
				// state 4 and LateUpdate.
				if(myCapIcon.rectTransform.localPosition.x>-250){
					if(myCapIcon.rectTransform.localPosition.x<250){
						if(Vector3.Distance(mousePos,leftPos)<.7f){
							timer=-1;
						}else if(Vector3.Distance(mousePos,rightPos)<.7f){
							timer=-3;
						}
					}else{
						if(Vector3.Distance(mousePos,leftPos)<.7f){
							timer=-2;
						}else if(Vector3.Distance(mousePos,rightPos)<.7f){
							timer=-4;
						}
					}
				}else{
					if(Vector3.Distance(mousePos,leftPos)<.7f){
						timer=-2;
					}else if(Vector3.Distance(mousePos,rightPos)<.7f){
						timer=-4;
					}
				}
				capState = 3;
			}
			// A release after a hold goes to state 4, where the nearer icon snaps back to the
			// centre.
			if(capState==2){
				capState = 4;
			}
			if(clothState==1){
				if(myClothIcon.rectTransform.localPosition.x>-250){
					if(myClothIcon.rectTransform.localPosition.x<250){
						if(Vector3.Distance(mousePos,leftPos2)<.7f){
							timercloth=-1;
						}else if(Vector3.Distance(mousePos,rightPos2)<.7f){
							timercloth=-3;
						}
					}else{
						if(Vector3.Distance(mousePos,leftPos2)<.7f){
							timercloth=-2;
						}else if(Vector3.Distance(mousePos,rightPos2)<.7f){
							timercloth=-4;
						}
					}
				}else{
					if(Vector3.Distance(mousePos,leftPos2)<.7f){
						timercloth=-2;
					}else if(Vector3.Distance(mousePos,rightPos2)<.7f){
						timercloth=-4;
					}
				}
				clothState = 3;
			}
			if(clothState==2){
				clothState = 4;
			}
			// Resetting to 15 makes spd the Lerp rate for states 3 and 4, and the next hold
			// accelerates from this low value.
			spd = 15;
		}
		if(capState==3){
			// Example for code -1: the main icon eases toward -495 while the sub icon is pinned
			// 495 to its right, so the sub icon arrives at 0. Once the main icon is within 5 units
			// it is snapped, hidden and the row goes idle.
			if(timer==-1){
				myCapIcon.rectTransform.localPosition = 
					Vector3.Lerp(myCapIcon.rectTransform.localPosition,new Vector3(-495,165.5f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myCapIcon.rectTransform.localPosition.x+495)<5f){
					myCapIcon.rectTransform.localPosition = new Vector3(-495,165.5f,0);
					timer = 0;
					capState = 0;
					myCapIcon.enabled = false;
				}
				myCapIconSub.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x+495,165.5f,0);
			}else if(timer==-2){
				myCapIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myCapIconSub.rectTransform.localPosition,new Vector3(-495,165.5f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myCapIconSub.rectTransform.localPosition.x+495)<5f){
					myCapIconSub.rectTransform.localPosition = new Vector3(-495,165.5f,0);
					timer = 0;
					capState = 0;
					myCapIconSub.enabled = false;
				}
				myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x+495,165.5f,0);
			}else if(timer==-3){
				myCapIcon.rectTransform.localPosition = 
					Vector3.Lerp(myCapIcon.rectTransform.localPosition,new Vector3(495,165.5f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myCapIcon.rectTransform.localPosition.x-495)<5f){
					myCapIcon.rectTransform.localPosition = new Vector3(495,165.5f,0);
					timer = 0;
					capState = 0;
					myCapIcon.enabled = false;
				}
				myCapIconSub.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x-495,165.5f,0);
			}else if(timer==-4){
				myCapIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myCapIconSub.rectTransform.localPosition,new Vector3(495,165.5f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myCapIconSub.rectTransform.localPosition.x-495)<5f){
					myCapIconSub.rectTransform.localPosition = new Vector3(495,165.5f,0);
					timer = 0;
					capState = 0;
					myCapIconSub.enabled = false;
				}
				myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x-495,165.5f,0);
			}else{
				// Any other timer value (no arrow under the cursor at release) ends the slide
				// without moving either icon.
				capState = 0;
				timer = 0;
			}
		}else if(capState==4){
			// Snap after a hold: whichever icon is centred eases to x 0 while the other stays 495
			// away on the far side. On arrival, the icon left off-screen is hidden.
			if(myCapIcon.rectTransform.localPosition.x>-250){
				if(myCapIcon.rectTransform.localPosition.x<250){
					myCapIcon.rectTransform.localPosition = 
						Vector3.Lerp(myCapIcon.rectTransform.localPosition,new Vector3(0,165.5f,0),Time.deltaTime*spd);
					if(Mathf.Abs(myCapIcon.rectTransform.localPosition.x)<5f){
						myCapIcon.rectTransform.localPosition = new Vector3(0,165.5f,0);
						timer = 0;
						capState = 0;
						myCapIconSub.enabled = false;
					}
					// Mathf.Sign puts the sub icon on the side opposite the main one: main at 30
					// gives sub at -465, and main at -30 gives sub at 465.
					myCapIconSub.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x-Mathf.Sign(myCapIcon.rectTransform.localPosition.x)*495,165.5f,0);
				}else{
					myCapIconSub.rectTransform.localPosition = 
						Vector3.Lerp(myCapIconSub.rectTransform.localPosition,new Vector3(0,165.5f,0),Time.deltaTime*spd);
					if(Mathf.Abs(myCapIconSub.rectTransform.localPosition.x)<5f){
						myCapIconSub.rectTransform.localPosition = new Vector3(0,165.5f,0);
						timer = 0;
						capState = 0;
						myCapIcon.enabled = false;
					}
					myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x+495,165.5f,0);
				}
			}else{
				myCapIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myCapIconSub.rectTransform.localPosition,new Vector3(0,165.5f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myCapIconSub.rectTransform.localPosition.x)<5f){
					myCapIconSub.rectTransform.localPosition = new Vector3(0,165.5f,0);
					timer = 0;
					capState = 0;
					myCapIcon.enabled = false;
				}
				myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x-495,165.5f,0);
			}
		}
		// The cloth row repeats the cap logic at y -187.1, using timercloth and clothState.
		if(clothState==3){
			if(timercloth==-1){
				myClothIcon.rectTransform.localPosition = 
					Vector3.Lerp(myClothIcon.rectTransform.localPosition,new Vector3(-495,-187.1f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myClothIcon.rectTransform.localPosition.x+495)<5f){
					myClothIcon.rectTransform.localPosition = new Vector3(-495,-187.1f,0);
					timercloth = 0;
					clothState = 0;
					myClothIcon.enabled = false;
				}
				myClothIconSub.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x+495,-187.1f,0);
			}else if(timercloth==-2){
				myClothIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myClothIconSub.rectTransform.localPosition,new Vector3(-495,-187.1f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myClothIconSub.rectTransform.localPosition.x+495)<5f){
					myClothIconSub.rectTransform.localPosition = new Vector3(-495,-187.1f,0);
					timercloth = 0;
					clothState = 0;
					myClothIconSub.enabled = false;
				}
				myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x+495,-187.1f,0);
			}else if(timercloth==-3){
				myClothIcon.rectTransform.localPosition = 
					Vector3.Lerp(myClothIcon.rectTransform.localPosition,new Vector3(495,-187.1f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myClothIcon.rectTransform.localPosition.x-495)<5f){
					myClothIcon.rectTransform.localPosition = new Vector3(495,-187.1f,0);
					timercloth = 0;
					clothState = 0;
					myClothIcon.enabled = false;
				}
				myClothIconSub.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x-495,-187.1f,0);
			}else if(timercloth==-4){
				myClothIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myClothIconSub.rectTransform.localPosition,new Vector3(495,-187.1f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myClothIconSub.rectTransform.localPosition.x-495)<5f){
					myClothIconSub.rectTransform.localPosition = new Vector3(495,-187.1f,0);
					timercloth = 0;
					clothState = 0;
					myClothIconSub.enabled = false;
				}
				myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x-495,-187.1f,0);
			}else{
				clothState = 0;
				timercloth = 0;
			}
		}else if(clothState==4){
			if(myClothIcon.rectTransform.localPosition.x>-250){
				if(myClothIcon.rectTransform.localPosition.x<250){
					myClothIcon.rectTransform.localPosition = 
						Vector3.Lerp(myClothIcon.rectTransform.localPosition,new Vector3(0,-187.1f,0),Time.deltaTime*spd);
					if(Mathf.Abs(myClothIcon.rectTransform.localPosition.x)<5f){
						myClothIcon.rectTransform.localPosition = new Vector3(0,-187.1f,0);
						timercloth = 0;
						clothState = 0;
						myClothIconSub.enabled = false;
					}
					myClothIconSub.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x-Mathf.Sign(myClothIcon.rectTransform.localPosition.x)*495,-187.1f,0);
				}else{
					myClothIconSub.rectTransform.localPosition = 
						Vector3.Lerp(myClothIconSub.rectTransform.localPosition,new Vector3(0,-187.1f,0),Time.deltaTime*spd);
					if(Mathf.Abs(myClothIconSub.rectTransform.localPosition.x)<5f){
						myClothIconSub.rectTransform.localPosition = new Vector3(0,-187.1f,0);
						timercloth = 0;
						clothState = 0;
						myClothIcon.enabled = false;
					}
					myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x+495,-187.1f,0);
				}
			}else{
				myClothIconSub.rectTransform.localPosition = 
					Vector3.Lerp(myClothIconSub.rectTransform.localPosition,new Vector3(0,-187.1f,0),Time.deltaTime*spd);
				if(Mathf.Abs(myClothIconSub.rectTransform.localPosition.x)<5f){
					myClothIconSub.rectTransform.localPosition = new Vector3(0,-187.1f,0);
					timercloth = 0;
					clothState = 0;
					myClothIcon.enabled = false;
				}
				myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x-495,-187.1f,0);
			}
		}
		// Wrap-around: an icon that passes -500 jumps 999 to the right of its partner, and its
		// index drops by two because the partner already shows the index one below. Passing 500
		// does the reverse. Example with maxSerial 3: index 0 minus 2 is -2, plus 4 gives 2; x
		// -503 becomes 496.
		if(myCapIcon.rectTransform.localPosition.x<-500){
			capSerial-=2;
			// One addition of maxSerial+1 brings the index back into range, since the step is two
			// and the index started in 0..maxSerial.
			if(capSerial<0)
				capSerial+=maxSerial+1;
			myCapIcon.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x+999,165.5f,0);
		}else if(myCapIcon.rectTransform.localPosition.x>500){
			capSerial+=2;
			if(capSerial>maxSerial)
				capSerial-=maxSerial+1;
			myCapIcon.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x-999,165.5f,0);
		}
		// The same wrap applies to the sub icon, then to both cloth icons.
		if(myCapIconSub.rectTransform.localPosition.x<-500){
			capSerialSub-=2;
			if(capSerialSub<0)
				capSerialSub+=maxSerial+1;
			myCapIconSub.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x+999,165.5f,0);
		}else if(myCapIconSub.rectTransform.localPosition.x>500){
			capSerialSub+=2;
			if(capSerialSub>maxSerial)
				capSerialSub-=maxSerial+1;
			myCapIconSub.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x-999,165.5f,0);
		}
		if(myClothIcon.rectTransform.localPosition.x<-500){
			clothSerial-=2;
			if(clothSerial<0)
				clothSerial+=maxSerial+1;
			myClothIcon.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x+999,-187.1f,0);
		}else if(myClothIcon.rectTransform.localPosition.x>500){
			clothSerial+=2;
			if(clothSerial>maxSerial)
				clothSerial-=maxSerial+1;
			myClothIcon.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x-999,-187.1f,0);
		}
		if(myClothIconSub.rectTransform.localPosition.x<-500){
			clothSerialSub-=2;
			if(clothSerialSub<0)
				clothSerialSub+=maxSerial+1;
			myClothIconSub.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x+999,-187.1f,0);
		}else if(myClothIconSub.rectTransform.localPosition.x>500){
			clothSerialSub+=2;
			if(clothSerialSub>maxSerial)
				clothSerialSub-=maxSerial+1;
			myClothIconSub.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x-999,-187.1f,0);
		}
	}
	void LateUpdate() {
		// Sprites are reassigned every frame from the indices, so index changes made by the
		// wrap-around in Update show before rendering.
		myCapIcon.sprite = CapsIcon[capSerial];
		myCapIconSub.sprite = CapsIcon[capSerialSub];
		// The centred icon decides the worn item and the value written to Vars. This happens every
		// frame, including mid-scroll.
		if(myCapIcon.rectTransform.localPosition.x>-250){
			if(myCapIcon.rectTransform.localPosition.x<250){
				myCap.sprite = Caps[capSerial];
				Vars.capSerial = capSerial;
				// Index 0 is always worn as is. For index n above 0, the cap flag is
				// equipmentAchieved[2n-2] and the cloth flag is [2n-1], so n 2 checks flag 2 for
				// the cap and flag 3 for the cloth. A locked item still writes its index to Vars,
				// but the renderer shows item 0.
				if(capSerial>0&&!Vars.equipmentAchieved[capSerial*2-2])
					myCap.sprite = Caps[0];
			}else{
				myCap.sprite = Caps[capSerialSub];
				Vars.capSerial = capSerialSub;
				if(capSerialSub>0&&!Vars.equipmentAchieved[capSerialSub*2-2])
					myCap.sprite = Caps[0];
			}
		}else{
			myCap.sprite = Caps[capSerialSub];
			Vars.capSerial = capSerialSub;
			if(capSerialSub>0&&!Vars.equipmentAchieved[capSerialSub*2-2])
				myCap.sprite = Caps[0];
		}
		myClothIcon.sprite = ClothesIcon[clothSerial];
		myClothIconSub.sprite = ClothesIcon[clothSerialSub];
		if(myClothIcon.rectTransform.localPosition.x>-250){
			if(myClothIcon.rectTransform.localPosition.x<250){
				myCloth.sprite = Clothes[clothSerial];
				Vars.clothSerial = clothSerial;
				if(clothSerial>0&&!Vars.equipmentAchieved[clothSerial*2-1])
					myCloth.sprite = Clothes[0];
			}else{
				myCloth.sprite = Clothes[clothSerialSub];
				Vars.clothSerial = clothSerialSub;
				if(clothSerialSub>0&&!Vars.equipmentAchieved[clothSerialSub*2-1])
					myCloth.sprite = Clothes[0];
			}
		}else{
			myCloth.sprite = Clothes[clothSerialSub];
			Vars.clothSerial = clothSerialSub;
			if(clothSerialSub>0&&!Vars.equipmentAchieved[clothSerialSub*2-1])
				myCloth.sprite = Clothes[0];
		}
		// The name text follows the Vars index, so it names the centred item even when that item
		// is locked.
		capText.text = capTexts[Vars.capSerial];
		clothText.text = clothTexts[Vars.clothSerial];
	}
	void setTexts(){
		// Both tables are sized maxSerial+1 and filled for indices 0 to 3, so maxSerial must be at
		// least 3; any entries above 3 stay null.
		capTexts = new string[maxSerial+1];
		clothTexts = new string[maxSerial+1];
		capTexts[0] = "居無定所．裸奔狂魔";
		clothTexts[0] = "智商測試．國王的新衣";
		capTexts[1] = "觀光之國．海螺帽";
		clothTexts[1] = "觀光之國．水母披肩";
		capTexts[2] = "點心之國．鮮奶油帽";
		clothTexts[2] = "點心之國．草莓聖代杯";
		capTexts[3] = "博物館之國．導覽帽";
		clothTexts[3] = "博物館之國．導覽服";
	}
	/// <summary>
	/// Places and fills the neighbour for a one-step move. change 1 puts the partner 495 left of
	/// the centred icon with the next index (maxSerial wraps to 0). Any other value puts it 495
	/// right with the previous index (0 wraps to maxSerial). Example: main centred with index 3 and
	/// maxSerial 3, change 1 gives the sub x -495 and index 0.
	/// </summary>
	void setCap(int change){
		if(change==1){
			if(myCapIcon.rectTransform.localPosition.x>-250){
				if(myCapIcon.rectTransform.localPosition.x<250){
					myCapIconSub.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x-495,165.5f,0);
					capSerialSub = capSerial+1;
					if(capSerialSub>maxSerial)
						capSerialSub = 0;
					myCapIconSub.sprite = CapsIcon[capSerialSub];
				}else{
					// Here the sub icon is the centred one, so the main icon is the one moved
					// beside it and given the neighbouring index.
					myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x-495,165.5f,0);
					capSerial = capSerialSub+1;
					if(capSerial>maxSerial)
						capSerial = 0;
					myCapIcon.sprite = CapsIcon[capSerial];
				}
			}else{
				myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x-495,165.5f,0);
				capSerial = capSerialSub+1;
				if(capSerial>maxSerial)
					capSerial = 0;
				myCapIcon.sprite = CapsIcon[capSerial];
			}
		}else{
			if(myCapIcon.rectTransform.localPosition.x>-250){
				if(myCapIcon.rectTransform.localPosition.x<250){
					myCapIconSub.rectTransform.localPosition = new Vector3(myCapIcon.rectTransform.localPosition.x+495,165.5f,0);
					capSerialSub = capSerial-1;
					if(capSerialSub<0)
						capSerialSub = maxSerial;
					myCapIconSub.sprite = CapsIcon[capSerialSub];
				}else{
					myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x+495,165.5f,0);
					capSerial = capSerialSub-1;
					if(capSerial<0)
						capSerial = maxSerial;
					myCapIcon.sprite = CapsIcon[capSerial];
				}
			}else{
				myCapIcon.rectTransform.localPosition = new Vector3(myCapIconSub.rectTransform.localPosition.x+495,165.5f,0);
				capSerial = capSerialSub-1;
				if(capSerial<0)
					capSerial = maxSerial;
				myCapIcon.sprite = CapsIcon[capSerial];
			}
		}
	}
	/// <summary>
	/// Mirrors setCap for the cloth row, at y -187.1.
	/// </summary>
	void setCloth(int change){
		if(change==1){
			if(myClothIcon.rectTransform.localPosition.x>-250){
				if(myClothIcon.rectTransform.localPosition.x<250){
					myClothIconSub.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x-495,-187.1f,0);
					clothSerialSub = clothSerial+1;
					if(clothSerialSub>maxSerial)
						clothSerialSub = 0;
					myClothIconSub.sprite = ClothesIcon[clothSerialSub];
				}else{
					myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x-495,-187.1f,0);
					clothSerial = clothSerialSub+1;
					if(clothSerial>maxSerial)
						clothSerial = 0;
					myClothIcon.sprite = ClothesIcon[clothSerial];
				}
			}else{
				myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x-495,-187.1f,0);
				clothSerial = clothSerialSub+1;
				if(clothSerial>maxSerial)
					clothSerial = 0;
				myClothIcon.sprite = ClothesIcon[clothSerial];
			}
		}else{
			if(myClothIcon.rectTransform.localPosition.x>-250){
				if(myClothIcon.rectTransform.localPosition.x<250){
					myClothIconSub.rectTransform.localPosition = new Vector3(myClothIcon.rectTransform.localPosition.x+495,-187.1f,0);
					clothSerialSub = clothSerial-1;
					if(clothSerialSub<0)
						clothSerialSub = maxSerial;
					myClothIconSub.sprite = ClothesIcon[clothSerialSub];
				}else{
					myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x+495,-187.1f,0);
					clothSerial = clothSerialSub-1;
					if(clothSerial<0)
						clothSerial = maxSerial;
					myClothIcon.sprite = ClothesIcon[clothSerial];
				}
			}else{
				myClothIcon.rectTransform.localPosition = new Vector3(myClothIconSub.rectTransform.localPosition.x+495,-187.1f,0);
				clothSerial = clothSerialSub-1;
				if(clothSerial<0)
					clothSerial = maxSerial;
				myClothIcon.sprite = ClothesIcon[clothSerial];
			}
		}
	}
}
