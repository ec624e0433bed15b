/*
 * Holds song data for the whole game. On Start, the object survives scene loads, fills 36 file
 * names and sets default settings. It also starts a coroutine that reads each song's text file
 * from streaming assets into songs. songSetReady turns true when the coroutine ends, and only then
 * does Update watch tempSerial. A tempSerial in group 3 or 6 (for example 12 to 15) loads that
 * story scene once, as recorded in storyLoaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class playerData : MonoBehaviour
{ 
	private WWW w; //to read from .txt in StreamingAsset
	private string[] lines;
	public static Vars.music[] songs;
	private string[] names;
	public static bool songSetReady = false;
	public static bool[] storyLoaded = new bool[4];
	private int maxSerial;
	public static int tempSerial; //to control struct global
	public float noteSPD;
	public AudioClip[] songsClip;
	public int thatSerial;

	public static int tutorials;

	private IEnumerator LoadSongDatas()
	{
		for (int i = 0; i < maxSerial; i++) {
			// These eight indices are not read from file: they get fixed scores and mDiff 4, and
			// their name and artist stay null.
			if(i == 3 || i == 7 || i == 11 || i == 19 || i == 23 || i == 27 || i == 31 || i == 35)//dummy for stories
			{
				songs[i].mHighScore = 0;
				songs[i].mMaxScore = 1;
				songs[i].mDiff = 4;
				continue;
			}
			
			string sPath = Application.streamingAssetsPath + "/" + names[i] + ".txt";
			w = new WWW(sPath);
			// Yielding on the WWW waits for each request to finish, so files load in order, one at
			// a time.
			yield return w;
			lines = w.text.Split ('\n');
			// Each field is the text between the first and second colon on a fixed line: index 1
			// is the name, 2 artist, 5 BPM, 9 board set, 10 mDiff and 11 level.
			songs [i].mArtist = lines [2].Split (':').GetValue (1).ToString();
			songs [i].mBPM = int.Parse (lines [5].Split (':').GetValue (1).ToString ());								
			songs [i].mDiff = int.Parse (lines [10].Split (':').GetValue (1).ToString ());
			
			if(i < 40)
			{
				// The prefix is i/4 + 1 with a leading zero; for example, index 9 gives 03-
				// followed by the title.
				songs [i].mName = "0" + (i/4 + 1).ToString() +"-" + lines [1].Split (':').GetValue (1).ToString ();			
			}
			else
			{
				songs [i].mName = ((i-1)/3 + 1).ToString() +"-" + lines [1].Split (':').GetValue (1).ToString ();			
			}
			// Drops the name's last character, such as a carriage return left over after splitting
			// on newline.
			songs [i].mName = songs [i].mName.Substring(0,songs [i].mName.Length-1);
			songs [i].mLevel = int.Parse (lines [11].Split (':').GetValue (1).ToString ());
			songs [i].mBoardSet = lines [9].Split (':').GetValue (1).ToString ();
			songs [i].mHighScore = 0;
			songs [i].mMaxScore = 1;
			// The note count treats the first 14 lines as header, and every remaining line counts,
			// including an empty final line.
			songs [i].mNoteLength = lines.Length - 14;

		}
		//DB 로드 완료됨을 알림
		songSetReady = true;
		Debug.Log ("maxScore is " + songs[15].mDiff);
	}

	void Start () 
	{
		DontDestroyOnLoad (this.gameObject);
		
		tempSerial = 0; //temp num is 0.
		maxSerial = 36; //set maxNumber of songs
		names = new string[maxSerial];
		songs = new Vars.music[maxSerial];
		setSongNames ();
		// The coroutine continues over later frames, so songs can still be unfilled after Start
		// returns; songSetReady signals completion.
		StartCoroutine(LoadSongDatas());
		
		//init settings//
		Vars.offset = 0.15f;
		Vars.soundLevel = 0.7f;
		Vars.soundEffect = 0.5f;
		Vars.noteSpeed = 650;
		Vars.brightness = 0.7f;
		
		specialSettings(); //init song unlocked datas

	}

	// Update is called once per frame
	void Update () {
		if(songSetReady)
		{
			thatSerial = tempSerial;
			// Each storyLoaded flag makes its story load at most once.
			if(!storyLoaded[1] && tempSerial/4 == 3)
			{
				storyLoaded[1] = true;
				Invoke("loadStory1", 0.3f);
			}
			if(!storyLoaded[2] && tempSerial/4 == 6)
			{
				storyLoaded[2] = true;
				Invoke("loadStory2", 0.3f);
			}

		}
		noteSPD = Vars.noteSpeed;
	}
	void setSongNames ()
	{
		names [0] = "01-Cool Steel Breeze-easy";
		names [1] = "01-Cool Steel Breeze-normal";
		names [2] = "01-Cool Steel Breeze-hard";
		names [3] = "01-Cool Steel Breeze-nm";
		names [4] = "02-Odekake Biyori-easy";
		names [5] = "02-Odekake Biyori-normal";
		names [6] = "02-Odekake Biyori-hard";
		names [7] = "02-Odekake Biyori-nm";
		names [8] = "03-Caramel Koubou-easy";
		names [9] = "03-Caramel Koubou-normal";
		names [10] = "03-Caramel Koubou-hard";
		names [11] = "03-Caramel Koubou-nm";
		names [12] = "04-Harvest Festival-easy";
		names [13] = "04-Harvest Festival-normal";
		names [14] = "04-Harvest Festival-hard";
		names [15] = "04-Harvest Festival-nm";
		names [16] = "05-Sweet Sweet Cake-easy";
		names [17] = "05-Sweet Sweet Cake-normal";
		names [18] = "05-Sweet Sweet Cake-hard";
		names [19] = "05-Sweet Sweet Cake-nm";
		names [20] = "06-Life is a Party-easy";
		names [21] = "06-Life is a Party-normal";
		names [22] = "06-Life is a Party-hard";
		names [23] = "06-Life is a Party-nm";
		names [24] = "07-Yorokobi no Shiroimichi-easy";
		names [25] = "07-Yorokobi no Shiroimichi-normal";
		names [26] = "07-Yorokobi no Shiroimichi-hard";
		names [27] = "07-Yorokobi no Shiroimichi-nm";
		names [28] = "08-Shoka no Shasouyori-easy";
		names [29] = "08-Shoka no Shasouyori-normal";
		names [30] = "08-Shoka no Shasouyori-hard";
		names [31] = "08-Shoka no Shasouyori-nm";
		names [32] = "09-HaruKaze-easy";
		names [33] = "09-HaruKaze-normal";
		names [34] = "09-HaruKaze-hard";
		names [35] = "09-HaruKaze-nm";
	}
	
	void specialSettings ()
	{
		Vars.songUnlocked [0] = true;
		Vars.songUnlocked [1] = true;
		Vars.songUnlocked [3] = true;
	}

	void loadStory1 ()
	{
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 6;
		Story_controller_ver2.currentChapter = 1;
		Story_controller_ver2.whereToGo = 2;
	}
	void loadStory2 ()
	{
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 6;
		Story_controller_ver2.currentChapter = 2;
		Story_controller_ver2.whereToGo = 2;
	}

	/// <summary>
	/// Only true flags are written, as keys storyLoaded0 to storyLoaded3; a false flag leaves any
	/// stored key unchanged.
	/// </summary>
	public static void save()
	{
		for (int i = 0; i < 4; i++) 
		{
			if(storyLoaded[i])
			{
				PlayerPrefs.SetInt ("storyLoaded"+i, 1); //Unlock
			}
		}
	}

	private string getSongPath(int serial)
	{
		return names [serial];
	}
}
