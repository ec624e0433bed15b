/*
 * Runs four setting sliders for music volume, effect volume, note speed and brightness, where each
 * knob's world x is the stored value. Start turns Vars into knob positions. Every Update while the
 * panel is at or below y 0 handles press, drag and release, then turns the knobs back into Vars,
 * so the knobs are what the values follow. A release over the offset button loads the Loading
 * scene.
 */
using UnityEngine;

public class setting_Ctrl : MonoBehaviour {

	public Camera myCamera;
	private Vector3 mousePos;
	public Button_Manager myButtonManager;
	public RectTransform myCanvasRectTransform;
	private Vector2 mousePosOnMyRect;
	public Transform[] settingSlides;
	/// <summary>
	/// Each entry runs from 0 at x -241.5 to 1 at x -232.4, at 9.10 world units per whole step.
	/// </summary>
	public float[] Volume;
	bool[] buttonpressed = new bool[4];
	public GameObject offsetButton;
	public float thatNoteSpeed;
	void Start () {

		Volume = new float[4];
		Volume[0] = Vars.soundLevel;
		Volume[1] = Vars.soundEffect;
		Debug.Log(Volume[0]);

		// Note speed is inverted, so 350 maps to 1 and 650 to 0. For 500, 1 - 150/300 = 0.5,
		// placing the knob at -241.5 + 0.5 * 9.10 = -236.95.
		Volume[2] = 1-(  Vars.noteSpeed - 350f )/ 300f;
		Volume[3] = Vars.brightness;


		settingSlides[0].position = new Vector3(-241.5f + Volume[0] * 9.10f, settingSlides[0].position.y, settingSlides[0].position.z);
		settingSlides[1].position = new Vector3(-241.5f + Volume[1] * 9.10f, settingSlides[1].position.y, settingSlides[1].position.z);
		settingSlides[2].position = new Vector3(Volume[2] * 9.10f + -241.5f, settingSlides[2].position.y, settingSlides[2].position.z);
		settingSlides[3].position = new Vector3(-241.5f + Volume[3] * 9.10f, settingSlides[3].position.y, settingSlides[3].position.z);


	}
	
	// Update is called once per frame
	void Update () {

		mousePos = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, 18.9f));
		thatNoteSpeed = Vars.noteSpeed;
		// Above y 0 all input is skipped, and so is the write back to Vars.
		if(transform.position.y > 0){return;}

		if(Input.GetMouseButtonDown(0))
		{
			if(mousePos.x >-231.5 && mousePos.x < -230.3 && mousePos.y > 4.8 && mousePos.y<6)
			{myButtonManager.isSetting = 0;myButtonManager.listOpened = false;myButtonManager.openPhase = 0;}

			for(int i = 0; i < 4; i+=1)
			{
				// A press within 5.3 units grabs the knob for dragging. Otherwise a press on its
				// row jumps it inside the track or nudges it 0.45 from an end zone.
				if(Vector3.Distance(mousePos, settingSlides[i].position) < 5.3)
				{buttonpressed[i] = true;}
				else if(Mathf.Abs(mousePos.y - settingSlides[i].position.y)<0.4)
				{
					if(mousePos.x < -232.5 && mousePos.x > -241.5)
					settingSlides[i].position = new Vector3(mousePos.x,settingSlides[i].position.y,settingSlides[i].position.z);
					else if(mousePos.x > -242.8 && mousePos.x < -242.3)
					{settingSlides[i].position = new Vector3(settingSlides[i].position.x-0.45f,settingSlides[i].position.y,settingSlides[i].position.z);}
					else if(mousePos.x > -231.8 && mousePos.x < -231.2)
					{settingSlides[i].position = new Vector3(settingSlides[i].position.x+0.45f,settingSlides[i].position.y,settingSlides[i].position.z);}
				}
			}

		}
		if(Input.GetMouseButton(0))
		{
			for(int i = 0; i < 4; i+=1)
			{
				if(buttonpressed[i])
				{
					settingSlides[i].position = new Vector3(mousePos.x,settingSlides[i].position.y,settingSlides[i].position.z);
				}
				// GetMouseButton is also true on the press frame, so jumps and nudges from above
				// are clamped to the track in that same frame.
				if(settingSlides[i].position.x < -241.5)
				{settingSlides[i].position = new Vector3(-241.5f,settingSlides[i].position.y,settingSlides[i].position.z);}
				else if(settingSlides[i].position.x > -232.5)
				{settingSlides[i].position = new Vector3(-232.4f,settingSlides[i].position.y,settingSlides[i].position.z);}
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			for(int i = 0; i < 4; i+=1)
			{buttonpressed[i] = false;}
				if(Vector3.Distance(offsetButton.transform.position,mousePos)<5.35f)
				{
					Application.LoadLevel("Loading");Loading_Manager.theSceneToLoad = 9;
                }
		}

		for(int i = 0; i < 4; i+=1)
		{
			Volume[i] = (settingSlides[i].position.x - -241.5f) /9.10f;
		}

        Vars.soundLevel = Volume[0];
		Vars.soundEffect = Volume[1];
		// This reverses the mapping in Start, so Volume 0.5 gives (1 - 0.5) * 300 + 350 = 500.
		Vars.noteSpeed = (1-Volume[2])*300f+350f;
		Vars.brightness = Volume[3];
		

	}
}
