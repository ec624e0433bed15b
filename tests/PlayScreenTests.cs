/*
 * Drives the play screen of a started play with the test engine's mouse and touch input, in fixed
 * 1/60 s steps, then asserts on the components' public fields. The builders below attach parts of
 * the screen to the board that Program.StartPlay returns and wire them to its controller and
 * TimeOut. These parts are the menu buttons, the score line with its rank badges, the applause
 * sides, the cell buttons and the touch effects. Each test starts the play first and then builds
 * only what it needs. Static state such as Score, Button_Menu.pressed, Vars.soundEffect and
 * Engine.OneShots is set and read directly, so the order of steps inside a test matters.
 */
using AndroidAudioBypass;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The pause with its play menu, and the pieces of the play screen around the board.</summary>
public class PlayScreenTests : GameTest
{
	/// <summary>
	/// A world point inside the pause box. A click here pauses, a second click while paused starts
	/// the resume count, and a menu press that is pending blocks it.
	/// </summary>
	static readonly Vector3 PauseBox = new Vector3(8.5f, 4.4f, 0f);

	/// <summary>
	/// Holds the press for one frame and the release for one frame at the same screen point, so
	/// every click advances time by 2/60 s.
	/// </summary>
	static void Click(Vector3 world)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), false);
		Engine.Step(1f / 60f);
	}

	/// <summary>
	/// Compares two vectors within a thousandth of a unit and puts both in the failure message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " is not " + actual);
	}

	/// <summary>
	/// The touch's screen position is taken from the world point through the main camera, so it
	/// lines up with what the tests click.
	/// </summary>
	static Touch TouchAt(int finger, Vector3 world, TouchPhase phase)
	{
		return new Touch(finger, Camera.main.WorldToScreenPoint(world), phase);
	}

	/// <summary>
	/// Sets exactly these touches for one frame, then steps. Called with no touches, it gives the
	/// frame an empty touch list.
	/// </summary>
	static void Frame(params Touch[] touches)
	{
		Engine.SetTouches(touches);
		Engine.Step(1f / 60f);
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local transform, which starts at identity, so it
		// sits on its parent until it is moved.
		go.transform.SetParent(parent, false);
		return go;
	}

	// A play menu button under the pause menu's buttons, shown only while paused.
	static Button_Menu MenuButton(Scenes.Board board, string name, int type, float x)
	{
		// Parented under timeOutButtons, so activeInHierarchy follows that group. The x value
		// places the button for clicks at (x, -2.5).
		GameObject go = Child(name, board.timeOut.timeOutButtons.transform);
		go.transform.position = new Vector3(x, -2.5f, 0f);
		// The tests look for this 0.3 s clip in Engine.OneShots to see that the button was
		// pressed.
		go.AddComponent<AudioSource>().clip = Scenes.BlankClip(name, 0.3f);
		Button_Menu button = go.AddComponent<Button_Menu>();
		// The tests see type 1 send Loading to scene 3 and type 0 send it to scene 2.
		button.myType = type;
		return button;
	}

	// A rank badge: hidden until its threshold, with a glow (child 0) that goes once its animation has played.
	static Animator Badge(string name)
	{
		GameObject go = new GameObject(name);
		Child("glow", go.transform).AddComponent<SpriteRenderer>();
		// The single 1 s state is what the score line waits out before it leaves a badge.
		go.AddComponent<Animator>().AddState("show", 1f);
		go.SetActive(false);
		return go.GetComponent<Animator>();
	}

	static score_Line_Anim ScoreLine(Scenes.Board board)
	{
		// The line is 2058 wide. The pen starts at -1029, the left edge, so pen x = -1029 + 2058 ×
		// fill; a fill of 0.5 puts the pen at x 0.
		GameObject line = Scenes.UI("scoreLine", null, 2058, 20, new Vector3(0, 400, 0));
		GameObject pen = Child("pen", line.transform);
		pen.AddComponent<SpriteRenderer>();
		pen.transform.localPosition = new Vector3(-1029, 0, 0);
		score_Line_Anim s = line.AddComponent<score_Line_Anim>();
		// The line's Image fill is compared with Score.score over the song's mMaxScore.
		s.myPen = pen; s.myBoardController = board.controller;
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
			// Side 0 stands at x -6 and side 1 at x 6. The children start at local x 0, and the
			// applause test sees side 0's HP move out to local x 6.
			a.side[s].transform.position = new Vector3(s == 0 ? -6f : 6f, -4f, 0f);
			foreach (string n in new[] { "HP1", "HP2", "SP1", "SP2" })
				Child(n, a.side[s].transform);
		}
		a.applauseEffect = new GameObject("applauseGlow");
		// Each burst is a prefab clone that carries EffectSelfDestruct, so it removes itself. The
		// applause test counts the live clones by name.
		a.applauseEffect2 = Scenes.Prefab("applauseBurst");
		a.applauseEffect2.AddComponent<EffectSelfDestruct>();
		// In units a second: after 0.5 s the first HP stands at about 2.
		a.moveSPD = 4f;
		return a;
	}

	// The cells' pressed look: a canvas on the board's plane, a button over each cell.
	static Image[] PlayButtons(Scenes.Board board, Sprite up, Sprite down)
	{
		GameObject canvas = new GameObject("buttonCanvas");
		canvas.AddComponent<RectTransform>();
		// Uses the board canvas's scale, so the cells' local positions reused below land each
		// button over its cell.
		canvas.transform.localScale = board.canvas.transform.localScale;
		Image[] buttons = new Image[24];
		for (int i = 0; i < 24; i++)
		{
			// Button i sits over board cell i, so cell 14's button is buttons[14].
			buttons[i] = Scenes.UI("play" + i, canvas.transform, 80, 80, board.cells[i].transform.localPosition).GetComponent<Image>();
			button_Play play = buttons[i].gameObject.AddComponent<button_Play>();
			play.unpressed = up; play.pressed = down;
		}
		return buttons;
	}

	// Touch effects: a tap burst, and a hold trail (child 0 "trail", child 1 the start burst).
	static Touch_Performance TouchEffects()
	{
		GameObject tap = Scenes.Prefab("tapBurst");
		tap.AddComponent<EffectSelfDestruct>();
		GameObject hold = Scenes.Prefab("holdFx");
		// Child 0 is the trail and child 1 the start burst; the tests reach both by index.
		Child("trail", hold.transform).AddComponent<ParticleSystem>();
		GameObject startBurst = Child("startBurst", hold.transform);
		hold.AddComponent<ParticleSystem>();
		// Self-destruct starts disabled. A holdFx clone with it still disabled is therefore a
		// trail whose finger has not let go, and letting go turns it on.
		hold.AddComponent<EffectSelfDestruct>().enabled = false;
		hold.AddComponent<EffectCheckTouch>().myStartEffect = startBurst;
		Touch_Performance t = new GameObject("touchPerformance").AddComponent<Touch_Performance>();
		// tap and hold are the prefabs cloned per touch as tapBurst(Clone) and holdFx(Clone).
		t.touch = tap; t.hold = hold; t.myCamera = Camera.main;
		return t;
	}

	[Fact]
	public void PauseStopsThePlayAndTheCountdownResumesItAndTheMenuRestarts()
	{
		Scenes.Board board = Program.StartPlay(0);
		TimeOut timeOut = board.timeOut;
		Button_Menu restart = MenuButton(board, "restart", 1, -3f);
		MenuButton(board, "back", 0, 3f);
		AudioSource song = board.controller.GetComponent<AudioSource>();
		// By 4.2 s the song's AudioSource is playing, which gives a baseline before the pause.
		Run(4.2f);
		Assert.True(song.isPlaying);

		Click(PauseBox);
		Engine.Step(1f / 60f); // the board reads the pause a frame after TimeOut sets it
		Assert.Equal(1, timeOut.paused);
		Assert.Equal(1, board.controller.paused);
		Assert.False(song.isPlaying);
		// 0.05 is three 1/60 s frames of fading at 1 a second.
		Assert.InRange(timeOut.myMask.color.a, 0.049f, 0.051f); // fading in at 1 a second
		Assert.Same(timeOut.timeOutSprite[1], timeOut.myTOButton.sprite);
		// Saved so the test can show that a whole paused second moves neither the song clock nor
		// the note's own timer.
		float songTime = board.controller.timeSinceSongStart;
		note_SelfCheck note = Object.FindObjectOfType<note_SelfCheck>();
		float noteTime = note.timeCnt;
		Run(1f);
		Assert.Equal(songTime, board.controller.timeSinceSongStart);
		Assert.Equal(noteTime, note.timeCnt);
		Frame(TouchAt(0, note.transform.position, TouchPhase.Began)); // a tap on the note while paused grades nothing
		// The four grade counters still sum to 0.
		Assert.Equal(0f, Score.grade[0] + Score.grade[1] + Score.grade[2] + Score.grade[3]);
		// Past a second of fade the alpha lies between 0.4 and 0.42, not the 1.07 a steady rise
		// would give, so the fade stops near 0.4.
		Assert.InRange(timeOut.myMask.color.a, 0.4f, 0.42f);
		Assert.True(restart.gameObject.activeInHierarchy);

		// The centre square starts the 3-2-1 countdown: the menu goes, the count shows.
		Click(Vector3.zero);
		// The digit is the seconds left, rounded up. At the start 3 s are left; 1.5 s later 1.5 s
		// are left and it reads 2.
		Assert.Equal("3", timeOut.resumeCDText.text);
		Assert.Same(timeOut.resumeCDPics[3], timeOut.resumeCDPic.sprite);
		Assert.True(timeOut.resumeCDText.gameObject.activeSelf);
		Assert.False(restart.gameObject.activeInHierarchy);
		Run(1.5f);
		Assert.Equal("2", timeOut.resumeCDText.text);
		Assert.Same(timeOut.resumeCDPics[2], timeOut.resumeCDPic.sprite);
		Assert.Equal(1, timeOut.paused);
		Run(1.5f);
		// About 3 s after the centre click the count has run out and play resumes.
		Assert.Equal(0, timeOut.paused);
		Assert.False(timeOut.resumeCDPic.gameObject.activeSelf);
		Run(0.5f);
		Assert.True(song.isPlaying);
		// Both clocks run again after the count, past the values saved when paused.
		Assert.True(board.controller.timeSinceSongStart > songTime);
		Assert.True(note.timeCnt > noteTime);
		Assert.True(timeOut.myMask.color.a <= 0f);
		Assert.Same(timeOut.timeOutSprite[0], timeOut.myTOButton.sprite);

		// Restart from the menu: its sound, then a second later Score is cleared and Loading asked for 3.
		Click(PauseBox);
		Run(0.5f);
		// Non-zero values, so the clearing on restart is visible.
		Score.score = 3000; Score.grade[0] = 3; Score.combo = 3; Score.tempCombo = 3;
		// Falls on the restart button placed at (-3, -2.5).
		Click(new Vector3(-3f, -2.5f, 0f));
		// The newest one-shot is the restart clip.
		Assert.Same(restart.GetComponent<AudioSource>().clip, Engine.OneShots[Engine.OneShots.Count - 1]);
		Click(PauseBox); // a press pending blocks the pause box
		Assert.Equal(0f, timeOut.resumingCountDown);
		// No scene has loaded yet; the load comes a second after the press.
		Assert.Null(Program.LoadedScene);
		Run(1f);
		Assert.Equal("Loading", Program.LoadedScene);
		Assert.Equal(3, Loading_Manager.theSceneToLoad);
		// The score, grade 0, combo and temp combo are compared in one tuple.
		Assert.Equal((0f, 0f, 0, 0), (Score.score, Score.grade[0], Score.combo, Score.tempCombo));
	}

	[Fact]
	public void PlayScreenFollowsAPerfectPlay()
	{
		Scenes.Board board = Program.StartPlay(0);
		// Sound effects play at 0.6 now; the first mid-hold check drops this to 0.3, and the end
		// checks that every source follows.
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
		// Gives the board a clap source, since the five sounds listed below include it.
		board.sounds["clap"] = new GameObject("clapSE").AddComponent<AudioSource>();
		bypassSECtrol se = board.controller.gameObject.AddComponent<bypassSECtrol>();
		// Each of the five board sounds gets a BypassAudioSource, reusing one it already has.
		// bypassSECtrol's mySEs are later checked to carry the 0.3 volume.
		se.mySEs = System.Array.ConvertAll(new[] { "perfectSE", "goodSE", "longNote", "pull", "clap" },
			n => board.sounds[n].GetComponent<BypassAudioSource>() ?? board.sounds[n].gameObject.AddComponent<BypassAudioSource>());
		GameObject allPerfect = board.controller.endingAnims[0];
		allPerfect.AddComponent<AudioSource>();
		// The first ending animation carries this sound; its clip must appear in OneShots once the
		// play ends all perfect.
		endingSoundEffect ending = allPerfect.AddComponent<endingSoundEffect>();
		ending.SE = Scenes.BlankClip("allPerfectSE", 1f);

		Program.Player player = new Program.Player(0f);
		bool midHold = false;
		// Stops at 30 s of frames at most, or once the song clock passes 11.5 s.
		for (int frame = 0; frame < 60 * 30 && board.controller.timeSinceSongStart < 11.5f; frame++)
		{
			player.Touch();
			Engine.Step(1f / 60f);
			// The hold note is the note_SelfCheck with buttonType 2. Before it appears and after
			// it has gone, this is null.
			note_SelfCheck hold = System.Array.Find(Object.FindObjectsOfType<note_SelfCheck>(), n => n.buttonType == 2);
			// noteSpeed is in milliseconds, so /1000 gives seconds. The checks run on the first
			// frame past that plus 0.5 s, and midHold keeps them to that one frame.
			if (midHold || hold == null || hold.timeCnt < Vars.noteSpeed / 1000f + 0.5f)
				continue;
			// Half way through the hold note on cell 14, held from its due time for a second.
			midHold = true;
			// Cell 14 is held, so its button shows the pressed sprite; cell 7 shows the unpressed
			// one.
			Assert.Same(down, buttons[14].sprite);
			Assert.Same(up, buttons[7].sprite);
			// The one trail not let go yet follows the held finger; the start burst is hidden in Game_Play.
			GameObject holdFx = System.Array.Find(Object.FindObjectsOfType<EffectCheckTouch>(), e => !e.GetComponent<EffectSelfDestruct>().enabled).gameObject;
			Vector3 cell = board.cells[14].transform.position;
			// The trail follows at the cell's x and y, 5 units in front of the camera on z.
			Near(new Vector3(cell.x, cell.y, Camera.main.transform.position.z + 5f), holdFx.transform.position);
			Assert.False(holdFx.transform.GetChild(1).gameObject.activeSelf);
			Assert.Null(GameObject.Find("tapBurst(Clone)"));
			// The progress fill is the song clock over the song length, checked to 3 decimals.
			Assert.Equal(board.controller.timeSinceSongStart / Scenes.SongLength, progress.fillAmount, 3);
			Assert.Equal("3", combo.text);
			float share = Score.score / playerData.songs[0].mMaxScore; // eased towards
			Assert.InRange(scoreLine.GetComponent<Image>().fillAmount, share * 0.8f, share);
			// The volume is the 0.6 taken from Vars.soundEffect before the 0.3 below is set.
			Assert.Equal(0.6f, board.sounds["perfectSE"].volume);
			Vars.soundEffect = 0.3f;
		}
		Assert.True(midHold);
		// The play has eight notes, all graded, so the combo ends at 8.
		Assert.Equal("8", combo.text);
		// At full score the fill is 1, only the perfect badge shows, and the pen is hidden.
		Assert.Equal(1f, scoreLine.GetComponent<Image>().fillAmount);
		Assert.True(scoreLine.rankPerfect.gameObject.activeSelf);
		Assert.False(scoreLine.rankS.gameObject.activeSelf || scoreLine.rankD.gameObject.activeSelf);
		Assert.False(scoreLine.myPen.GetComponent<SpriteRenderer>().enabled);
		Assert.Contains(ending.SE, Engine.OneShots);
		// Every trail has let go and removed itself.
		Assert.Null(GameObject.Find("holdFx(Clone)"));
		foreach (BypassAudioSource source in se.mySEs)
			Assert.Equal(0.3f, source.m_volume);
		Assert.Equal(0.3f, board.sounds["perfectSE"].volume);
		// A combo of 8 never reaches the first applause phase, which the applause test sees start
		// at 21.
		Assert.Equal(0, applause.phase);
		Assert.False(applause.applauseEffect.activeSelf);
		// The fan on side 0's first child has turned about z.
		Assert.NotEqual(0f, fan.transform.eulerAngles.z);
	}

	[Fact]
	public void PauseBoxCentreSquareAndCountdownWindows()
	{
		Scenes.Board board = Program.StartPlay(0);
		TimeOut t = board.timeOut;
		// The pause sound is TimeOut's own clip and is counted at the end.
		AudioClip pauseSE = t.GetComponent<AudioSource>().clip;
		Click(Vector3.zero); // the centre square acts only while paused
		// This point is 0.65 left of the pause box point and the next is 0.65 below it; neither
		// pauses.
		Click(new Vector3(7.85f, 4.4f, 0f));
		Click(new Vector3(8.5f, 3.75f, 0f));
		Assert.Equal(0, t.paused);
		Click(PauseBox);
		Assert.Equal(1, t.paused);
		// 1.35 right of the centre misses the centre square, so no count starts.
		Click(new Vector3(1.35f, 0f, 0f));
		Assert.Equal(0f, t.resumingCountDown);
		Click(PauseBox); // a second click in the pause box resumes too
		// The count starts near 3; the click's frames have taken it just under.
		Assert.InRange(t.resumingCountDown, 2.9f, 3f);
		Run(1f);
		float left = t.resumingCountDown;
		Click(Vector3.zero); // neither click starts the count again
		Click(PauseBox);
		// The two clicks take four frames, 4/60 ≈ 0.067 s, and the count only ran down by that.
		Assert.InRange(t.resumingCountDown, left - 0.07f, left - 0.06f);
		Run(1f);
		// One second more leaves about 0.93, which rounds up to 1.
		Assert.Equal("1", t.resumeCDText.text);
		Assert.Same(t.resumeCDPics[1], t.resumeCDPic.sprite);
		Assert.Equal(1, t.paused);
		Run(1f);
		Assert.Equal(0, t.paused);
		Assert.Equal(0f, t.resumingCountDown);
		// The pause, the countdown and the pause box during the count sound; the centre during the count does not.
		Assert.Equal(3, Engine.OneShots.FindAll(c => c == pauseSE).Count);
	}

	[Fact]
	public void MenuButtonsReachOnePointThreeAndTheFirstPressDecides()
	{
		Scenes.Board board = Program.StartPlay(0);
		Button_Menu back = MenuButton(board, "back", 0, 3f);
		Button_Menu restart = MenuButton(board, "restart", 1, -3f);
		Click(PauseBox);
		// This point is 1.35 right of back's centre at (3, -2.5), which is too far.
		Click(new Vector3(4.35f, -2.5f, 0f));
		Assert.DoesNotContain(back.GetComponent<AudioSource>().clip, Engine.OneShots);
		Assert.False(Button_Menu.pressed);
		// This point is 1.25 off on both axes and still presses, although its straight-line
		// distance is about 1.77. The reach is therefore measured on each axis.
		Click(new Vector3(4.25f, -3.75f, 0f));
		Assert.Contains(back.GetComponent<AudioSource>().clip, Engine.OneShots);
		Assert.True(Button_Menu.pressed);
		Click(new Vector3(-3f, -2.5f, 0f)); // sounds, but back was pressed first
		Assert.Contains(restart.GetComponent<AudioSource>().clip, Engine.OneShots);
		// A second after the first press, Loading takes back's scene 2, not restart's, and the
		// flag is cleared.
		Run(1f);
		Assert.Equal("Loading", Program.LoadedScene);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
		Assert.False(Button_Menu.pressed);
	}

	[Fact]
	public void ScoreLineHoldsAtEachBadgeUntilItHasPlayed()
	{
		Scenes.Board board = Program.StartPlay(0); // max score 8000
		score_Line_Anim s = ScoreLine(board);
		Image fill = s.GetComponent<Image>();
		SpriteRenderer pen = s.myPen.GetComponent<SpriteRenderer>();
		Run(0.5f);
		Score.score = 4400; // 0.55: rank D at 0.5
		Run(1f);
		Assert.True(s.rankD.gameObject.activeSelf);
		// The pen hides while the line waits at a badge.
		Assert.False(pen.enabled);
		float held = fill.fillAmount;
		// The fill stops at the 0.5 threshold, although the share is 0.55.
		Assert.InRange(held, 0.5f, 0.51f);
		Run(0.5f);
		// Still held at the badge after another half second.
		Assert.Equal(held, fill.fillAmount);
		SpriteRenderer glow = s.rankD.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.True(glow.enabled);
		Run(0.6f); // the badge's 1 s animation has played
		Assert.True(pen.enabled);
		Assert.False(glow.enabled);
		// Once released, the fill eases on towards the 0.55 share.
		Assert.InRange(fill.fillAmount, 0.54f, 0.55f);
		Run(1f);
		// Pen x = -1029 + 2058 × fill, so a fill from 0.53 to 0.55 puts it between about 62 and
		// 103.
		Assert.InRange(s.myPen.transform.localPosition.x, -1029f + 2058 * 0.53f, -1029f + 2058 * 0.55f);
		Score.score = 6000; // 0.75: rank C at 0.7
		Run(1f);
		Assert.True(s.rankC.gameObject.activeSelf);
		// Only the highest badge reached stays shown.
		Assert.False(s.rankD.gameObject.activeSelf);
		// 8600 is over the 8000 maximum. The fill stops at 1 and the perfect badge shows.
		Score.score = 8600;
		Run(4f);
		Assert.True(s.rankPerfect.gameObject.activeSelf);
		Assert.False(s.rankS.gameObject.activeSelf || s.rankA.gameObject.activeSelf || s.rankB.gameObject.activeSelf);
		Assert.Equal(1f, fill.fillAmount);
		Assert.False(pen.enabled);
	}

	[Fact]
	public void ApplausePhasesFollowTheComboOfflineAndTheRivalOnline()
	{
		Scenes.Board board = Program.StartPlay(0);
		applauseManager a = Applause();
		Transform hp0 = a.side[0].transform.GetChild(0), hp1 = a.side[0].transform.GetChild(1), sp0 = a.side[0].transform.GetChild(2);
		// Counts the live burst clones by name.
		System.Func<int> bursts = () => System.Array.FindAll(Object.FindObjectsOfType<EffectSelfDestruct>(), e => e.name == "applauseBurst(Clone)").Length;
		Engine.Step(1f / 60f); // the play starts at combo 0
		Score.tempCombo = 21;
		Run(0.5f); // HP moves out towards the side's -x (6) at moveSPD 4
		Assert.Equal(1, a.phase);
		Assert.True(a.applauseEffect.activeSelf);
		// 4 a second for 0.5 s gives about 2.
		Assert.InRange(hp0.localPosition.x, 1.9f, 2.1f);
		// Only the first HP moves in phase 1.
		Assert.Equal(0f, hp1.localPosition.x);
		// 51 moves to phase 2 and fires one burst.
		Score.tempCombo = 51;
		Engine.Step(1f / 60f);
		Assert.Equal(2, a.phase);
		Assert.Equal(1, bursts());
		Score.tempCombo = 100;
		Engine.Step(1f / 60f);
		Assert.Equal(1, bursts()); // the next at 101
		Score.tempCombo = 101;
		Run(1f);
		Assert.Equal(1, bursts()); // the second burst; the first has gone after its second
		// The first HP has stopped at 6, the side's edge.
		Assert.Equal(6f, hp0.localPosition.x);
		// The second HP started moving in phase 2 and has had about a second at 4.
		Assert.InRange(hp1.localPosition.x, 3.9f, 4.2f);
		Text combo = new GameObject("combo").AddComponent<Text>();
		combo.gameObject.AddComponent<showCombo>();
		// The best combo is 101 while the running combo drops to 0.
		Score.combo = 101;
		Score.tempCombo = 0; // the combo breaks: SP takes HP's place and glides home at half speed
		Engine.Step(1f / 60f);
		Assert.Equal("0", combo.text); // the running combo, not the best
		Assert.Equal(4, a.phase);
		Assert.False(a.applauseEffect.activeSelf);
		// SP takes HP's place at 6 and HP snaps home to 0.
		Assert.Equal(0f, hp0.localPosition.x);
		Run(1f);
		// At half speed, 2 a second from 6, SP is near 4 after a second.
		Assert.InRange(sp0.localPosition.x, 3.9f, 4.0f);
		Score.tempCombo = 21;
		Engine.Step(1f / 60f);
		Score.tempCombo = 0;
		Engine.Step(1f / 60f);
		// A combo that reaches 21 and then breaks gives phase 3, not the 4 seen after the longer
		// combo.
		Assert.Equal(3, a.phase);

		// Online, the rival's bar ahead of ours shows HP, behind it SP, snapped.
		networkCanvasInfo nc = new GameObject("networkCanvas").AddComponent<networkCanvasInfo>();
		nc.scoreText1 = new GameObject("score1").AddComponent<Text>();
		nc.scoreText2 = new GameObject("score2").AddComponent<Text>();
		nc.myBoardController = board.controller;
		nc.myRivalsProgressLine = Scenes.UI("rivalLine", null, 2058, 20, Vector3.zero);
		// As server, player2Score is the rival's score, and 6000 is ahead.
		nc.isServer = true; nc.player2Score = 6000;
		a.myNCInfo = nc; a.myScoreLine = ScoreLine(board);
		// With an object named LobbyManager in the scene, onlineMode is true on the following
		// frames.
		new GameObject("LobbyManager");
		Run(0.5f);
		Assert.True(a.onlineMode);
		Assert.Equal(2, a.phase);
		Assert.True(a.applauseEffect.activeSelf);
		// Snapped: HP is home at 0 and SP is out at 6, with no glide.
		Near(Vector3.zero, hp0.localPosition);
		Near(new Vector3(6f, 0f, 0f), sp0.localPosition);
		nc.player2Score = 0;
		// Now our score of 2000 is ahead of the rival's 0, so HP goes out and SP comes home.
		Score.score = 2000;
		Run(2f);
		Assert.Equal(1, a.phase);
		Near(new Vector3(6f, 0f, 0f), hp0.localPosition);
		Near(Vector3.zero, sp0.localPosition);
	}

	[Fact]
	public void ApplauseAnimSpinsJumpsShakesAndFloats()
	{
		// A fixed seed makes the random spin speeds the same on every run.
		Random.InitState(7);
		applauseAnim[] fans = new applauseAnim[4];
		for (int i = 0; i < 4; i++)
		{
			fans[i] = new GameObject("fan" + i).AddComponent<applauseAnim>();
			// Types 0 to 3 give a spin in z, a jump in y, a shake in x and a float in y, and each
			// fan is checked for its own.
			fans[i].animatingType = i;
			fans[i].fakeGravity = 2f; fans[i].jumpFrequency = 1f;
			fans[i].shakeRange = 0.2f; fans[i].shakeSPD = 5f; fans[i].floatSPD = 5f;
		}
		Engine.Step(1f / 60f);
		System.Collections.Generic.HashSet<float> speeds = new System.Collections.Generic.HashSet<float>();
		float jumpMax = 0f, jumpMin = 0f, shakeMin = 0f, shakeMax = 0f, floatMin = 0f, floatMax = 0f;
		for (int f = 0; f < 60 * 5; f++)
		{
			float angle = fans[0].transform.eulerAngles.z, spd = fans[0].spinningSPD;
			Engine.Step(1f / 60f);
			speeds.Add(spd);
			Assert.InRange(spd, -3f, 3f);
			// Each frame the angle moves by spinningSPD read before the step. The two mods wrap
			// the difference into -180 to 180, so going from 359 to 1 at speed 2 leaves 0.
			Assert.Equal(0f, ((fans[0].transform.eulerAngles.z - angle - spd) % 360f + 540f) % 360f - 180f, 3);
			jumpMax = Mathf.Max(jumpMax, fans[1].transform.localPosition.y);
			jumpMin = Mathf.Min(jumpMin, fans[1].transform.localPosition.y);
			shakeMin = Mathf.Min(shakeMin, fans[2].transform.localPosition.x);
			shakeMax = Mathf.Max(shakeMax, fans[2].transform.localPosition.x);
			// The shake moves x only.
			Assert.Equal(0f, fans[2].transform.localPosition.y);
			floatMin = Mathf.Min(floatMin, fans[3].transform.localPosition.y);
			floatMax = Mathf.Max(floatMax, fans[3].transform.localPosition.y);
		}
		Assert.InRange(speeds.Count, 3, 4); // a new speed every 2 s
		Assert.InRange(jumpMax, 0.005f, 0.02f);
		Assert.InRange(jumpMin, -0.002f, 0f); // lands about where it started
		Assert.InRange(shakeMin, -0.2f, -0.1f);
		Assert.InRange(shakeMax, 0.1f, 0.2f);
		float range = fans[3].floatingRange;
		// The float stays within floatingRange and reaches at least two thirds of it each way.
		Assert.InRange(floatMax, range * 2 / 3, range);
		Assert.InRange(floatMin, -range, -range * 2 / 3);
		Assert.True(fans[3].shake);
	}

	[Fact]
	public void PlayButtonFollowsTheNearestTouchAndHoldsWhilePaused()
	{
		Scenes.Board board = Program.StartPlay(0);
		Sprite up = Scenes.BlankSprite("up"), down = Scenes.BlankSprite("down");
		Image b = PlayButtons(board, up, down)[0];
		Vector3 at = b.transform.position;
		// An empty frame first, so the touch on the next frame begins fresh.
		Frame();
		Frame(TouchAt(0, at, TouchPhase.Began));
		Assert.Same(up, b.sprite); // not on the frame the finger lands
		// 0.9 right of the centre still presses and 1.1 does not.
		Frame(TouchAt(0, at + new Vector3(0.9f, 0f, 0f), TouchPhase.Stationary));
		Assert.Same(down, b.sprite);
		Frame(TouchAt(0, at + new Vector3(1.1f, 0f, 0f), TouchPhase.Moved));
		Assert.Same(up, b.sprite);
		// Finger 1 ending 3 units off does not count; finger 0 back on the cell presses it again.
		Frame(TouchAt(1, at + new Vector3(3f, 0f, 0f), TouchPhase.Ended), TouchAt(0, at, TouchPhase.Moved));
		Assert.Same(down, b.sprite);
		// An Ended touch releases the button.
		Frame(TouchAt(0, at, TouchPhase.Ended));
		Assert.Same(up, b.sprite);
		Frame(TouchAt(0, at, TouchPhase.Stationary));
		Click(PauseBox);
		Run(0.5f);
		// Pressed when the pause began, the button stays down while paused.
		Assert.Same(down, b.sprite);
		Click(PauseBox);
		Run(3f);
		// After the 3 s count it is up again.
		Assert.Same(up, b.sprite);

		// At a pixel position (a screen-space canvas) only touch 1 is nearer than the far-off start; then it lifts.
		b.transform.position = new Vector3(750f, 750f, 0f);
		Frame(TouchAt(0, new Vector3(-5f, -5f, 0f), TouchPhase.Moved), TouchAt(1, new Vector3(5f, 5f, 0f), TouchPhase.Began));
		Frame(TouchAt(0, new Vector3(-5f, -5f, 0f), TouchPhase.Moved));
		// With only the far touch left, the button is up.
		Assert.Same(up, b.sprite);
	}

	[Fact]
	public void TouchEffectsOutsideThePlayAndTheirSelfDestruct()
	{
		// Only a main camera is built, so the effects run with no board.
		Scenes.MainCamera();
		TouchEffects();
		Frame(TouchAt(3, new Vector3(1f, 1f, 0f), TouchPhase.Began));
		GameObject tap = GameObject.Find("tapBurst(Clone)"), hold = GameObject.Find("holdFx(Clone)");
		// The tap burst sits at the touch's x and y, at z -5.
		Near(new Vector3(1f, 1f, -5f), tap.transform.position);
		Frame(TouchAt(3, new Vector3(2f, 0f, 0f), TouchPhase.Moved));
		Near(new Vector3(2f, 0f, -5f), hold.transform.position);
		Assert.True(hold.transform.GetChild(1).gameObject.activeSelf); // the start burst shows outside Game_Play
		Frame(TouchAt(3, new Vector3(2f, 0f, 0f), TouchPhase.Ended));
		// Letting go zeroes startLifetime on the trail and on its child, so no new particles last,
		// and it turns self-destruct on.
		Assert.Equal(0f, hold.GetComponent<ParticleSystem>().startLifetime);
		Assert.Equal(0f, hold.transform.GetChild(0).GetComponent<ParticleSystem>().startLifetime);
		Assert.True(hold.GetComponent<EffectSelfDestruct>().enabled);
		// Within 1.1 s both the burst and the trail are gone.
		Run(1.1f);
		Assert.False(tap);
		Assert.False(hold);

		// With no touches, a click bursts without a trail; a trail left without touches lets go.
		Click(new Vector3(-2f, 1f, 0f));
		Near(new Vector3(-2f, 1f, -5f), GameObject.Find("tapBurst(Clone)").transform.position);
		Assert.Null(GameObject.Find("holdFx(Clone)"));
		// A touch that begins and is absent on the next frame leaves its trail to let go.
		Frame(TouchAt(4, Vector3.zero, TouchPhase.Began));
		hold = GameObject.Find("holdFx(Clone)");
		Engine.Step(1f / 60f);
		Assert.True(hold.GetComponent<EffectSelfDestruct>().enabled);
		Assert.Equal(0f, hold.GetComponent<ParticleSystem>().startLifetime);
		Run(1.1f);
		Assert.False(hold);

		// A holding effect follows the last touch within 5 units, and goes a second after the touches end.
		GameObject follow = new GameObject("holding");
		follow.AddComponent<ParticleSystem>();
		follow.AddComponent<EffectSelfDestruct>().forHolding = true;
		follow.transform.position = new Vector3(0f, 0f, -5f);
		// The touch at (8, 0) is 8 units off, out of reach; the one at (2, 1) is the last within
		// 5.
		Frame(TouchAt(0, new Vector3(1f, 0f, 0f), TouchPhase.Began), TouchAt(1, new Vector3(2f, 1f, 0f), TouchPhase.Began), TouchAt(2, new Vector3(8f, 0f, 0f), TouchPhase.Began));
		Near(new Vector3(2f, 1f, -5f), follow.transform.position);
		// At 0.9 s it is still there with its particle lifetime at 0; by 1.1 s it is gone.
		Run(0.9f);
		Assert.True(follow);
		Assert.Equal(0f, follow.GetComponent<ParticleSystem>().startLifetime);
		Run(0.2f);
		Assert.False(follow);
	}
}
