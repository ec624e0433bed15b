using UnityEngine;

public class CheckTheScene : MonoBehaviour {
	bool played;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Removes this object on the list scenes, and on the loading scene once gameplay has been
		// reached.
		if(Application.loadedLevelName == "Main_List" || Application.loadedLevelName =="Song_List")
		{Destroy(gameObject);}

		if(Application.loadedLevelName == "Game_Play")
		{played = true;}

		if(played && Application.loadedLevelName == "Loading")
		{Destroy(gameObject);}


	}
}
