using AndroidAudioBypass;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8-9: the pause with its play menu, and the pieces of the play screen around the board.</summary>
public class PlayScreenTests : GameTest
{
	static readonly Vector3 PauseBox = new Vector3(8.5f, 4.4f, 0f);

	static void Click(Vector3 world)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), false);
		Engine.Step(1f / 60f);
	}

	static Touch TouchAt(int finger, Vector3 world, TouchPhase phase)
	{
		return new Touch(finger, Camera.main.WorldToScreenPoint(world), phase);
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	// A play menu button under the pause menu's buttons, shown only while paused.
	static Button_Menu MenuButton(Scenes.Board board, string name, int type, float x)
	{
		GameObject go = Child(name, board.timeOut.timeOutButtons.transform);
		go.transform.position = new Vector3(x, -2.5f, 0f);
		go.AddComponent<AudioSource>().clip = Scenes.BlankClip(name, 0.3f);
		Button_Menu button = go.AddComponent<Button_Menu>();
		button.myType = type;
		return button;
	}

	// A rank badge: hidden until its threshold, with a glow (child 0) that goes once its animation has played.
	static Animator Badge(string name)
	{
		GameObject go = new GameObject(name);
		Child("glow", go.transform).AddComponent<SpriteRenderer>();
		Animator animator = go.AddComponent<Animator>();
		animator.AddState("show", 1f);
		go.SetActive(false);
		return animator;
	}

	static score_Line_Anim ScoreLine(Scenes.Board board)
	{
		GameObject line = Scenes.UI("scoreLine", null, 2058, 20, new Vector3(0, 400, 0));
		GameObject pen = Child("pen", line.transform);
		pen.AddComponent<SpriteRenderer>();
		pen.transform.localPosition = new Vector3(-1029, 0, 0);
		score_Line_Anim s = line.AddComponent<score_Line_Anim>();
		s.myPen = pen;
		s.myBoardController = board.controller;
		s.rankD = Badge("rankD"); s.rankC = Badge("rankC"); s.rankB = Badge("rankB");
		s.rankA = Badge("rankA"); s.rankS = Badge("rankS"); s.rankPerfect = Badge("rankPerfect");
		return s;
	}

	// Two crowd sides at x -6 and 6, each with children HP1, HP2, SP1, SP2.
	static applauseManager Applause()
	{
		applauseManager a = new GameObject("applauseManager").AddComponent<applauseManager>();
		for (int s = 0; s < 2; s++)
		{
			a.side[s] = new GameObject("side" + s);
			a.side[s].transform.position = new Vector3(s == 0 ? -6f : 6f, -4f, 0f);
			foreach (string n in new[] { "HP1", "HP2", "SP1", "SP2" })
				Child(n, a.side[s].transform);
		}
		a.applauseEffect = new GameObject("applauseGlow");
		a.applauseEffect2 = Scenes.Prefab("applauseBurst");
		a.applauseEffect2.AddComponent<EffectSelfDestruct>();
		a.moveSPD = 4f;
		return a;
	}

	// The cells' pressed look: a camera canvas at plane distance 100 (z 90), a button over each cell.
	static Image[] PlayButtons(Scenes.Board board, Sprite up, Sprite down)
	{
		GameObject canvas = new GameObject("buttonCanvas");
		canvas.AddComponent<RectTransform>();
		canvas.transform.position = new Vector3(0f, 0f, 90f);
		canvas.transform.localScale = board.canvas.transform.localScale;
		Image[] buttons = new Image[24];
		for (int i = 0; i < 24; i++)
		{
			buttons[i] = Scenes.UI("play" + i, canvas.transform, 80, 80, board.cells[i].transform.localPosition).GetComponent<Image>();
			button_Play play = buttons[i].gameObject.AddComponent<button_Play>();
			play.unpressed = up;
			play.pressed = down;
		}
		return buttons;
	}

	// Touch effects: a tap burst, and a hold trail (child 0 "trail", child 1 the start burst).
	static Touch_Performance TouchEffects()
	{
		GameObject tap = Scenes.Prefab("tapBurst");
		tap.AddComponent<EffectSelfDestruct>();
		GameObject hold = Scenes.Prefab("holdFx");
		Child("trail", hold.transform).AddComponent<ParticleSystem>();
		GameObject startBurst = Child("startBurst", hold.transform);
		hold.AddComponent<ParticleSystem>();
		hold.AddComponent<EffectSelfDestruct>().enabled = false;
		hold.AddComponent<EffectCheckTouch>().myStartEffect = startBurst;
		Touch_Performance t = new GameObject("touchPerformance").AddComponent<Touch_Performance>();
		t.touch = tap;
		t.hold = hold;
		t.myCamera = Camera.main;
		return t;
	}

	[Fact]
	public void PauseStopsThePlayAndTheCountdownResumesItAndTheMenuRestarts()
	{
		Vars.noteSpeed = 1500;
		Scenes.Board board = Program.StartPlay(0);
		TimeOut timeOut = board.timeOut;
		Button_Menu restart = MenuButton(board, "restart", 1, -3f);
		MenuButton(board, "back", 0, 3f);
		AudioSource song = board.controller.GetComponent<AudioSource>();
		Run(4.2f);
		Assert.True(song.isPlaying);

		Click(PauseBox);
		Engine.Step(1f / 60f); // the board reads the pause a frame after TimeOut sets it
		Assert.Equal(1, timeOut.paused);
		Assert.Equal(1, board.controller.paused);
		Assert.False(song.isPlaying);
		Assert.Same(timeOut.timeOutSprite[1], timeOut.myTOButton.sprite);
		float songTime = board.controller.timeSinceSongStart;
		note_SelfCheck note = Object.FindObjectOfType<note_SelfCheck>();
		float noteTime = note.timeCnt;
		Run(1f);
		Assert.Equal(songTime, board.controller.timeSinceSongStart);
		Assert.Equal(noteTime, note.timeCnt);
		Assert.InRange(timeOut.myMask.color.a, 0.4f, 0.42f);
		Assert.True(restart.gameObject.activeInHierarchy);

		// The centre square starts the 3-2-1 countdown: the menu goes, the count shows.
		Click(Vector3.zero);
		Assert.Equal("3", timeOut.resumeCDText.text);
		Assert.Same(timeOut.resumeCDPics[3], timeOut.resumeCDPic.sprite);
		Assert.True(timeOut.resumeCDText.gameObject.activeSelf);
		Assert.False(restart.gameObject.activeInHierarchy);
		Run(1.5f);
		Assert.Equal("2", timeOut.resumeCDText.text);
		Assert.Same(timeOut.resumeCDPics[2], timeOut.resumeCDPic.sprite);
		Assert.Equal(1, timeOut.paused);
		Run(1.5f);
		Assert.Equal(0, timeOut.paused);
		Assert.False(timeOut.resumeCDPic.gameObject.activeSelf);
		Run(0.5f);
		Assert.True(song.isPlaying);
		Assert.True(board.controller.timeSinceSongStart > songTime);
		Assert.True(note.timeCnt > noteTime);
		Assert.True(timeOut.myMask.color.a <= 0f);
		Assert.Same(timeOut.timeOutSprite[0], timeOut.myTOButton.sprite);

		// Restart from the menu: its sound, then a second later Score is cleared and Loading asked for 3.
		Click(PauseBox);
		Run(0.5f);
		Score.score = 3000; Score.grade[0] = 3; Score.combo = 3; Score.tempCombo = 3;
		Click(new Vector3(-3f, -2.5f, 0f));
		Assert.Same(restart.GetComponent<AudioSource>().clip, Engine.OneShots[Engine.OneShots.Count - 1]);
		Click(PauseBox); // a press pending blocks the pause box
		Assert.Equal(0f, timeOut.resumingCountDown);
		Assert.Null(Program.LoadedScene);
		Run(1f);
		Assert.Equal("Loading", Program.LoadedScene);
		Assert.Equal(3, Loading_Manager.theSceneToLoad);
		Assert.Equal(0f, Score.score);
		Assert.Equal(0f, Score.grade[0]);
		Assert.Equal(0, Score.combo);
		Assert.Equal(0, Score.tempCombo);
	}

	[Fact]
	public void PlayScreenFollowsAPerfectPlay()
	{
		Scenes.Board board = Program.StartPlay(0);
		Vars.soundEffect = 0.6f;
		score_Line_Anim scoreLine = ScoreLine(board);
		Image progress = Scenes.UI("progressLine", null, 2058, 20, Vector3.zero).GetComponent<Image>();
		progress.gameObject.AddComponent<progress_Line_Anim>().myBoardController = board.controller;
		Text combo = new GameObject("combo").AddComponent<Text>();
		combo.gameObject.AddComponent<showCombo>();
		applauseManager applause = Applause();
		applauseAnim fan = applause.side[0].transform.GetChild(0).gameObject.AddComponent<applauseAnim>();
		Sprite up = Scenes.BlankSprite("cellUp"), down = Scenes.BlankSprite("cellDown");
		Image[] buttons = PlayButtons(board, up, down);
		TouchEffects();
		GameObject clap = new GameObject("clapSE");
		clap.AddComponent<AudioSource>();
		bypassSECtrol se = board.controller.gameObject.AddComponent<bypassSECtrol>();
		se.mySEs = new[] { board.sounds["perfectSE"].GetComponent<BypassAudioSource>(), board.sounds["goodSE"].GetComponent<BypassAudioSource>(),
			board.sounds["longNote"].GetComponent<BypassAudioSource>(), board.sounds["pull"].GetComponent<BypassAudioSource>(), clap.AddComponent<BypassAudioSource>() };
		GameObject allPerfect = board.controller.endingAnims[0];
		allPerfect.AddComponent<AudioSource>();
		endingSoundEffect ending = allPerfect.AddComponent<endingSoundEffect>();
		ending.SE = Scenes.BlankClip("allPerfectSE", 1f);

		Program.Player player = new Program.Player(0f);
		bool midHold = false;
		for (int frame = 0; frame < 60 * 30 && board.controller.timeSinceSongStart < 11.5f; frame++)
		{
			player.Touch();
			Engine.Step(1f / 60f);
			note_SelfCheck hold = System.Array.Find(Object.FindObjectsOfType<note_SelfCheck>(), n => n.buttonType == 2);
			if (midHold || hold == null || hold.timeCnt < Vars.noteSpeed / 1000f + 0.5f)
				continue;
			// Half way through the hold note on cell 14, held from its due time for a second.
			midHold = true;
			Assert.Same(down, buttons[14].sprite);
			Assert.Same(up, buttons[7].sprite);
			// The one trail not let go yet follows the held finger; the start burst is hidden in Game_Play.
			GameObject holdFx = System.Array.Find(Object.FindObjectsOfType<EffectCheckTouch>(), e => !e.GetComponent<EffectSelfDestruct>().enabled).gameObject;
			Assert.Equal(board.cells[14].transform.position.x, holdFx.transform.position.x, 3);
			Assert.Equal(board.cells[14].transform.position.y, holdFx.transform.position.y, 3);
			Assert.False(holdFx.transform.GetChild(1).gameObject.activeSelf);
			Assert.Null(GameObject.Find("tapBurst(Clone)"));
			Assert.Equal(board.controller.timeSinceSongStart / Scenes.SongLength, progress.fillAmount, 3);
			Assert.Equal("3", combo.text);
			float share = Score.score / playerData.songs[0].mMaxScore; // eased towards
			Assert.InRange(scoreLine.GetComponent<Image>().fillAmount, share * 0.8f, share);
			Assert.Equal(0.6f, board.sounds["perfectSE"].volume);
			Vars.soundEffect = 0.3f;
		}
		Assert.True(midHold);
		Assert.Equal("8", combo.text);
		Assert.Equal(1f, scoreLine.GetComponent<Image>().fillAmount);
		Assert.True(scoreLine.rankPerfect.gameObject.activeSelf);
		Assert.False(scoreLine.rankS.gameObject.activeSelf || scoreLine.rankD.gameObject.activeSelf);
		Assert.False(scoreLine.myPen.GetComponent<SpriteRenderer>().enabled);
		Assert.Contains(ending.SE, Engine.OneShots);
		Assert.Null(GameObject.Find("holdFx(Clone)"));
		foreach (BypassAudioSource source in se.mySEs)
			Assert.Equal(0.3f, source.m_volume);
		Assert.Equal(0.3f, board.sounds["perfectSE"].volume);
		Assert.Equal(0, applause.phase);
		Assert.False(applause.applauseEffect.activeSelf);
		Assert.NotEqual(0f, fan.transform.eulerAngles.z);
	}
}
