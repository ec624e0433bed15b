/*
 * Score keeps run results in static fields that persist across scenes. ScoreShow copies them once,
 * in Start, into seven Text labels: the four grade counts, then combo, score and high score.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public static float score;
	public static float[] grade = new float[4];
	public static float highscore = 0;
	public static int combo = 0;
	public static int tempCombo = 0;
	void Start ()
	{
	}
	void Update ()
	{
	}
}

public class ScoreShow : MonoBehaviour
{
	public GameObject[] texts;
	public Text[] grades;
	void Start()
	{
		// Both arrays need at least seven entries, and index i selects which Score value goes to
		// that label.
		for(int i = 0; i < 7; i++) 
		{
			grades[i] = texts[i].GetComponent<Text>();
			if(i < 4)
			{
				grades[i].text = Score.grade[i].ToString();
			}
			else if(i == 4)
			{
				grades[i].text = Score.combo.ToString();
			}
			else if(i == 5)
			{
				grades[i].text = Score.score.ToString();
			}
			else if (i == 6)
			{
				grades[i].text = Score.highscore.ToString();
			}
		}
	}
	void FixedUpdate()
	{

	}
}
