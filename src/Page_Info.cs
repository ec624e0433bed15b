/*
 * Renders one book page for song mySongSerial: its name, picture, high-score percentage, clear
 * seal, achievement, level icons for the first three difficulties, and an NM overlay that fades in
 * while the difficulty chooser is at 3. Book_Usage2 sets mySongSerial and myTurn, and the start
 * lamp follows its getToStartPhase.
 */
using UnityEngine;

using UnityEngine.UI;



public class Page_Info : MonoBehaviour {

	public int mySongSerial;



	public Text testText;



	public SpriteRenderer startLight;

	public Sprite[] lights;



	public Book_Usage2 myBook;



	public Text scoreText;



	public SpriteRenderer songName;

	public Sprite[] songNames;



	public SpriteRenderer clearSeal;



	public SpriteRenderer achievementPic;

	public Sprite[] achievementPics;



	public SpriteRenderer equipmentHint;

	public Sprite[] equipmentHints;



	public bool myTurn;



	public bool mark;



	private int tempSongSerial;



	public SpriteRenderer SongPic;

	public Sprite[] SongPics;



	public GameObject normalDiffIcons;

	public Image[] diffSerial;

	public Sprite[] diffSerials;



	[Header("NM Reference")]

	public SpriteRenderer NMIcon;

	public GameObject NMBGP;



	private float tempAlpha;



	void Start () {

		myTurn = true;

		if (Vars.mNMEnabled [playerData.tempSerial / 4]) {

			if (normalDiffIcons.GetComponent<diffChoices> ().difficulty == 3) {

				normalDiffIcons.SetActive (false);

			}

		}

	}



	void Update()

	{

		// Score data is read for this page's song at the difficulty of the current selection;
		// mySongSerial 2 with mDiff 2 reads entry 2 * 4 + 2 - 1 = 9.
		tempSongSerial = mySongSerial * 4 + playerData.songs [playerData.tempSerial].mDiff - 1;

		if (mark == true) {

			Debug.Log (tempSongSerial);

		}



		if (Vars.mNMEnabled [mySongSerial]) {

			NMIcon.enabled = true;

			if (normalDiffIcons.GetComponent<diffChoices> ().difficulty == 3) {

				// Fades the five NMBGP children at 4 per second. Once the alpha passes 1 or drops
				// below 0 it is pinned at 1.1 or -0.1, which stops the fade, and when fully faded
				// in, child 2 pulses through PingPong.
				if (tempAlpha <= 1f) {

					tempAlpha += Time.deltaTime * 4;

					for (int i = 0; i < 5; i++) {

						NMBGP.transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, tempAlpha);

					}

				} else {

					tempAlpha = 1.1f;

					NMBGP.transform.GetChild (2).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, Mathf.PingPong (Time.time, 1f));

				}

			} else {

				if (tempAlpha >= 0f) {

					tempAlpha -= Time.deltaTime * 4;

					for (int i = 0; i < 5; i++) {

						NMBGP.transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, tempAlpha);

					}

				} else {

					tempAlpha = -0.1f;

				}

			}

		} else {

			normalDiffIcons.SetActive (true);

			NMIcon.enabled = false;

			for (int i = 0; i < 5; i++) {

				NMBGP.transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);

			}

		}



		testText.text = mySongSerial.ToString ();



		// Two decimals, so a ratio of 0.8543 shows as 85.43%.
		scoreText.text = ((playerData.songs [tempSongSerial].mHighScore / playerData.songs[tempSongSerial].mMaxScore) * 100).ToString("f2") + "%";



		songName.sprite = songNames [mySongSerial];



		SongPic.sprite = SongPics [mySongSerial];



		if (playerData.songs [tempSongSerial].mHighScore / playerData.songs [tempSongSerial].mMaxScore > 0.6f) {

			clearSeal.enabled = true;

		} else {

			clearSeal.enabled = false;

		}



		if (playerData.songs [tempSongSerial].mAchievement > 0) {

			achievementPic.enabled = true;

			// mAchievement counts from 1 into achievementPics, and 0 hides the picture.
			achievementPic.sprite = achievementPics [playerData.songs [tempSongSerial].mAchievement - 1];

		} else {

			achievementPic.enabled = false;

		}



		for (int i = 0; i < 3; i++) {

			diffSerial [i].sprite = diffSerials [playerData.songs [mySongSerial * 4 + i].mLevel];

		}



		if (myBook.getToStartPhase > 0) {

			startLight.enabled = true;

		} else {

			startLight.enabled = false;

		}

		// The lamp sprite follows the selected difficulty, tempSerial % 4.
		startLight.sprite = lights [playerData.tempSerial % 4];

		if (myTurn == false) {

			return;

		}



	}



}
