/*
 * Counts unpaused seconds using the TimeOut found by tag; once the count passes life, miss
 * schedules des half a second later, and des destroys the GameObject.
 */
using UnityEngine;

public class noteSelfDestruct : MonoBehaviour {
	float timePassed;
	public TimeOut gameTimeOut;
	public int paused;
	public float life = 1.0f;
	public int myTransAccessStartTime;

	// Use this for initialization
	void Start () {
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();
	}
	
	// Update is called once per frame
	void Update () {
		paused = gameTimeOut.paused;
		if (paused != 1) {
						timePassed += Time.deltaTime;
				}
				
		if (timePassed > life) {
			miss ();
				}
	}

	void miss(){

		Invoke ("des", 0.5f);
	}

	void des(){
		Destroy (gameObject);
	}
}
