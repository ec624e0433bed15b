/*
 * Records tap timing for calibration: each accepted click stores its offset in seconds from the
 * metronome's "0" beat, once per four-beat cycle and up to eight times.
 */
using UnityEngine;

public class OffsetAdjust : MonoBehaviour {
	public Sprite unpressed;
	public Sprite pressed;
	public SpriteRenderer wave;
	public SpriteRenderer hint;
	public PlayMetronome _playaudio;


	public float[] hitTime = new float[8];
	public int howmanyTimes;
	bool ispressed;
	public bool PressOneTime;
	float hintStayTime = 0.2f;
	
	void Start () {
		hint.color = wave.color = Color.clear;
	}
	
	void Update () {
		// The wave fades out in 0.1 s, since alpha falls by 10 per second, while it grows
		// uniformly.
		wave.color = new Color(wave.color.r,wave.color.g,wave.color.b,wave.color.a-Time.deltaTime*10);
		wave.transform.localScale = new Vector3 (wave.transform.localScale.x + Time.deltaTime*10,  wave.transform.localScale.x + Time.deltaTime*10, 1);
		if(hint.color == Color.red)
		{
			hintStayTime -=  Time.deltaTime;
			if(hintStayTime <= 0)
			{
				hint.color = Color.clear;
				hintStayTime = 0.2f;
			}
		}
		if(!ispressed)
			GetComponent<SpriteRenderer>().sprite = unpressed;
		else
			GetComponent<SpriteRenderer>().sprite = pressed;
	}

	public void ShowWave(){
		wave.color = Color.white;
		wave.transform.localScale = Vector3.one;
	}
	public void ShowHint(){
		hint.color = Color.red;
	}
	
	void OnMouseDown(){
		if(_playaudio.played && _playaudio.beatCount % 4 == 0 && howmanyTimes < hitTime.Length && !PressOneTime)
		{
			// Before the "0" beat, hitTime already holds that beat, so early taps give negative
			// values: a tap at 3.15 s against 3200 ms gives -0.05.
			hitTime[howmanyTimes] = _playaudio._audio.time - _playaudio.hitTime/1000;
			Debug.Log (hitTime[howmanyTimes]);
			howmanyTimes++;
			ispressed = true;
			PressOneTime = true;
		}
		else if(_playaudio.played && _playaudio.beatCount % 4 == 1 && howmanyTimes < hitTime.Length && !PressOneTime)
		{
			// After the "0" beat, hitTime has moved 500 ms on, so 0.5 is added back: a tap at 3.25
			// s with hitTime 3700 gives 0.05.
			hitTime[howmanyTimes] = _playaudio._audio.time - _playaudio.hitTime/1000 + 0.5f;
			Debug.Log (hitTime[howmanyTimes]);
			howmanyTimes++;
			ispressed = true;
			PressOneTime = true;
		}
	}
	void OnMouseUp(){
		ispressed = false;
	}
}
