/*
 * Pages through tutorials, where each child of the selected prefab is one page whose TutorialVars
 * holds a title, text lines and pictures. TutorialControl shows the page at childNum, cycles its
 * pictures every two seconds, and hides the previous or next arrow at either end. Clicks or
 * SetChildNum change the page. A click past the last page loads the loading scene once and chooses
 * the next scene from static fields.
 */
using UnityEngine;

public class TutorialVars : MonoBehaviour
{
	public Sprite[] tutorialPic;
	public string tutorialTitle;
	public string[] tutorialText;
}

public class TutorialControl : MonoBehaviour
{
	public GameObject[] tutorialPrefab;
	public static int currentTutorial = 0;
	public static int tutorialReturnScene;
	public static bool fromSongList;
	public SpriteRenderer tutorialPic;
	public TextMesh tutorialTitle;
	public TextMesh tutorialText;
	public TextMesh pageText;
	public GameObject previous;
	public GameObject next;
	
	private TutorialVars _tutorial;

	private float changePicTime;
	private int picNum;
	private int childNum;
	private bool returning;
	
	void Start ()
	{
		if(childNum == 0)
		{
			previous.SetActive(false);
		}
		else
		{
			previous.SetActive(true);
		}
		if(childNum == tutorialPrefab[currentTutorial].transform.childCount - 1)
		{
			next.SetActive(false);
		}
		else
		{
			next.SetActive(true);
		}
		if(childNum < tutorialPrefab[currentTutorial].transform.childCount)
		{
			GetTutorialPart();
		}
	}	
	
	void Update()
	{
		changePicTime += Time.deltaTime;
		// After a click past the last page, childNum equals the page count, so the counter is
		// clamped to show, for example, 5/5 rather than 6/5.
		if(childNum+1 > tutorialPrefab[currentTutorial].transform.childCount)
		{
			pageText.text = tutorialPrefab[currentTutorial].transform.childCount.ToString () + "/"
				+ tutorialPrefab[currentTutorial].transform.childCount.ToString();
		}
		else
		{
			pageText.text = (childNum+1).ToString () + "/"
				+ tutorialPrefab[currentTutorial].transform.childCount.ToString();
		}
		if(changePicTime > 2)
		{
			changePicTime = 0;
			picNum++;
			// The index wraps to the first picture, so a page with three pictures shows 0, 1, 2, 0
			// and so on.
			if(picNum >= _tutorial.tutorialPic.Length)
			{
				picNum = 0;
			}
			tutorialPic.sprite = _tutorial.tutorialPic[picNum];
		}
	}

	void GetTutorialPart() //클릭할 때마다 다음 튜토리얼로 넘어가기 위해 정보 갱신
	{
		_tutorial = tutorialPrefab[currentTutorial].transform.GetChild(childNum).
				GetComponent<TutorialVars>();
		tutorialTitle.text = _tutorial.tutorialTitle;
		tutorialText.text = string.Empty;
		foreach (string x in _tutorial.tutorialText)
		{
			tutorialText.text = tutorialText.text + x + "\n";
		}
		tutorialPic.sprite = _tutorial.tutorialPic[picNum];

	}

	/// <summary>
	/// i is an offset added to the page index, such as -1 for the previous page, and picture
	/// cycling restarts at the first picture.
	/// </summary>
	public void SetChildNum(int i)
	{
		childNum += i;
		if(childNum <= 0)
		{
			previous.SetActive(false);
		}
		else
		{
			previous.SetActive(true);
		}
		if(childNum >= tutorialPrefab[currentTutorial].transform.childCount - 1)
		{
			next.SetActive(false);
		}
		else
		{
			next.SetActive(true);
		}
		changePicTime = 0;
		picNum = 0;
		GetTutorialPart();

	}

	void OnMouseDown()
	{
		childNum++;
		if(childNum <= 0)
		{
			previous.SetActive(false);
		}
		else
		{
			previous.SetActive(true);
		}
		if(childNum >= tutorialPrefab[currentTutorial].transform.childCount - 1)
		{
			next.SetActive(false);
		}
		else
		{
			next.SetActive(true);
		}
		if(childNum < tutorialPrefab[currentTutorial].transform.childCount)
		{
			changePicTime = 0;
			picNum = 0;
			GetTutorialPart();
		}
		else
		{
			// returning stops further clicks from starting the scene load again.
			if(!returning)
			{
				SceneReturn();
				returning = true;
			}
		}
	}

	void SceneReturn()
	{
		Application.LoadLevelAsync("Loading");
		Vars.tutorialUnlocked[currentTutorial] = true;
		// While tutorials remain for a song chosen from the list, each return queues the next one.
		// For example, with mDiff 3 and tutorials 2, the count drops to 1 and currentTutorial
		// becomes 2. When the count reaches 0, the return scene becomes 3 and the flag is cleared.
		if(fromSongList && playerData.tutorials > 0)
		{
			Loading_Manager.theSceneToLoad = 10;
			playerData.tutorials--;
			currentTutorial = playerData.songs[playerData.tempSerial].mDiff - playerData.tutorials ;
			if(playerData.tutorials == 0)
			{
				tutorialReturnScene = 3;
				fromSongList = false;
			}
		}
		else
		{
			if(fromSongList)
			{
				fromSongList = false;
				tutorialReturnScene = 3;
			}
			Loading_Manager.theSceneToLoad = tutorialReturnScene;
		}

	}
}
