using UnityEngine;

public class BGM_Ctrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Survives scene loads, so the music keeps playing between menu scenes.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.loadedLevelName == "Frontpage" ||
			Application.loadedLevelName == "Main_List" ||
			Application.loadedLevelName == "Prologue"){
			GetComponent<AudioSource>().mute = false;
			GetComponent<AudioSource>().volume  = Vars.soundLevel;
		}else{
			// Muted elsewhere rather than stopped.
			GetComponent<AudioSource>().mute = true;
		}
	}
}
