/*
 * Runs the quick song-selection strip, which drops in while Book_Usage2 reports through timer a
 * press held over 0.5 s. Dragging moves the tags under tagLeader and snaps to one tag per
 * tagsInterval. tempSerial is the strip offset in tags, from 1 - maxSerial to 0. songNameSerial is
 * the song number reversed, maxSerial - 1 - song, which getSerial turns back. While the panel is
 * raised, everything is resynced from playerData.tempSerial so the strip opens on the current
 * song.
 */
using UnityEngine;

using UnityEngine.UI;




public class QSongSelection : MonoBehaviour {



	public RectTransform myCanvasRectTransform;



	private Vector2 mousePosOnMyRect;

	private Vector2 startMousePos;



	public Sprite[] tags;



	public GameObject songTagPrefab;

	public GameObject[] Songtags;



	public GameObject tagLeader;



	public float timer;



	public float deltaPosX;



	public int tempSerial;



	public float moveSPD;



	public Sprite[] songNames;



	public float tagsInterval;



	public int songNameSerial;



	public Image tempSongName;



	public Sprite[] countryTags;

	public Image tempCountryTag;



	public float scrollSPD;

	public float scrollLimit;



	public int maxSerial;



	private bool startSelecting;



	public diffChoices diffChoiceInMainCam;



	public int tempNameSerial;



	public AudioClip SEs;

	public float myVolume;





	void Start () {

		maxSerial = 9;

		myCanvasRectTransform = GetComponent<RectTransform>();



		// Twelve tags are built using a provisional maxSerial of 9. Locked songs get tags[12], so
		// tags needs thirteen sprites.
		Songtags = new GameObject[maxSerial + 3];

		for (int i = 0; i < maxSerial + 3; i++) {

			Songtags [i] = (GameObject)Instantiate (songTagPrefab, this.transform.position, this.transform.rotation);

			Songtags [i].transform.SetParent(this.transform.FindChild("main"));

			if (Vars.songUnlocked [i] == true) {

				Songtags [i].GetComponent<Image> ().sprite = tags [i];

			} else {

				Songtags [i].GetComponent<Image> ().sprite = tags [12];

			}

			Songtags [i].GetComponent<RectTransform> ().localPosition = new Vector3 (i * tagsInterval, 0f, 0f);

			Songtags [i].GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);



		}



		// maxSerial then becomes one past the highest unlocked song among the first nine, for
		// example 5 when song 4 is the last one unlocked.
		for (int j = 0; j < 9; j++) {

			if (Vars.songUnlocked [j] == true) {

				maxSerial = j + 1;

				Debug.Log (Vars.songUnlocked [j]);

			}

		}



		tempNameSerial = maxSerial - 1 - songNameSerial;

	}

	

	// Update is called once per frame

	void Update () {

		if (diffChoiceInMainCam.difficulty == 3) {

			return;

		}

		if (GetComponent<RectTransform> ().localPosition.y > 10f) {

			// For example, playerData.tempSerial 14 is song 3, which gives tempSerial -3,
			// deltaPosX -600 and, with maxSerial 9, songNameSerial 5; getSerial then returns 3.
			tempSerial = -playerData.tempSerial / 4;

			deltaPosX = tempSerial * 200;

			songNameSerial = maxSerial - 1 + tempSerial;

		}



		tempCountryTag.sprite = countryTags [(maxSerial - 1 - songNameSerial) / 3];



		RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvasRectTransform, Input.mousePosition, Camera.main, out mousePosOnMyRect);



		for (int i = 0; i < 12; i++) {

			// Tags fade with distance from the centre as 1 - |tag x + leader x| / 700, so a tag
			// 350 units away has alpha 0.5.
			Songtags [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f - Mathf.Abs(Songtags [i].GetComponent<RectTransform> ().localPosition.x + tagLeader.GetComponent<RectTransform> ().localPosition.x) / 700f);

		}



		// A release zeroes timer so the panel rises. If the panel is down, the drag is also added
		// to deltaPosX and snapped to a tag.
		if (Input.GetMouseButtonUp (0)) {

			timer = 0f;

			startSelecting = false;



			if (GetComponent<RectTransform> ().localPosition.y <= 1f) {

				deltaPosX = deltaPosX + (mousePosOnMyRect.x - startMousePos.x) * scrollSPD;

				if (deltaPosX >= 0f) {

					// Rounds to the nearest tag in both directions and then clamps to the range of
					// the unlocked songs. For example deltaPosX -310 with an interval of 200 gives -2.
					tempSerial = (int)(deltaPosX / tagsInterval + 0.5f);

				} else {

					tempSerial = (int)(deltaPosX / tagsInterval - 0.5f);

				}

				if (tempSerial > 0) {

					tempSerial = 0;

				} else if (tempSerial < 1 - maxSerial) {

					tempSerial = 1 - maxSerial;

				}

				deltaPosX = tempSerial * tagsInterval;

			}



		}

		if (Input.GetMouseButton(0) == true) {

			if (GetComponent<RectTransform> ().localPosition.y <= 1f) {

				if (startSelecting == false) {

					startMousePos = mousePosOnMyRect;

					startSelecting = true;

				}

				// The leader eases toward the committed offset plus the live drag and is held to
				// 80 units beyond the first and last tags; with maxSerial 9 that is -1680 to 80.
				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.Lerp (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (deltaPosX + (mousePosOnMyRect.x - startMousePos.x) * scrollSPD, 0f, 0f), moveSPD * Time.deltaTime / 2f);

				if (tagLeader.GetComponent<RectTransform> ().localPosition.x > 80f) {

					tagLeader.GetComponent<RectTransform> ().localPosition = new Vector3 (80f, 0f, 0f);

				} else if (tagLeader.GetComponent<RectTransform> ().localPosition.x < -200 * (maxSerial - 1) - 80) {

					tagLeader.GetComponent<RectTransform> ().localPosition = new Vector3 (-200 * (maxSerial - 1) - 80, 0f, 0f);

				}



				// The highlighted name rounds the live drag the same way and is clamped to
				// 0..maxSerial - 1. A tick plays each time the highlighted song changes.
				if ((mousePosOnMyRect.x - startMousePos.x) * scrollSPD > 0f) {

					songNameSerial = maxSerial - 1 + (tempSerial + (int)((mousePosOnMyRect.x - startMousePos.x) * scrollSPD / tagsInterval + 0.5f));

				} else {

					songNameSerial = maxSerial - 1 + (tempSerial + (int)((mousePosOnMyRect.x - startMousePos.x) * scrollSPD / tagsInterval - 0.5f));

				}



				if (songNameSerial > maxSerial - 1) {

					songNameSerial = maxSerial - 1;

				} else if (songNameSerial < 0) {

					songNameSerial = 0;

				}



				if (tempNameSerial != maxSerial - 1 - songNameSerial) {

					tempNameSerial = maxSerial - 1 - songNameSerial;

					this.GetComponent<AudioSource> ().PlayOneShot (SEs);

				}

				tempSongName.sprite = songNames [tempNameSerial];

			}

		} else {

			// With no press, the leader returns to the snapped tag, 100 times faster while the
			// panel is raised so it is already in place when the panel drops.
			if (GetComponent<RectTransform> ().localPosition.y > 10f) {

				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (tempSerial * tagsInterval, 0f, 0f), Time.deltaTime * moveSPD * 925f);

			}

			else {

				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (tempSerial * tagsInterval, 0f, 0f), Time.deltaTime * moveSPD * 9.25f);

			}

		}



		// The panel drops to y 0 while timer is over 0.5 and rises to y 12 otherwise; the y > 10
		// and y <= 1 checks above test for these two rest points.
		if (timer > 0.5) {

			this.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (this.GetComponent<RectTransform> ().localPosition, new Vector3 (0f, 0f, -25f), moveSPD * Time.deltaTime);

		} else {

			this.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (this.GetComponent<RectTransform> ().localPosition, new Vector3 (0f, 12f, -25f), moveSPD * Time.deltaTime / 1.5f);

		}

	}



	/// <summary>
	/// Song index of the highlighted tag, from 0 to maxSerial - 1.
	/// </summary>
	public int getSerial() {

		return maxSerial - 1 - songNameSerial;

	}

}
