/*
 * Plays a results screen that counts each label up from zero to its value in Score, one label at a
 * time, with a counting sound while it runs. The field array holds the index of the label being
 * counted, and showScore advances it. A click jumps it to 7 to skip the count; a click at 7 plays
 * a sound and loads the song list one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreShow02 : MonoBehaviour
{
	public AudioClip countingSE, backSE;
	public GameObject[] texts;		// 7 Gameobjects; same with array 'grades'
									// [0]:온리, [1]:그레이트, [2]:좋아요, [3]:앗! //all serial based [int]
									// [4]:콤보, [5]:점수, [6]:하이스코어
	
	private int array = 0;
	private float timeCnt = 0;
	private int[] tempScore = new int[7];
	private Text[] grades = new Text[7];

	void Start() {
		for(int i = 0; i < 7; i++) {
			grades[i] = texts[i].GetComponent<Text>();
			grades[i].text = tempScore[i].ToString();
		}
	}
	void Update() {
		timeCnt += Time.deltaTime;
		showScore();
		if (Input.GetMouseButtonDown(0)) {
			if(array < 7)
			{
				array = 7; //결과 건너뜀
			}
			else if(array == 7)
			{
				GetComponent<AudioSource>().PlayOneShot(backSE);
				Invoke ("backToMenu", 1f);
			}
		}
	}

	IEnumerator wait()
	{
		array++;
		yield return new WaitForSeconds(1);
	}
	
	void showScore() { //Slot machine for count up
		// This runs at most once per 0.04 seconds, so grade counts rise by at most about 25 per
		// second.
		if(timeCnt < 0.04f) { return; }
		timeCnt = 0;
		if(array < 7 && !GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().PlayOneShot(countingSE);
		}
		if(array < 4) { 
			if(tempScore[array] < Score.grade[array]) { // [0] ~ [3]
				tempScore[array] += 1; 
				grades[array].text = tempScore[array].ToString();
			}
			else {
				array++; 
			}
		}
		else if(array == 4) 
		{ 
			if(tempScore[array] < Score.combo) {
				tempScore[array] += 1; 
				grades[array].text = tempScore[array].ToString();
			}
			else { 
				grades[array].text = Score.combo.ToString();
				array++; 
			}
		}
		else if(array == 5) { 
			if(tempScore[array] < Score.score) {
				// The step is a tenth of the score, with a minimum of 1. For example, 1234 steps
				// by 123 and overshoots to 1353 on the eleventh step; the next tick's else branch
				// then shows exactly 1234.
				tempScore[array] += (int)Mathf.Max(1f, Score.score/10f);
				grades[array].text = tempScore[array].ToString();
			}
			else {
				grades[array].text = ((int)Score.score).ToString();
				array++; 
			}
		}
		else if(array == 6) {
			grades[array].text = ((int)Score.highscore).ToString();
			array++; 
		}
	}
	
	void backToMenu () {
		Application.LoadLevel("Song_List");
	}
}
