using UnityEngine;

public class BGM_Ctrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Survives scene loads, so the music keeps playing between menu scenes; the copy that its
		// scene brings on a later visit goes.
		foreach (BGM_Ctrl other in FindObjectsOfType<BGM_Ctrl>())
			if (other != this && other.name == name) { Destroy(gameObject); return; }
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
