/*
 * Shows a random line from a text asset in a dialog once the player has been idle. A touch, a held
 * mouse button or a blocking view state resets the idle timer. After idleCountDown seconds a line
 * appears, and it is swapped for another every so often until a touch or click hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class gossipsCtrl : MonoBehaviour {

	public TextAsset gossipsListTXT;
	private int gossipsCnt;
	private string[] gossipsList;
	private float timer;

	public GameObject myDialog;
	public Text myText;
	public float idleCountDown;
	public float idleInterval;
    public Image songPicInCollection;
    public Book_Anim_MList myBook;

	// Use this for initialization
	void Start () {
		setGossipsLists();
		myDialog.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

        if (songPicInCollection.color.a > 0 || myBook.selectedBook == 1 || transform.position.x < -3) { timer = 0; }
        if (Input.touchCount > 0 || Input.GetMouseButton(0) )
		{timer = 0;}
		else
		{
			timer += Time.deltaTime;
			if(timer > idleCountDown && !myDialog.active)
			{
				myText.text = gossipsList[Random.Range(0,gossipsCnt)];
				myDialog.SetActive(true);
			}
			if(timer > idleCountDown + idleInterval)
			{
				myText.text = gossipsList[Random.Range(0,gossipsCnt)];
				// Resetting to 2.1 instead of zero shortens later waits. With idleCountDown 3 and
				// idleInterval 5, the first swap comes at 8 seconds and each later one 5.9 seconds
				// apart.
				timer=2.1f;
			}
		}
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
		{
			myDialog.SetActive(false);
		}
		}

	void setGossipsLists()
	{
		// A trailing newline in the asset yields an empty last entry, which can be picked like any
		// other.
		string[] tempArray = gossipsListTXT.text.Split("\n"[0]);
		gossipsCnt = tempArray.Length;
		gossipsList = new string[gossipsCnt];
		for(int i = 0; i<gossipsCnt;i+=1)
		{
			gossipsList[i] = tempArray[i];
		}
	}
}
