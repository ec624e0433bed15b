using UnityEngine;

public class Cheating : MonoBehaviour {

	public int cheatingCnt;
	// Use this for initialization
	void Start () {
		cheatingCnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// More than 15 calls to cheating() set Vars.mNMEnabled[3]; this is rechecked every frame.
		if(cheatingCnt > 15){
			Vars.mNMEnabled[3] = true;
		}
	}

	public void cheating(){
		cheatingCnt++;
	}
}
