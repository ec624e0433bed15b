/*
 * Dresses the local avatar from the saved cap and cloth indices at start. It then waits each frame
 * until the lobby's main panel exists and, once, builds a random name from two text lists, shows
 * it on a name tag and puts a random digit in the match name field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Network;

public class localAvatarInfo : MonoBehaviour 
{
	public CheckEquipmentInfo netAvatars;
	public LobbyMainMenu lobbyMainMenu;

	public TextAsset nameListTXT;
	public TextAsset subNameListTXT;
	private string[] nameList;
	private int nameCnt;
	private string[] subNameList;
	private int subNameCnt;
	public string myname;
	private bool NListSetCompleted = false;
	public Text myNameTag;
	// Use this for initialization
	void Start () 
	{
		transform.FindChild("Equipment_1_1").GetComponent<SpriteRenderer>().sprite = netAvatars.Caps [Vars.capSerial];
		transform.FindChild("Equipment_1_0").GetComponent<SpriteRenderer>().sprite = netAvatars.Clothes [Vars.clothSerial];
	}
	// Update is called once per frame
	void Update () 
	{
		if (lobbyMainMenu == null) 
		{
			if (GameObject.Find ("MainPanel") != null)
				lobbyMainMenu = GameObject.Find ("MainPanel").GetComponent<LobbyMainMenu> ();
		} 
		else
		{
			if (!NListSetCompleted) 
			{
				setNameLists ();
			}
		}
	}
	/// <summary>
	/// Each list is split on newline, so a trailing newline adds an empty last entry that can be
	/// picked. Integer Random.Range excludes its upper bound, so every index stays in range.
	/// </summary>
	void setNameLists()
	{
		string[] nameOutputLines = nameListTXT.text.Split('\n');
		nameCnt = nameOutputLines.Length;
		nameList = new string[nameCnt];
		for(int i=0; i<nameCnt; i++)
		{
			nameList[i] = nameOutputLines[i];
		}
		string[] subNameOutputLines = subNameListTXT.text.Split('\n');
		subNameCnt = subNameOutputLines.Length;
		subNameList = new string[subNameCnt];
		for(int i=0; i<subNameCnt; i++)
		{
			subNameList[i] = subNameOutputLines[i];
		}
		lobbyMainMenu.matchNameInput.text = Random.Range (0, 9).ToString ();
		myname = nameList [Random.Range (0, nameCnt)] + subNameList [Random.Range (0, subNameCnt)];
		// Setting the flag stops Update from rebuilding the name on later frames.
		NListSetCompleted = true;
		myNameTag.text = myname;
	}
}
