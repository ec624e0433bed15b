/*
 * Shows both synced scores as text and, once the board's song is ready, eases a fill bar toward
 * the rival's share of the song's maximum score. Player objects write the SyncVar scores; the
 * host's bar follows player 2, and other peers follow player 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class networkCanvasInfo : NetworkBehaviour {
	[SyncVar] public float player1Score;
	[SyncVar] public float player2Score;
	public Text scoreText1;
	public Text scoreText2;
	public board_Controller myBoardController;
	public float maxScore;
	public float progress;
	public GameObject myRivalsProgressLine;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		scoreText1.text = player1Score.ToString();
		scoreText2.text = player2Score.ToString();

		if (!myBoardController.songSetReady) 
		{
			return;
		}
		maxScore = myBoardController.song.mMaxScore;
		if (isServer) {
			// Each frame moves progress 5% of the remaining gap: from 0 toward a ratio of 0.4 it
			// becomes 0.02, then 0.039.
			progress = Mathf.Lerp(progress, player2Score / maxScore,0.05f);
			if (progress > 0.0f)
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = progress;
			} 
			else if (progress <= 0.0f) 
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = 0.0f;
			}
			// This runs after the branches above, so a ratio past 1 still leaves the bar full.
			if (progress > 1.0f) 
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = 1.0f;
			}
		} else {
			progress = Mathf.Lerp(progress, player1Score / maxScore,0.05f);
			if (progress > 0.0f)
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = progress;
			} 
			else if (progress <= 0.0f) 
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = 0.0f;
			}
			if (progress > 1.0f) 
			{
				myRivalsProgressLine.GetComponent<Image> ().fillAmount = 1.0f;
			}
		}

	}
}
