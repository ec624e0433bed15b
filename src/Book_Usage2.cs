/*
 * Runs the song-selection book. Each frame it projects the mouse into world space and turns
 * presses, swipes and long presses into page flips, country jumps, a score board, the
 * quick-selection strip and a double tap that starts the game. The selection is
 * playerData.tempSerial, song * 4 + difficulty, which the wrapping here keeps within 0..35, so the
 * song is tempSerial / 4 and the country tempSerial / 12. Two Page_Info pages alternate: forward
 * flips show the new song on page02 and backward flips on page01. The static animating flag locks
 * input during each animation until resumeAnim clears it through Invoke; Update refreshes state
 * and LateUpdate dispatches input.
 */
using UnityEngine;





public class Book_Usage2 : MonoBehaviour {

	/// <summary>
	/// Index 0 opens the book, 1 flips forward and 2 flips back; only their names are used, to play
	/// clips on this object's Animation component.
	/// </summary>
	public AnimationClip[] bookAnims;



	private Vector3 mousePos;

	public GameObject bookUp;

	public GameObject page01;

	public GameObject page02;



	/// <summary>
	/// Counts taps on the page area, and the second one starts the game. Page_Info lights its start
	/// lamp while it is above zero, and any flip through pageUp or pageDown resets it.
	/// </summary>
	public int getToStartPhase;



	public int tempPage;



	public AudioClip[] theSongs;

	public AudioClip[] SEs;



	private bool shownMusic;



	/// <summary>
	/// LateUpdate, otherButtons and changePage ignore input while this is true, and a long press
	/// cannot begin while it is set.
	/// </summary>
	public static bool animating;

	public bool thatAnimating;



	private float timer;



	public int tempSongSerial;



	public Transform[] countryTags;

	public Vector3[] countryTagPos;



	public static bool billing;

	public bool thatBilling;

	public GameObject billingManager;

	public RectTransform leftFloatingBoard;

	public UnityEngine.UI.Image rank;

	public Sprite[] ranks;



	/// <summary>
	/// Overlay state: 0 none, 1 left score board open, 3 quick-selection strip open after a long
	/// press. Page input only runs at 0.
	/// </summary>
	public static int floating = 0;

	public QSongSelection QSongSelection;

	public diffChoices diffChoiceInMainCam;



	public UnityEngine.UI.Text highScore;



	public Vector3 pressPos;

	public Vector3 loosePos;



	private bool flipping;

	private playerData myPlayerData;



	private float myVolume;

	private float mySEVolume;



	void Start () {

		myPlayerData = GameObject.Find ("PlayerData").GetComponent<playerData> ();

		for (int i = 0; i <12; i++) {

			theSongs [i] = myPlayerData.songsClip [i];

		}

		tempPage = 1;

		this.GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];

		this.GetComponent<AudioSource> ().Play ();

		page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;



		countryTagPos [0] = new Vector3 (8.2f, 1.8f, 0f);

		countryTagPos [1] = new Vector3 (8.2f, 0f, 0f);

		countryTagPos [2] = new Vector3 (8.2f, -1.8f, 0f);

		countryTagPos [3] = new Vector3 (8.2f, -3.6f, 0f);



		myVolume = Vars.soundLevel;

		mySEVolume = Vars.soundEffect;



		QSongSelection.myVolume = mySEVolume;

		this.GetComponent<AudioSource> ().volume = myVolume;



		animating = false;

	}



	void Update() {

		thatAnimating = animating;

		checkIfFromMainList ();

		mousePos = Camera.main.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1f));

		countryTagsAnim ();

		checkFloatingBoard ();

		if (animating == true || billing == true) {

			// Keeps press and release equal while input is locked, so a drag that ends during an
			// animation never counts as a swipe.
			loosePos = pressPos;

			if (billing == true) {

				this.GetComponent<AudioSource> ().mute = true;

				billingManager.SetActive (true);

			}

			return;

		}

		if (billing == false) {

			this.GetComponent<AudioSource> ().mute = false;

		}

	}



	void LateUpdate() {

		if (animating == true || billing == true) {

			return;

		}



		// A release while the strip is open confirms it. The book flips forward only if the
		// strip's song and the current difficulty give a different tempSerial. Either way the
		// strip closes and the difficulty chooser is re-enabled.
		if (Input.GetMouseButtonUp (0) == true && floating == 3) {

			if (playerData.tempSerial != QSongSelection.getSerial () * 4 + diffChoiceInMainCam.difficulty) {

				if (tempPage == 2) {

					page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

				}

				this.GetComponent<Animation> ().Play (bookAnims [1].name);

				animating = true;

				Invoke ("resumeAnim", 1f);



				playerData.tempSerial = QSongSelection.getSerial () * 4 + diffChoiceInMainCam.difficulty;

				// Skips locked songs forward and wraps past 35 to the same difficulty; song 8 at
				// difficulty 1 is 33, and adding 4 gives 37, which wraps to 1.
				while (Vars.songUnlocked [playerData.tempSerial / 4] == false) {

					playerData.tempSerial += 4;

					if (playerData.tempSerial > 35) {

						playerData.tempSerial -= 36;

					}

				}

				this.GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];

				this.GetComponent<AudioSource> ().Play ();



				this.GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);

				page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

				page02.GetComponent<Page_Info> ().myTurn = true;



				tempPage = 2;



				Debug.Log ("flipping by QS");

			}

			diffChoiceInMainCam.enabled = true;

			floating = 0;

			return;

		}



		// Difficulty 3 still allows the start double tap but blocks country buttons and page
		// flips.
		if (floating == 0) {

			getToStart ();

			if (diffChoiceInMainCam.difficulty == 3) {

				return;

			}

			otherButtons ();

			changePage ();

		}

	}



	void checkFloatingBoard() {

		if (billing == false) {

			if (Input.GetMouseButtonDown(0) == true) {

				// A new press restarts the long-press timer. A click within 1.3 of the board
				// button opens the board and shows the high score for the current tempSerial, and
				// any other click closes an open board. Both of these lock input for 0.5 s.
				timer = 0f;

				if (Vector3.Distance (mousePos, new Vector3 (-4.4f, -4f, 0f)) < 1.3f) {

					floating = 1;

					highScore.text = ((int)playerData.songs [playerData.tempSerial].mHighScore).ToString ();

					animating = true;

					Invoke ("resumeAnim", 0.5f);

				} else if (floating == 1) {

					animating = true;

					Invoke ("resumeAnim", 0.5f);

					floating = 0;

				}

				else {

					floating = 0;

				}

			}

			// The held time is copied to QSongSelection.timer, which drops the strip in once it
			// passes 0.5 s. At that moment the overlay becomes 3 and the difficulty chooser is
			// disabled until release.
			if (Input.GetMouseButton(0) == true && animating == false) {

				timer += Time.deltaTime;

				QSongSelection.timer = timer;

				if (timer > 0.5f && floating == 0) {

					this.GetComponent<AudioSource> ().PlayOneShot (SEs [1], mySEVolume);

					floating = 3;

					getToStartPhase = 0;

					diffChoiceInMainCam.enabled = false;

				}

			}

		}

		// Rank badge from high score over max score: below 0.5 it is hidden, above 0.97 it uses
		// ranks[0], above 0.9 ranks[1], above 0.8 ranks[2], above 0.7 ranks[3], and otherwise
		// ranks[4]. For example 0.85 picks ranks[2].
		if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore < 0.5) {

			rank.enabled = false;

		} else {

			rank.enabled = true;

			if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.97) {

				rank.sprite = ranks [0];

			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.9) {

				rank.sprite = ranks [1];

			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.8) {

				rank.sprite = ranks [2];

			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.7) {

				rank.sprite = ranks [3];

			} else {

				rank.sprite = ranks [4];

			}

		}



		if (floating == 1) {

			leftFloatingBoard.localPosition = Vector3.MoveTowards (leftFloatingBoard.localPosition, new Vector3 (-823f, -300f, 0f), Time.deltaTime * 800f);

		}

		else {

			leftFloatingBoard.localPosition = Vector3.MoveTowards (leftFloatingBoard.localPosition, new Vector3 (-1120f, -300f, 0f), Time.deltaTime * 800f);

		}

	}



	void checkIfFromMainList ()

	{

		// The flag is cleared at once so the opening plays a single time. The animation is
		// stopped, and input unlocked, after the length of the clip named openBook.
		if (Book_Anim_MList.fromMList == 1) {

			Book_Anim_MList.fromMList = 0;

			this.GetComponent<Animation> ().Play (bookAnims [0].name);

			Invoke ("stopAnim", this.GetComponent<Animation> ().GetClip ("openBook").length);



			animating = true;

			Invoke ("resumeAnim", this.GetComponent<Animation> ().GetClip ("openBook").length);

		} else {

			bookUp.transform.rotation = Quaternion.Euler (new Vector3 (-180f, -40f, 0f));

		}

	}



	void stopAnim() {

		this.GetComponent<Animation> ().Stop ();

	}



	void otherButtons() {

		if (animating == true) {

			return;

		}



		if (Input.GetMouseButtonDown (0)) {

			if (mousePos.x > 7.2f && mousePos.x < 8.8f && mousePos.y > 3.2f && mousePos.y < 4.8f) {

				Application.LoadLevelAsync ("Loading");

				Loading_Manager.theSceneToLoad = 1;

			} else {

				// Only the first three tag positions are tested. A hit jumps to that country's
				// first song at the current difficulty as a forward flip; i = 2 at difficulty 1
				// gives 2 * 12 + 1 = 25, which is song 6.
				for (int i = 0; i < 3; i++) {

					if (Vector3.Distance (mousePos, countryTagPos [i]) < 0.7f) {

						if (tempPage == 2) {

							page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

						}

						this.GetComponent<Animation> ().Play (bookAnims [1].name);

						animating = true;

						Invoke ("resumeAnim", 1f);

						playerData.tempSerial = i * 12 + diffChoiceInMainCam.difficulty;

						this.GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];

						this.GetComponent<AudioSource> ().Play ();

						this.GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);

						this.GetComponent<AudioSource> ().PlayOneShot (SEs [3], mySEVolume);

						page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

						page02.GetComponent<Page_Info> ().myTurn = true;



						tempPage = 2;

						Debug.Log ("flipping by countryButton");

					}

				} 

			}

		}

	}



	/// <summary>
	/// A drag of more than 150 pixels that ends inside world x -8.5 to 6 is a swipe: dragging left
	/// flips forward and dragging right flips back. Otherwise a release left of -8.5 flips back,
	/// and one between x 6 and 7 flips forward.
	/// </summary>
	void changePage() {

		if (animating == true) {

			return;

		}



		if (Input.GetMouseButtonDown(0) == true) {

			flipping = true;

			pressPos = Input.mousePosition;

			loosePos = pressPos;

		}

		if (Input.GetMouseButtonUp(0) == true) {

			// While a start tap is pending the release point is not read, so loosePos stays equal
			// to pressPos and no swipe fires; the arrow areas still work.
			if (getToStartPhase == 0) {

				loosePos = Input.mousePosition;

			}

			if (Vector3.Distance (pressPos, loosePos) > 150f && mousePos.x > -8.5f && mousePos.x < 6f) {

				if (flipping == true) {

					if (pressPos.x > loosePos.x) {

						pageUp ();

					} else {

						pageDown ();

					}

					Debug.Log ("flipping by slide");

					flipping = false;

				}

			} else if (mousePos.x < -8.5f) {

				pageDown ();

				Debug.Log ("flipping by leftArrow");

			} else if (mousePos.x < 7f && mousePos.x > 6f) {

				pageUp ();

				Debug.Log ("flipping by rightArrow");

			}

			loosePos = pressPos;

		}

	}



	/// <summary>
	/// Steps back one unlocked song and keeps the difficulty in tempSerial % 4, adding 36 below
	/// zero; 2 becomes -2 and then 34, which is song 8.
	/// </summary>
	void pageDown()

	{

		getToStartPhase = 0;

		// From page 1, the page being turned, page02, is loaded with the current song first; from
		// page 2, page02's myTurn is cleared instead.
		if (tempPage == 1) {

			page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

		} else {

			page02.GetComponent<Page_Info> ().myTurn = false;

		}

		this.GetComponent<Animation> ().Play (bookAnims [2].name);

		animating = true;

		Invoke ("resumeAnim", 1f);

		playerData.tempSerial -= 4;

		if (playerData.tempSerial < 0) {

			playerData.tempSerial += 36;

		}

		while (Vars.songUnlocked [playerData.tempSerial / 4] == false) {

			playerData.tempSerial -= 4;

			if (playerData.tempSerial < 0) {

				playerData.tempSerial += 36;

			}

		}

		this.GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];

		this.GetComponent<AudioSource> ().Play ();



		this.GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);

		page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

		page01.GetComponent<Page_Info> ().myTurn = true;



		tempPage = 1;

	}



	void pageUp()

	{

		getToStartPhase = 0;

		if (tempPage == 2) {

			page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

		}

		this.GetComponent<Animation> ().Play (bookAnims [1].name);

		animating = true;

		Invoke ("resumeAnim", 1f);

		playerData.tempSerial += 4;

		if (playerData.tempSerial > 35) {

			playerData.tempSerial -= 36;

		}

		while (Vars.songUnlocked [playerData.tempSerial / 4] == false) {

			playerData.tempSerial += 4;

			if (playerData.tempSerial > 35) {

				playerData.tempSerial -= 36;

			}

		}

		this.GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];

		this.GetComponent<AudioSource> ().Play ();



		this.GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);

		page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;

		page02.GetComponent<Page_Info> ().myTurn = true;



		tempPage = 2;

	}



	/// <summary>
	/// Eases the current country's tag, tempSerial / 12, out to local x 23.5 and the others back to
	/// 22. While tempSerial stays within 0..35, the fourth tag is never pushed out.
	/// </summary>
	void countryTagsAnim() {

		for (int i = 0; i < 4; i++) {

			if (i == playerData.tempSerial / 12) {

				countryTags[i].localPosition = Vector3.Lerp(countryTags[i].localPosition, new Vector3(23.5f, countryTags[i].localPosition.y, countryTags[i].localPosition.z), Time.deltaTime * 5f);

			} 

			else {

				countryTags[i].localPosition = Vector3.Lerp(countryTags[i].localPosition, new Vector3(22f, countryTags[i].localPosition.y, countryTags[i].localPosition.z), Time.deltaTime * 5f);

			}

		}

	}



	void resumeAnim()

	{

		animating = false; 

	}



	void replayAnim()

	{

		this.GetComponent<Animation> ().Play (bookAnims [1].name); 

	}



	/// <summary>
	/// A press inside the page area plays SEs[0], counts a start tap and locks input for 0.5 s,
	/// while a press elsewhere resets the count.
	/// </summary>
	void getToStart() {

		if (Input.GetMouseButtonDown(0) == true) {

			if (mousePos.x > -8f && mousePos.x < 5.6f && mousePos.y > -1.4f && mousePos.y < 4.9f) {

				this.GetComponent<AudioSource> ().PlayOneShot (SEs [0], mySEVolume);

				getToStartPhase++;

				animating = true;

				Invoke ("resumeAnim", 0.5f);

			} else {

				getToStartPhase = 0;

			}



			if (getToStartPhase == 2) {

				prepareToStartGame();

			}

		}

	}



	/// <summary>
	/// Loads scene 3 when the tutorial for the song's mDiff is unlocked. Otherwise it picks the
	/// lowest locked tutorial among 1 and 2, or else 3, and sets playerData.tutorials to mDiff
	/// minus that number before loading scene 10; mDiff 3 with tutorial 1 locked gives 2.
	/// </summary>
	void prepareToStartGame() {

		if (Vars.tutorialUnlocked [playerData.songs [playerData.tempSerial].mDiff] == true) {

			animating = false;

			Application.LoadLevelAsync ("Loading");

			Loading_Manager.theSceneToLoad = 3;

		} else {

			if (Vars.tutorialUnlocked [1] == false) {

				TutorialControl.currentTutorial = 1;

			} else if (Vars.tutorialUnlocked [2] == false) {

				TutorialControl.currentTutorial = 2;

			}

			else {

				TutorialControl.currentTutorial = 3;

			}

			playerData.tutorials = playerData.songs [playerData.tempSerial].mDiff - TutorialControl.currentTutorial;

			TutorialControl.fromSongList = true;

			animating = false;

			Application.LoadLevelAsync ("Loading");

			Loading_Manager.theSceneToLoad = 10;

		}

	}

}
