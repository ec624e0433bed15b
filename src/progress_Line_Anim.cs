using UnityEngine;

public class progress_Line_Anim : MonoBehaviour {

	public AudioClip mySong;
	public board_Controller myBoardController;
	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
		// Fill is song time over clip length; 30 s into a 120 s clip gives 0.25.
		GetComponent<UnityEngine.UI.Image> ().fillAmount = myBoardController.timeSinceSongStart / myBoardController.GetComponent<AudioSource>().clip.length;
		}
}
