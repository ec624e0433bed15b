/*
 * Runs one play session of a grid rhythm chart: it picks the song clip, background and chart file
 * for the entry selected in playerData, loads the chart asynchronously, then spawns note objects
 * onto a 24-cell board as the song clock reaches each note. Start reads settings, builds the chart
 * path and launches the LoadChart coroutine. LoadChart parses every note row into the notes table,
 * totals the maximum score, applies the board layout and sets songSetReady last. Update does
 * nothing until that flag is set; then it advances the song clock, keeps the AudioSource playing
 * or paused, and calls showButton every frame. After the clip ends it plays an ending animation
 * and loads the next scene, while showButton consumes notes in order through the shared tempNote
 * cursor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AndroidAudioBypass;



/// <summary>
/// Inspector-driven controller for the play scene; note prefabs, board cells and sprite lists are
/// assigned there and indexed by the selected song and difficulty.
/// </summary>
public class board_Controller : MonoBehaviour {

	public Text testText;
	int serials = 0;
	public GameObject myCanvas;

	public GameObject noteSample01;
	public GameObject noteSample02;
	public GameObject noteSample03;
	public GameObject noteSample04;
	public GameObject noteSample05;

	public GameObject transformHintSample;

	public GameObject flipSample;
	public GameObject flipBackSample;

	public GameObject transformingButton;

	public SpriteRenderer rank;
	/// <summary>
	/// Indexed by mDiff - 1, so it needs one sprite per difficulty 1 to 4.
	/// </summary>
	public Sprite[] rankSprites;

	public SpriteRenderer backgroundPic;
	/// <summary>
	/// Indexed by tempSerial / 4, the same index as the audio clip.
	/// </summary>
	public Sprite[] backPicList;

	string table;
	string note;

	/// <summary>
	/// Board cells stored row by row, six per row: index ± 1 moves one column and ± 6 moves one
	/// row, which every block walk and slide below relies on. LoadChart and case 4 assume 24
	/// entries.
	/// </summary>
	public GameObject[] temp;
	float px = -40f;
	int py = 18;
	int pz = -2;

	public Vars.music song;

	/// <summary>
	/// Row n holds chart row n as ints: column 0 is the note type, column 1 the cell index into
	/// temp, column 2 the hit time in milliseconds; the remaining columns depend on the type.
	/// Columns past the parsed fields stay 0.
	/// </summary>
	int[,] notes; //the notes for a map

	/// <summary>
	/// Starts as 14, the chart line where note rows begin; LoadChart reads from there, then
	/// subtracts 14 so it becomes the index of the next note for showButton to spawn.
	/// </summary>
	public int tempNote = 14;  

	TextAsset musicText;
	public string sPath; //for loading a txt's path
	public int noteLength; //note count
	string[] lines; //txt file for each lines

	string checkTime;

	Vector3 mousePos;
	Vector3 notePos;

	int amountAtSameTime = 2;
	int disBetweenButtons = 12;

	 //used for timing
	public float timeSinceSongStart = -1f;
	/// <summary>
	/// Any nonzero value pauses: the clock stops advancing and the AudioSource is paused every
	/// frame.
	/// </summary>
	public int paused = 0;

	/// <summary>
	/// Set only at the end of LoadChart; Update returns early until then, so no note is read before
	/// the table is filled.
	/// </summary>
	public bool songSetReady;

	/// <summary>
	/// Seconds summed over unpaused frames since the chart became ready; gates the lead-in at 2 s
	/// and audio start at 3 s.
	/// </summary>
	float waitAWhile;


	WWW w;

	/// <summary>
	/// Filled in Start from the first 12 clips of playerData.
	/// </summary>
	public AudioClip[] theSongs;

	/// <summary>
	/// Timing correction in seconds from Vars.offset; a larger value makes every note spawn later.
	/// </summary>
	float offset;

	/// <summary>
	/// One-shot flag so the ending animation is chosen only once.
	/// </summary>
	bool endingAnim;

	/// <summary>
	/// One-shot flag so the NM overlay is spawned only once.
	/// </summary>
	bool startingNM;

	public GameObject[] endingAnims;

	public GameObject NMAnim;
	GameObject tempNMAnim;

	playerData myPlayerData;

	//setting
	public BypassAudioSource[] soundEffectsBypass;

	float myVolume;
	float mySEVolume;

	/// <summary>
	/// Board layout string, one character per cell; '1' shows the cell.
	/// </summary>
	string boardSet;

	/// <summary>
	/// Coroutine started by Start. It fetches the chart text at sPath, parses noteLength rows
	/// starting at line tempNote, adds each row's score value to song.mMaxScore, and shows or hides
	/// each cell from the song's board layout. It sets songSetReady last.
	/// </summary>
	IEnumerator LoadChart()
	{
		Debug.Log(playerData.songs[playerData.tempSerial].mName + " length " + playerData.songs[playerData.tempSerial].mName.Length);
		// Reads the streaming-assets file through WWW, which also works where those files sit
		// inside a packaged build such as on Android.
		w = new WWW(sPath);
		yield return w;
		lines = w.text.Split('\n');
		for(int n = 0 ;  n < noteLength ; n ++)
		{

			// A missing line or a non-numeric field throws here, which ends the coroutine before
			// songSetReady is set; a row with more than 50 fields overruns the notes table.
			string[] setnote = lines [tempNote + n].Split (',');
			for (int i =0; i < setnote.Length; i ++) {
				notes [n, i] = int.Parse (setnote [i]);
			}

			// Types 1, 2 and 5 are one hit worth 1000; slides (6) earn 1000 per step count,
			// multi-taps (8) 1000 per tap in column 4; other types add nothing.
			if (notes [n, 0] == 1 || notes [n, 0] == 2 || notes [n, 0] == 5) {
				song.mMaxScore += 1000;
			} else if (notes [n, 0] == 6) {
				// Step counts sit in columns 5, 7, 9 and so on, and (fields - 3) / 2 of them are
				// read. Example: the 8-field row 6,c,t,16,3,2,2,1 reads columns 5 and 7 and adds
				// 1000 * (2 + 1) = 3000.
				for (int i = 0; i < (setnote.Length - 3) / 2; i++)
					song.mMaxScore += 1000 * notes [n, 3 + (i + 1) * 2];
			} else if (notes [n, 0] == 8) {
				song.mMaxScore += 1000 * notes [n, 4];
			}

		}

		boardSet = playerData.songs[playerData.tempSerial].mBoardSet;
		// boardSet needs at least 24 characters; '1' shows the cell image and anything else hides
		// it. Case 7 in showButton later toggles these same images.
		for (int i =0; i < 24; i ++) {
			if (boardSet [i] == '1') {
				temp [i].GetComponent<Image> ().enabled = true;
			} else {
				temp [i].GetComponent<Image> ().enabled = false;
			}
		}
		// Written back to the shared song entry so the ending check in Update divides by the total
		// just computed.
		playerData.songs [playerData.tempSerial].mMaxScore = song.mMaxScore;
		// Now 0, turning the line offset into the note cursor used by showButton.
		tempNote -= 14;


		song.mBPM = playerData.songs[playerData.tempSerial].mBPM;

		// Last step, so Update and showButton only ever see a fully parsed table.
		songSetReady = true;

	}


	/// <summary>
	/// Reads volume, brightness and offset, binds clip, background, difficulty badge and chart path
	/// for playerData.tempSerial, then starts LoadChart. The notes table is allocated here before
	/// the coroutine writes to it.
	/// </summary>
	void Start () {

		//setting
		myVolume = Vars.soundLevel;
		mySEVolume = Vars.soundEffect;
		GetComponent<AudioSource> ().volume = myVolume;

		backgroundPic.color = new Color (Vars.brightness, Vars.brightness, Vars.brightness, 1f);


		// Needs a GameObject named PlayerData carrying a playerData component, and at least 12
		// clips in both songsClip and theSongs.
		myPlayerData = GameObject.Find ("PlayerData").GetComponent<playerData> ();
		for ( int a = 0; a < 12; a++) {
			theSongs[a] = myPlayerData.songsClip[a];
		}

		testText.text = string.Empty;







		offset = Vars.offset;


		// Clip and background use tempSerial / 4, so four consecutive serials share one entry;
		// serials 8 to 11 all use index 2.
		if (playerData.tempSerial == 0) {
			GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial];
		} else {
			GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
		}
		noteLength = playerData.songs[playerData.tempSerial].mNoteLength ; //number of notes
		// Room for up to 50 comma-separated fields per chart row.
		notes = new int [(playerData.songs[playerData.tempSerial].mNoteLength) , 50] ; //berhaps the max number of notes

		backgroundPic.sprite = backPicList [playerData.tempSerial / 4];

		//set music difficulty
		rank.sprite = rankSprites [playerData.songs [playerData.tempSerial].mDiff - 1];
		// mDiff 1 to 4 selects the chart file suffix; any other value leaves sPath as set in the
		// inspector.
		if (playerData.songs [playerData.tempSerial].mDiff == 1) {
			sPath = Application.streamingAssetsPath + "/" + playerData.songs[playerData.tempSerial].mName + "-easy.txt"; 
		}
		else if (playerData.songs [playerData.tempSerial].mDiff == 2) {
			sPath = Application.streamingAssetsPath + "/" + playerData.songs[playerData.tempSerial].mName + "-normal.txt"; 
		}
		else if (playerData.songs [playerData.tempSerial].mDiff == 3) {
			sPath = Application.streamingAssetsPath + "/" + playerData.songs[playerData.tempSerial].mName + "-hard.txt"; 
		}
		else if (playerData.songs [playerData.tempSerial].mDiff == 4) {
			sPath = Application.streamingAssetsPath + "/" + playerData.songs[playerData.tempSerial].mName + "-nm.txt"; 
		}

		// Runs asynchronously; Update waits on songSetReady before doing anything.
		StartCoroutine (LoadChart ());

	}

	// Update is called once per frame
	void Update () {

		// Nothing runs, not even showButton, until the chart is parsed.
		if (!songSetReady) {
			return;
		}



		if (paused == 0) {


			//for NM animation
			if ( playerData.songs [playerData.tempSerial].mDiff == 4 && !startingNM ) { 

				// The NM overlay for difficulty 4 is spawned once and destroyed when the 2 s wait
				// below ends.
				startingNM = true;
				tempNMAnim = Instantiate (NMAnim, transform.position, transform.rotation) as GameObject;

			}

			waitAWhile += Time.deltaTime;
			// After a fixed 2 s delay, timeSinceSongStart climbs from -1 to 0 on frame time. This
			// gives about one more second of lead-in, during which notes due early can already
			// spawn.
			if (waitAWhile > 2) {

				if(tempNMAnim)
					Destroy (tempNMAnim);

				if (timeSinceSongStart < 0)
					timeSinceSongStart += Time.deltaTime; //to achieve wait for sound
				else{
					// Before the clip's last second the clock follows the AudioSource position.
					// Near and after the end it runs on frame time, so it can pass clip.length + 3
					// and end the session.
					if(timeSinceSongStart < GetComponent<AudioSource>().clip.length - 1 )
						timeSinceSongStart = GetComponent<AudioSource> ().time; //each interval, update time to smoothify time update (can use deltaTime but not smooth enough)
					else{
						timeSinceSongStart += Time.deltaTime;
					}
				}
			}

			// Audio starts once 3 s have passed, when the clock is near 0. The check repeats every
			// unpaused frame, so the source is started again whenever it is not playing before the
			// final second.
			if (waitAWhile > 3 && !GetComponent<AudioSource> ().isPlaying &&  timeSinceSongStart < GetComponent<AudioSource> ().clip.length - 1  ) {
				GetComponent<AudioSource>().PlayDelayed(0f);
			}

		} else {
		
			GetComponent<AudioSource> ().Pause(); //whenever pause, pause this

		}


		// Called even while paused; with the clock frozen, only notes that were already due can
		// spawn.
		showButton ();


		// Grade [0] spawns when grades 1 to 3 are all zero, [1] when grade 3 alone is zero, and
		// [2] when score over max score exceeds 0.7; otherwise no ending animation plays.
		if (timeSinceSongStart > GetComponent<AudioSource> ().clip.length && !endingAnim) {
			endingAnim = true;
			if ((int)(Score.grade [3] + Score.grade [2] + Score.grade [1])  == 0) {
				Instantiate (endingAnims [0], transform.position, transform.rotation);

			} else if ((int)(Score.grade [3])  == 0) {
				Instantiate (endingAnims [1], transform.position, transform.rotation);
			} else if ((Score.score / playerData.songs [playerData.tempSerial].mMaxScore) > 0.7) {
				Instantiate (endingAnims [2], transform.position, transform.rotation);

			}
		}

		// Three seconds after the clip ends, the high score is raised if beaten and the Loading
		// scene is requested with target scene 2.
		if (timeSinceSongStart > GetComponent<AudioSource> ().clip.length + 3) {
				if(Score.score > Score.highscore)
				{
					//alert new highscore
					Score.highscore = Score.score;
				}
			Application.LoadLevel("Loading");
			Loading_Manager.theSceneToLoad = 2;
			Book_Usage2.billing = true;
		}




	}
	
	/// <summary>
	/// Spawns at most two due notes per frame, in chart order, advancing tempNote past each one. A
	/// note spawns Vars.noteSpeed milliseconds before its hit time, so it has that long to
	/// approach.
	/// </summary>
	void showButton() {
		for (int a =0; a < 2; a++) {

			// Only the head row is tested, so a due note waits behind any earlier row that is not
			// yet due.
			if (tempNote >= noteLength)
				break; 
			// Example: at 1.5 s with noteSpeed 800 and offset 0.1, 1500 + 800 - 100 = 2200 exceeds
			// a hit time of 2000, so that note spawns now.
			if (timeSinceSongStart * 1000 + Vars.noteSpeed - offset * 1000 > notes [tempNote, 2]) {	
				// Default position is the cell's own spot; cases 4, 6 and 7 keep it.
				notePos = temp[notes[tempNote,1]].GetComponent<RectTransform>().localPosition;

				switch (notes [tempNote, 0]) {
				//////////////////////REGULAR
				case 1:
					
					// Position and footprint come from the cell's current transformation, which
					// case 3 may have enlarged.
					notePos = temp[notes[tempNote,1]].GetComponent<button_Transform>().getTransformEndPos();
					Vector2 noteSize = temp[notes[tempNote,1]].GetComponent<button_Transform>().getNoteSize();

					GameObject tempNote1 = Instantiate(noteSample01, transform.position, transform.rotation) as GameObject;
					tempNote1.transform.SetParent(myCanvas.transform, false);
					tempNote1.GetComponent<RectTransform>().localPosition = notePos;

					// Child 1 is scaled from child 0's size by the footprint in cells; a 2 by 3
					// footprint makes it twice as wide and three times as tall.
					tempNote1.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote1.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x * noteSize.x,tempNote1.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y* noteSize.y ) ;
					tempNote1.GetComponent<NoteBehavior>().xSize = noteSize.x ;
					tempNote1.GetComponent<NoteBehavior>().ySize = noteSize.y ;


					// The note counts as not displaced when its end position lies within 0.1 of
					// the cell's own position.
					if (Vector3.Distance(notePos, temp [notes [tempNote, 1]].GetComponent<RectTransform> ().localPosition) < 0.1f) {
						tempNote1.GetComponent<note_SelfCheck>().transformSuceeded = true;
					}



					// A hint note set on this cell by case 3 means a transformation is pending.
					// Each cell of the noteSize block is reset, walking in the stored transformDir
					// (1: +i +6j, 2: -i +6j, 3: +i -6j, 4: -i -6j), then both hint objects are
					// destroyed.
					if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote) { //change back size
						for (int i = 0; i < noteSize.x; i++) {
							for (int j = 0; j < noteSize.y; j ++) {
								if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 1) {
									temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 2) {
									temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 3) {
									temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 4) {
									temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								}  
							}
						}
						Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote);
						if(temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2)
							Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2);
					}

					break;
					//////////////////////HOLD
				case 2:
			
					notePos = temp[notes[tempNote,1]].GetComponent<button_Transform>().getTransformEndPos();
					Vector2 noteSize2 = temp[notes[tempNote,1]].GetComponent<button_Transform>().getNoteSize();

					GameObject tempNote2 = Instantiate(noteSample02, transform.position, transform.rotation) as GameObject;
					tempNote2.transform.SetParent(myCanvas.transform, false);
					tempNote2.GetComponent<RectTransform>().localPosition = notePos;

					// Unlike case 1, each child (1, 2, child 0 of 2, and 3) is scaled from its own
					// prefab size.
					tempNote2.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote2.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x * noteSize2.x,tempNote2.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y* noteSize2.y ) ;
					tempNote2.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote2.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta.x * noteSize2.x,tempNote2.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta.y* noteSize2.y ) ;
					tempNote2.transform.GetChild(2).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote2.transform.GetChild(2).GetChild(0).GetComponent<RectTransform>().sizeDelta.x * noteSize2.x,tempNote2.transform.GetChild(2).GetChild(0).GetComponent<RectTransform>().sizeDelta.y* noteSize2.y ) ;
					tempNote2.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote2.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta.x * noteSize2.x,tempNote2.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta.y* noteSize2.y ) ;

					tempNote2.GetComponent<NoteBehavior>().xSize = noteSize2.x ;
					tempNote2.GetComponent<NoteBehavior>().ySize = noteSize2.y ;

					// Life covers approach plus hold, with end time in column 3. Example: 2000 to
					// 3500 ms with noteSpeed 800 gives 1.5 + 0.8 = 2.3 s, and holdMaxTime 1.5 s.
					tempNote2.GetComponent<noteSelfDestruct>().life = (notes [tempNote, 3] - notes [tempNote, 2]) / 1000f + Vars.noteSpeed / 1000f;
					tempNote2.GetComponent<NoteBehavior>().holdMaxTime = (notes [tempNote, 3] - notes [tempNote, 2]) / 1000f;
					tempNote2.GetComponent<NoteBehavior>().holdTime = tempNote2.GetComponent<NoteBehavior>().holdMaxTime;

					tempNote2.GetComponent<note_SelfCheck>().buttonType = 2;


					if (Vector3.Distance(notePos, temp [notes [tempNote, 1]].GetComponent<RectTransform> ().localPosition) < 0.1f) {
						tempNote2.GetComponent<note_SelfCheck>().transformSuceeded = true;
					}


					if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote) { //change back size
						for (int i = 0; i < noteSize2.x; i++) {
							for (int j = 0; j < noteSize2.y; j ++) {
								if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 1) {
									temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 2) {
									temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 3) {
									temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 4) {
									temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								}  
							}
						}
						Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote);
						if(temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2)
							Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2);
					}



					break;
					//////////////////////TRANSFORMING//////////////////////////
				case 3:

					// Column 3 is the direction 1 to 4, columns 4 and 5 the width and height in
					// cells; beat is one beat of the song's BPM.
					float beat = 60 / song.mBPM;
					// Marks each cell of the block as following the origin from the note's time.
					// Example: origin 8, direction 1, 2 by 2 marks cells 8, 9, 14, 15. The origin
					// (i = 0, j = 0) is included and gets allowToEnlarge 0, overwritten with 2
					// below.
					for (int i = 0; i < notes [tempNote, 4]; i++) {
						for (int j = 0; j < notes [tempNote, 5]; j ++) {
							if (notes [tempNote, 3] == 1) {
								temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().myLeader = temp[notes[tempNote,1]].GetComponent<button_Transform>() ;
								temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().allowToEnlarge = 0 ;
								temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().myTransAccessStartTime = notes [tempNote, 2] ;
							} else if (notes [tempNote, 3] == 2) {
								temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().myLeader = temp[notes[tempNote,1]].GetComponent<button_Transform>() ;
								temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().allowToEnlarge = 0 ;
								temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().myTransAccessStartTime = notes [tempNote, 2] ;
							} else if (notes [tempNote, 3] == 3) {
								temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().myLeader = temp[notes[tempNote,1]].GetComponent<button_Transform>() ;
								temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().allowToEnlarge = 0;
								temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().myTransAccessStartTime = notes [tempNote, 2] ;
							} else if (notes [tempNote, 3] == 4) {
								temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().myLeader = temp[notes[tempNote,1]].GetComponent<button_Transform>() ;
								temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().allowToEnlarge = 0;
								temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().myTransAccessStartTime = notes [tempNote, 2] ;
							}

						}
					}


					transformingButton = temp[notes[tempNote,1]] ;



					GameObject tempNote3 = Instantiate(noteSample03, transform.position, transform.rotation) as GameObject; 
					// Called before getTransformEndPos below, which then supplies the hint's
					// position.
					temp[notes[tempNote,1]].GetComponent<button_Transform>().setMouseEndPos(notePos, notes [tempNote, 3], notes [tempNote, 4], notes [tempNote, 5]) ;
					temp[notes[tempNote,1]].GetComponent<button_Transform>().allowToEnlarge = 2 ;
					notePos = temp[notes[tempNote,1]].GetComponent<button_Transform>().getTransformEndPos();

						tempNote3.transform.SetParent(myCanvas.transform, false);
						tempNote3.GetComponent<RectTransform>().localPosition = notePos;
						tempNote3.GetComponent<note_SelfCheck>().transformSuceeded = true;
						tempNote3.GetComponent<noteSelfDestruct>().myTransAccessStartTime = notes [tempNote, 2] ; //for re-new transform status
						// Kept on the origin cell so a later note of type 1, 2, 4 or 8 there can
						// reset the block and destroy it.
						temp[notes[tempNote,1]].GetComponent<button_Transform>().myHintNote = tempNote3 ; //in button transform!!!!!




					// 80 units per cell. Directions 2 and 3 rotate by -90 and 90 degrees and swap
					// width and height, and 4 rotates 180. Direction 1 at 2 wide, 3 tall gives 160
					// by 240.
					if (notes [tempNote, 3] == 1) {
						tempNote3.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (notes [tempNote, 4] * 80, notes [tempNote, 5] * 80);
					} else if (notes [tempNote, 3] == 2) {
						tempNote3.GetComponent<RectTransform> ().Rotate (new  Vector3 (0, 0, -90));
						tempNote3.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (notes [tempNote, 5]*80, notes [tempNote, 4]*80);
					} else if (notes [tempNote, 3] == 3) {						
						tempNote3.GetComponent<RectTransform> ().Rotate (new  Vector3 (0, 0, 90));
						tempNote3.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (notes [tempNote, 5]*80, notes [tempNote, 4]*80); 
					} else if (notes [tempNote, 3] == 4) {						
						tempNote3.GetComponent<RectTransform> ().Rotate (new  Vector3 (0, 0, 180));
						tempNote3.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (notes [tempNote, 4]*80, notes [tempNote, 5]*80); 
					}  


					// Second hint at the cell's untransformed position, paced by the beat and kept
					// as myHintNote2 for the same cleanup.
					GameObject tempHint = Instantiate(transformHintSample, transform.position, transform.rotation) as GameObject;
					tempHint.transform.SetParent(myCanvas.transform, false);
					tempHint.GetComponent<RectTransform>().localPosition = temp[notes[tempNote,1]].GetComponent<RectTransform> ().localPosition;
					tempHint.GetComponent<transformHintSelfCheck>().myBeat = beat ;

					temp[notes[tempNote,1]].GetComponent<button_Transform>().myHintNote2 = tempHint ;

					break;

				// Reset note at the cell's own position. Unless the origin already holds -1, every
				// cell led by it is released with allowToEnlarge -1, scanning all 24 cells.
				case 4:
					GameObject tempNote4 = Instantiate(noteSample01, transform.position, transform.rotation) as GameObject;
					tempNote4.transform.SetParent(myCanvas.transform, false);
					tempNote4.GetComponent<RectTransform>().localPosition = notePos;

					//for super nodes (multinotes) that contains child sized (reset)
					if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().allowToEnlarge != -1) {
						for (int i = 0; i < 24; i ++) {
							if (temp [i].GetComponent<button_Transform> ().myLeader && temp [i].GetComponent<button_Transform> ().myLeader.gameObject == temp [notes [tempNote, 1]]) {
								temp [i].GetComponent<button_Transform> ().allowToEnlarge = -1;
							}
						}


					}


					// If hints remain they are destroyed and the note keeps its prefab flag;
					// otherwise it is flagged as succeeded.
					if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote) {
						if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2) {
							Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2);
						}
						Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote);
					} else {
						tempNote4.GetComponent<note_SelfCheck>().transformSuceeded = true;
					}

					break;
				// Placed and sized like case 1, but it is flagged as succeeded unconditionally,
				// leaves hint notes alone and enables resetBoard with the hit time.
				case 5:
					notePos = temp[notes[tempNote,1]].GetComponent<button_Transform>().getTransformEndPos();
					Vector2 noteSize5 = temp[notes[tempNote,1]].GetComponent<button_Transform>().getNoteSize();

					GameObject tempNote5 = Instantiate(noteSample01, transform.position, transform.rotation) as GameObject;
					tempNote5.transform.SetParent(myCanvas.transform, false);
					tempNote5.GetComponent<RectTransform>().localPosition = notePos;

					tempNote5.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(tempNote5.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x * noteSize5.x,tempNote5.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y* noteSize5.y ) ;
					tempNote5.GetComponent<NoteBehavior>().xSize = noteSize5.x ;
					tempNote5.GetComponent<NoteBehavior>().ySize = noteSize5.y ;

					tempNote5.GetComponent<resetBoard>().enabled = true;
					tempNote5.GetComponent<resetBoard>().myStartTime = notes[tempNote,2];
					tempNote5.GetComponent<note_SelfCheck>().transformSuceeded = true;




					break;

				case 6:
					GameObject tempNote6 = Instantiate(noteSample04, transform.position, transform.rotation) as GameObject;

					tempNote6.transform.SetParent(myCanvas.transform, false);
					// One slide step: four beats split into column 3 parts, so 16 gives
					// sixteenth-note steps.
					float beat3 = 60 / song.mBPM * 4 / notes[tempNote,3] ; //note :: 16
					tempNote6.GetComponent<RectTransform>().localPosition = notePos;

					// Lifetime covers column 5 steps of the first segment, plus 0.5 s and the
					// approach time.
					tempNote6.GetComponent<noteSelfDestruct>().life = 60000/ song.mBPM * 4 / notes[tempNote,3] * notes[tempNote,5] / 1000 + 0.5f + Vars.noteSpeed / 1000f ;

					tempNote6.GetComponent<note_SelfCheck>().buttonType = 6;
					tempNote6.GetComponent<note_SelfCheck>().transformSuceeded = true;


					// Speed is one cell (80 units) per step, scaled by this frame's deltaTime.
					tempNote6.GetComponent<SlideNoteBehavior>().setNote(80f / beat3 * Time.deltaTime , beat3) ;
					bool  slideTargetSet = false;
					int targetSerial = 1;
					int sumTarget = 7;

					// Segments are (direction, count) pairs from column 4: (4,5), (6,7) and so on,
					// ended by a zero count that unparsed columns supply. Example:
					// 6,c,t,16,3,2,2,1 gives two segments and targetCount 3, matching the 3000
					// added in LoadChart.
					int targetCount = notes[tempNote,sumTarget - 2];
					int slideTarget = 1;
					int slideCenter = notes[tempNote,1];


					while (!slideTargetSet) {
						if (notes [tempNote, sumTarget] == 0) {
							slideTargetSet = true ;
						} else {
							targetCount += notes [tempNote, sumTarget];
							targetSerial++;
							sumTarget  += 2;
						}
					}

					// Rewound to the first count column for the walk.
					sumTarget = 5;
					tempNote6.GetComponent<SlideNoteBehavior> ().maxTargetNum = targetCount ;

					for (int j = 0; j < targetSerial; j ++ ) {
						for (int i =0; i < notes[tempNote,sumTarget]; i ++) {

							// i is raised inside the body, so that pass still moves once: a first
							// count of 2 yields one step, and the example above sets targets 1 and
							// 2.
							if (j == 0 && i == 0) {
								i ++ ; //target in prev note-work as parent for the judging
							}


							// Each step moves slideCenter one cell through the 6-wide grid, and
							// the target records that cell's position and the step's direction.
							switch (notes [tempNote, sumTarget - 1]) {
							case 1:
								slideCenter -= 1;
								break;
							case 2:
								slideCenter -= 6;
								break;
							case 3:
								slideCenter += 1;
								break;
							case 4:
								slideCenter += 6;
								break;
							}

							tempNote6.GetComponent<SlideNoteBehavior>().setMoveTargets(slideTarget, temp[slideCenter].GetComponent<RectTransform>().localPosition, notes[tempNote,sumTarget - 1]);


							slideTarget ++ ;
						}
						sumTarget += 2;


					}



					break;

				// Toggles the cell's Image, the same flag set from boardSet. The matching effect
				// spawns at the cell's world position, not parented to the canvas, and is paced by
				// one beat.
				case 7:
					float beat2 = 60/ song.mBPM;
					GameObject tempEffect ;

					if (temp [notes [tempNote, 1]].GetComponent<Image> ().enabled == true) {
						tempEffect = (GameObject)Instantiate (flipSample, temp [notes [tempNote, 1]].transform.position, transform.rotation);
						tempEffect.GetComponent<flipEffect> ().beat = beat2;
						temp [notes [tempNote, 1]].GetComponent<Image> ().enabled = false;	
					} else {
						tempEffect = (GameObject)Instantiate (flipBackSample, temp [notes [tempNote, 1]].transform.position, transform.rotation);
						tempEffect.GetComponent<flipBackEffect>().beat = beat2;
						temp [notes [tempNote, 1]].GetComponent<Image> ().enabled = true;	
					}



					break;
				// Multi-tap: placement and hint cleanup as in case 1. Column 3 splits four beats
				// into steps, and column 4 is the tap count used for life, setNote and the 1000
				// points each counted in LoadChart.
				case 8:
					notePos = temp[notes[tempNote,1]].GetComponent<button_Transform>().getTransformEndPos();
					GameObject tempNote8 = Instantiate(noteSample05, transform.position, transform.rotation) as GameObject;

					tempNote8.transform.SetParent(myCanvas.transform, false);
					tempNote8.GetComponent<RectTransform>().localPosition = notePos;

					Vector2 noteSize8 = temp[notes[tempNote,1]].GetComponent<button_Transform>().getNoteSize();
					float beat4 = 60 / song.mBPM * 4 / notes[tempNote,3] ; //note :: 16
					tempNote8.GetComponent<RectTransform>().localPosition = notePos;

					tempNote8.GetComponent<noteSelfDestruct>().life = 60000/ song.mBPM * 4 / notes[tempNote,3] * notes[tempNote,4] / 1000 + 0.5f + Vars.noteSpeed / 1000f ;
					tempNote8.GetComponent<multiTapNote_Behavior>().setNote(beat4, notes[tempNote,4], noteSize8);

					if (Vector3.Distance(notePos, temp [notes [tempNote, 1]].GetComponent<RectTransform> ().localPosition) < 0.1f) {
						tempNote8.GetComponent<multiTapNote_Behavior> ().transFormSuceeded = true;
					}


					if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote) { //change back size
						for (int i = 0; i < noteSize8.x; i++) {
							for (int j = 0; j < noteSize8.y; j ++) {
								if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 1) {
									temp [notes [tempNote, 1] + i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 2) {
									temp [notes [tempNote, 1] - i + j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 3) {
									temp [notes [tempNote, 1] + i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								} else if (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().transformDir == 4) {
									temp [notes [tempNote, 1] - i - j * 6].GetComponent<button_Transform> ().lowerResetTransform ();
								}  
							}
						}
						Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote);
						if(temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2)
							Destroy (temp [notes [tempNote, 1]].GetComponent<button_Transform> ().myHintNote2);
					}



					break;

				}
				// Advanced only for a spawned note; a note not yet due is tested again next frame.
				tempNote ++ ;
			}

		}

	}

	void waitUntilStart () {
	}







}
