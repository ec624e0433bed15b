using UnityEngine;

public class VolumeCtrl : MonoBehaviour {

	public int volumeType;
	// Use this for initialization
	void Start () {
		// Only volumeType 0 takes the saved sound level.
		if (volumeType == 0)
						GetComponent<AudioSource> ().volume = Vars.soundLevel;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
