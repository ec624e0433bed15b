using UnityEngine;

public class SongListBGM : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The preview loops only while this mesh shows the UV02 material instance, and is stopped
		// otherwise.
		if (this.GetComponent<SkinnedMeshRenderer> ().material.name == "UV02 (Instance)") {
			if (!this.GetComponent<AudioSource> ().isPlaying) {
				this.GetComponent<AudioSource> ().Play ();
			}
		} else {
			this.GetComponent<AudioSource> ().Stop ();
		}
	}
}
