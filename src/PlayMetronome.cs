/*
 * Runs the calibration metronome. After a 3-second wait it plays the clip, and every 500 ms of
 * clip time from 1200 ms it advances beatCount, pulses the wave and shows the countdown 1, 0, 3,
 * 2. Once eight taps are in, it stops the clip and averages them. About a second later it stores
 * the average in Vars.offset and switches to test mode, which loops the clip and spawns test
 * notes.
 */
using UnityEngine;

public class PlayMetronome : MonoBehaviour {
	public OffsetAdjust _offsetadjust;
	public float hitTime = 1200;
	public TextMesh _explain;
	public GameObject manualcontrol;
	public TestOffset _testoffset;

	float readyTime;
	public TextMesh count;
	public int beatCount;
	public AudioSource _audio;
	public bool played;
	bool waitMoreTime;
	float timeToTest;
	float culculate;
	bool testTime ;

	// Use this for initialization
	void Start () {
		_audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(readyTime >= 3)
		{
			if(!_audio.isPlaying && !played && !testTime)
			{
				_audio.PlayDelayed(0);
				played = true;
			}
			else if(_audio.isPlaying && !testTime)
			{
				if(_audio.time > hitTime/1000 )
				{
					hitTime += 500;
					beatCount++;
					if(beatCount %4 == 0 )
					{
						// waitMoreTime is set on "1" beats while taps are missing, so the first
						// "0" beat after the eighth tap only clears it and averaging waits one
						// more cycle.
						if(_offsetadjust.howmanyTimes < 8)
						{
							waitMoreTime = true;
						}
					}
					else if(beatCount % 4 == 1)
					{
						if(_offsetadjust.howmanyTimes < 8)
						{
							_offsetadjust.ShowHint();
						}
						else if(!waitMoreTime)
						{
							_audio.Stop();
							foreach(float num in _offsetadjust.hitTime )
							{
								culculate += num;
							}
							culculate = culculate / _offsetadjust.hitTime.Length;
						}
						else
						{
							waitMoreTime = false;
						}
					}
					else
					{
						_offsetadjust.PressOneTime = false;
					}
					
					if(_offsetadjust.howmanyTimes == 8)
					{
						_explain.text = "請等待校準計算結果";
					}
					_offsetadjust.ShowWave();
					switch (beatCount % 4)
					{
					case 0: count.text = "1";break;
					case 1: count.text = "0";break;
					case 2: count.text = "3";break;
					case 3: count.text = "2";break;
					default:break;
					}
				}
			}
			else if(timeToTest > 1)
			{ 
				Vars.offset = culculate;
				_explain.text = "右下方秒數為此次校準計算結果\n可使用左下方按鍵進行測試\n也可手動點擊箭頭進行校準微調";
				_offsetadjust.gameObject.SetActive(false);
				manualcontrol.SetActive(true);
				testTime = true;
				hitTime = 1200;
				beatCount = 0;
				timeToTest = -1;
			}
			else if(timeToTest >= 0)
			{
				timeToTest += Time.deltaTime;
			}
		}
		else
		{
			readyTime += Time.deltaTime;
		}

		if(testTime)
		{
			if(!_audio.isPlaying){
				_audio.PlayDelayed(0);
			}
			else if(_audio.isPlaying)
			{
				// In test mode, beats fire early by the note travel time, shifted by the offset:
				// with noteSpeed 1000 and offset 0.05, the 1200 ms beat fires at 0.25 s.
				if(_audio.time + Vars.noteSpeed/1000 - Vars.offset > hitTime/1000 )
				{
					hitTime+=500;
					beatCount++;
					if(beatCount % 4 == 1 && beatCount != 1)
					{
						_testoffset.SpawnNote();
					}
				}
			}
		}
	}

	/// <summary>
	/// Jumps to test mode without averaging and leaves Vars.offset as it was; a timeToTest of -1
	/// keeps the delayed branch from applying culculate.
	/// </summary>
	public void  skip()
	{
		_offsetadjust.howmanyTimes = 8;
		_audio.Stop();
		_explain.text = "右下方秒數為此次校準計算結果\n可使用左下方按鍵進行測試\n也可手動點擊箭頭進行校準微調";
		_offsetadjust.gameObject.SetActive(false);
		manualcontrol.SetActive(true);
		testTime = true;
		hitTime = 1200;
		beatCount = 0;
		timeToTest = -1;
	}
}
