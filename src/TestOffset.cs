/*
 * Tests tap timing on one note. SpawnNote creates a note that shrinks from scale 3 to 0.65 and
 * turns -90 degrees over noteMaxTime seconds. A click on this object is graded by how far the
 * elapsed time is from noteMaxTime. Only the first click per note is graded, and the grade object
 * is removed after half a second.
 */
using UnityEngine;

public class TestOffset : MonoBehaviour {
	
	public GameObject note;
	public GameObject noteMiddle;
	public GameObject []judge;
	/* 
	 * judge[0] : perfect
	 * judge[1] : great
	 * judge[2] : good
	 * judge[3] : miss
	 */
	
	private float noteTime;
	private GameObject TheNote;
	private GameObject TheJudge;
	/// <summary>
	/// This is read once, when the component is created, so later changes to Vars.noteSpeed are
	/// ignored; a speed of 650 gives 0.65 seconds.
	/// </summary>
	private float noteMaxTime = Vars.noteSpeed / 1000f;
	private bool ispressed;
	
	private GameObject PerfectSE;
	private GameObject GoodSE;
	
	void Start()
	{
		PerfectSE = GameObject.FindGameObjectWithTag ("perfectSE");
		GoodSE = GameObject.FindGameObjectWithTag ("goodSE");
	}
	
	void Update()
	{
		if(TheNote != null)
		{
			noteTime += Time.deltaTime;
			TheNote.gameObject.transform.localScale = new Vector3(Mathf.Lerp(3,0.65f,noteTime/noteMaxTime),
			                                                      Mathf.Lerp(3,0.65f,noteTime/noteMaxTime),
			                                                      1);
			TheNote.gameObject.transform.eulerAngles = new Vector3(0,0,Mathf.Lerp(0,-90,noteTime/noteMaxTime));
		}
	}
	// Call "SpawnNote()" function for generating note from Game Controller
	public void SpawnNote()								
	{
		ispressed = false;
		noteTime = 0;
		TheNote = Instantiate(note,transform.position, transform.rotation) as GameObject;
		
		// The note lives until 0.38 s past its target time, which is the edge of the widest
		// window.
		Destroy (TheNote, noteMaxTime + 0.38f);
	}
	
	void OnMouseDown()									// Check for proper timing when it touched
	{
		// Windows are tested from narrowest to widest: 0.08 s gives judge[0], 0.18 s judge[1],
		// 0.28 s judge[2] and 0.38 s judge[3]. For example, a tap 0.1 s late fails the first test
		// and gets judge[1].
		if(noteTime > noteMaxTime - 0.08f && noteTime < noteMaxTime + 0.08f && ispressed == false)
		{
			TheJudge = Instantiate(judge[0],transform.position, transform.rotation) as GameObject;
			ispressed = true;
			PerfectSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
		}
		else if(noteTime > noteMaxTime - 0.18f && noteTime < noteMaxTime + 0.18f && ispressed == false)
		{
			TheJudge = Instantiate(judge[1],transform.position, transform.rotation) as GameObject;
			ispressed = true;
			PerfectSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
		}
		else if(noteTime > noteMaxTime - 0.28f && noteTime < noteMaxTime + 0.28f && ispressed == false)
		{
			TheJudge = Instantiate(judge[2],transform.position, transform.rotation) as GameObject;
			ispressed = true;
			GoodSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
		}
		else if(noteTime > noteMaxTime - 0.38f && noteTime < noteMaxTime + 0.38f && ispressed == false)
		{
			TheJudge = Instantiate(judge[3],transform.position, transform.rotation) as GameObject;
			ispressed = true;
		}
		if(TheJudge != null)
		{
			Destroy (TheJudge, 0.5f);
		}
	}
}
