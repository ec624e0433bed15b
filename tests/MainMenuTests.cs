/*
 * Drives the Main_List and Illustration scenes through a simulated engine. The constructor hooks
 * scene loading, so every load of either scene rebuilds its objects by hand and stores them in
 * scene or viewer. The tests then act only through pointer, touch, key and gyro input, stepping
 * one frame of Dt at a time. The pointer helpers turn world points into screen points through the
 * camera that owns the input: the main camera for the menu, and the board camera for the settings
 * and outfit boards. Most assertions read static state such as Vars,
 * CollectionsPageManager.tempPhase and the Loading target, which carries results across steps and
 * scene loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The Main_List menu, settings, outfits, collections and the viewer, with the gyro camera and the cheat counter.</summary>
public class MainMenuTests : GameTest
{
	/// <summary>
	/// One frame at 60 per second, so the 600-step cap in Until is 10 of game time.
	/// </summary>
	const float Dt = 1f / 60f;
	// The boards' camera casts the pointer 18.9 ahead; the settings handles sit at z 14, so their 5.3 reach is
	// about 2 units across on the board.
	const float BoardZ = 18.9f;
	/// <summary>
	/// Y of settings slide i: 3, 0.8, -1.4 and -3.6 for rows 0 to 3. Drag and BoardTap aim at these
	/// heights.
	/// </summary>
	static float Row(int i) { return 3f - 2.2f * i; }

	/// <summary>
	/// Handles to the hand-built Main_List objects, kept so tests can read their state after input.
	/// </summary>
	class MainList
	{
		public Camera cam, boardCam;
		public AudioSource bgm, ambience;
		public Button_Manager menu;
		public Book_Anim_MList book;
		public IntroManager intro;
		public gossipsCtrl gossips;
		public setting_Ctrl settings;
		public Equipment_Ctrl outfits;
		public CollectionsPageManager collections;
		/// <summary>
		/// Every line of the gossip text, split on newline, so a shown gossip can be checked
		/// against the whole list.
		/// </summary>
		public string[] hints;
	}

	/// <summary>
	/// Set by the SceneLoaded handler on each Main_List load; a reload replaces it with fresh
	/// objects, so older handles point at the previous build.
	/// </summary>
	MainList scene;
	Camera_Ctrl_IllBrowse viewer;

	public MainMenuTests()
	{
		// Registered once per test instance, so every LoadLevel of either scene, including reloads
		// inside a test, runs a fresh build.
		Engine.SceneLoaded = name =>
		{
			if (name == "Main_List") scene = BuildMainList();
			if (name == "Illustration") viewer = BuildIllustration();
		};
	}

	/// <summary>
	/// Loads the menu and steps one frame before returning scene, whatever the SceneLoaded handler
	/// stored last.
	/// </summary>
	MainList LoadMainList()
	{
		Application.LoadLevel("Main_List");
		Engine.Step(Dt);
		return scene;
	}

	/// <summary>
	/// Every scene object is a sprite renderer at a local position; a null parent puts it at the
	/// world root.
	/// </summary>
	static SpriteRenderer Sr(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go.AddComponent<SpriteRenderer>();
	}

	// A button with highlight children that show while it is held.
	static SpriteRenderer Button(string name, Transform parent, float x, float y, int highlights = 1)
	{
		SpriteRenderer b = Sr(name, parent, x, y);
		for (int i = 0; i < highlights; i++)
			Sr(name + "Lit", b.transform, 0, 0).enabled = false;
		return b;
	}

	static Text Label(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>().SetParent(parent, false);
		return go.AddComponent<Text>();
	}

	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		// Each source gets its own named blank clip, which tests compare by identity with the
		// entries in Engine.OneShots.
		a.clip = Scenes.BlankClip(clip, 0.5f);
		return a;
	}

	static GameObject Go(string name, float x, float y) { return Sr(name, null, x, y).gameObject; }
	static Sprite[] Sprites(string name, int count) { return Scenes.BlankSprites(name, count); }
	/// <summary>
	/// A 200 by 200 UI image; the outfit icons use these UI units, which is why their sub icons sit
	/// 495 to the right.
	/// </summary>
	static Image Icon(string name, Transform parent, float x, float y) { return Scenes.UI(name, parent, 200, 200, new Vector3(x, y, 0)).GetComponent<Image>(); }

	/// <summary>
	/// Lays out the menu scene at the exact spots the tests tap. It has a main camera with a
	/// disabled blur and Camera_Ctrl, a perspective board camera at x -236.95, music and ambience,
	/// the Button_Manager with its six menu objects, two boards lifted to y 18, the book, the team
	/// intro, gossip and the collection page. Moving an object here means moving the matching Tap
	/// coordinates.
	/// </summary>
	static MainList BuildMainList()
	{
		MainList s = new MainList();
		s.cam = Scenes.MainCamera();
		s.cam.gameObject.AddComponent<BlurOptimized>().enabled = false;
		Camera_Ctrl camCtrl = s.cam.gameObject.AddComponent<Camera_Ctrl>();
		camCtrl.moveTarget = new GameObject("cameraTarget");
		s.boardCam = new GameObject("boardCamera").AddComponent<Camera>();
		s.boardCam.orthographic = false;
		// The board handles share this x, so the board camera looks straight along their middle.
		s.boardCam.transform.position = new Vector3(-236.95f, 0, 0);
		s.bgm = Sound(new GameObject("BGM"), "bgm");
		s.bgm.gameObject.AddComponent<BGM_Ctrl>();
		s.ambience = Sound(new GameObject("ambience"), "wind");
		s.ambience.gameObject.AddComponent<VolumeCtrl>();

		GameObject menuGo = new GameObject("buttonManager");
		Sound(menuGo, "pressSE");
		Button_Manager menu = s.menu = menuGo.AddComponent<Button_Manager>();
		menu.letter = Go("letter", -3, -3.3f);
		menu.scroll = Go("scroll", 4.9f, -4.2f);
		menu.inkBottle = Go("inkBottle", 7.7f, 1.3f);
		menu.chest = Go("chest", -6.8f, 2.4f);
		menu.clock = Go("clock", 8.2f, -1.6f);
		menu.bird = Go("bird", -8.5f, -2.8f);
		// Array order fixes the index: tests expect SEs[0] for the locked letter and SEs[3] for
		// the clock.
		menu.SEs = Array.ConvertAll(new[] { "locked", "ink", "chest", "clock" }, n => Scenes.BlankClip(n + "SE", 0.3f));
		menu.birdDialog = new GameObject("birdDialog");
		menu.birdText = Label("birdText", menu.birdDialog.transform);
		// Starts hidden; a press on a menu object shows it with that object's line.
		menu.birdDialog.SetActive(false);

		GameObject board = menu.settingBoard = new GameObject("settingBoard");
		// Starts out of view. OpenBoard expects it to come down to y 0, and closing it sends it
		// back above 15.
		board.transform.position = new Vector3(0, 18, 0);
		setting_Ctrl set = s.settings = board.AddComponent<setting_Ctrl>();
		set.myCamera = s.boardCam; set.myButtonManager = menu;
		set.settingSlides = new Transform[4];
		for (int i = 0; i < 4; i++)
			set.settingSlides[i] = Sr("slide" + i, board.transform, -236.95f, Row(i), 14).transform;
		// Tapped at (-236.95, -6) on the board camera, it sends Loading on to scene 9.
		set.offsetButton = Sr("offsetButton", board.transform, -236.95f, -6f, 14).gameObject;

		board = menu.equipmentBoard = new GameObject("equipmentBoard");
		board.transform.position = new Vector3(0, 18, 0);
		Equipment_Ctrl eq = s.outfits = board.AddComponent<Equipment_Ctrl>();
		// With maxSerial 3 and four sprites per list, serials run 0 to 3, and the arrows wrap
		// across that range.
		eq.myCamera = s.boardCam; eq.myButtonManager = menu; eq.maxSerial = 3;
		// The worn cap and cloth sit at x -8.5, on the bird that opens this board.
		eq.myCap = Sr("wornCap", null, -8.5f, -2f);
		eq.myCloth = Sr("wornCloth", null, -8.5f, -3f);
		Transform canvas = Icon("equipmentCanvas", board.transform, 0, 0).transform;
		eq.myCapIcon = Icon("capIcon", canvas, 0, 165.5f);
		eq.myCapIconSub = Icon("capIconSub", canvas, 495, 165.5f);
		eq.myClothIcon = Icon("clothIcon", canvas, 0, -187.1f);
		eq.myClothIconSub = Icon("clothIconSub", canvas, 495, -187.1f);
		eq.Caps = Sprites("cap", 4); eq.Clothes = Sprites("cloth", 4);
		eq.CapsIcon = Sprites("capIcon", 4); eq.ClothesIcon = Sprites("clothIcon", 4);
		eq.capText = Label("capName", canvas); eq.clothText = Label("clothName", canvas);

		GameObject bookGo = new GameObject("book");
		bookGo.transform.position = new Vector3(-340f, 5.8f, -10.4f);
		Sound(bookGo, "bookSE");
		Book_Anim_MList book = s.book = bookGo.AddComponent<Book_Anim_MList>();
		book.myCamera = s.cam;
		book.blackMask = Sr("blackMask", null, 0, 0, -5).gameObject;
		// The avatar at (0, 1) is where tests tap to pick the book.
		book.myAvatar = Go("avatar", 0, 1);
		book.myButtonManager = menu;
		camCtrl.myBookAnim = book;

		IntroManager intro = s.intro = new GameObject("introManager").AddComponent<IntroManager>();
		intro.intros = Sprites("intro", 4);
		intro.introBoard = Icon("introBoard", null, 137, 0);
		intro.basicMoveSPD = 250; intro.buttonManager = menu;

		gossipsCtrl g = s.gossips = new GameObject("gossips").AddComponent<gossipsCtrl>();
		// Read from the test output folder; s.hints and the TextAsset get the same text.
		string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TextAssets", "gossips.txt"));
		s.hints = text.Split('\n');
		g.gossipsListTXT = new TextAsset(text);
		g.myDialog = new GameObject("gossipDialog");
		g.myText = Label("gossipText", g.myDialog.transform);
		// With idleCountDown 3, the tests wait 3.1 before expecting a gossip.
		g.idleCountDown = 3; g.idleInterval = 4; g.myBook = book;

		// The collection page, left of the menu: region list, region page and tutorial list, each a panel
		// of buttons.
		CollectionsPageManager c = s.collections = new GameObject("collections").AddComponent<CollectionsPageManager>();
		c.buttonManager = menu;
		c.NoviceHintPic = Sr("noviceHint", null, -14, 0);
		// Three panels; the page steps through them and tempPhase reports where it is.
		c.phases = new[] { new GameObject("regionList"), new GameObject("regionPage"), new GameObject("tutorialList") };
		c.buttonsInPhase1 = new Transform[4];
		for (int i = 0; i < 4; i++)
			c.buttonsInPhase1[i] = Button("region" + i, c.phases[0].transform, -17, 3 - 2 * i).transform;
		Sr("wiggleLine", c.phases[0].transform, -17, -4.5f);
		c.textPhase1 = new GameObject("regionRates");
		c.aRateText = new Text[4];
		for (int i = 0; i < 4; i++)
			c.aRateText[i] = Label("rate" + i, c.textPhase1.transform);
		// Parallel position arrays for the seven region-page buttons; only button 0 gets two
		// highlights.
		float[] x2 = { -17, -20, -17, -14, -20.2f, -13.8f, -22 }, y2 = { 3.5f, -1, -1, -1, 3.5f, 3.5f, 4.5f };
		c.buttonsInPhase2 = new SpriteRenderer[7];
		for (int i = 0; i < 7; i++)
			c.buttonsInPhase2[i] = Button("regionButton" + i, c.phases[1].transform, x2[i], y2[i], i == 0 ? 2 : 1);
		c.equipsInPhase2 = new[] { Button("capShelf", c.phases[1].transform, -21, -4.2f), Button("clothShelf", c.phases[1].transform, -19, -4.2f) };
		c.buttonsInPhase3 = new SpriteRenderer[9];
		// A two-column grid: i = 3 gives x -20 + 1·4.5 = -15.5 and y 3 - 1·1.5 = 1.5, and Tap(-20,
		// 1.5) hits tutorial 2.
		for (int i = 0; i < 8; i++)
			c.buttonsInPhase3[i] = Button("tutorial" + i, c.phases[2].transform, -20 + i % 2 * 4.5f, 3 - i / 2 * 1.5f);
		// Slot 8 is the close box at (-22.5, 4.5), set apart from the grid.
		c.buttonsInPhase3[8] = Button("tutorialClose", c.phases[2].transform, -22.5f, 4.5f);
		c.spritesCollectedInPhase1 = Sprites("regionOpen", 4);
		c.countryCollectedTags = Sprites("regionTag", 4);
		c.songSpritesCollectedInPhase2 = Sprites("songOpen", 12);
		c.songSpritesNotCollectedForPhase2 = Sprites("songShut", 3);
		c.songPics = Sprites("songPic", 9);
		c.capCollectedInPhase2 = Sprites("capShelf", 5); c.clothCollectedInPhase2 = Sprites("clothShelf", 5);
		c.capCollectedTappingInPhase2 = Sprites("capLit", 4); c.clothCollectedTappingInPhase2 = Sprites("clothLit", 4);
		c.spritesCollectedInPhase3 = Sprites("tutorialOpen", 8);
		c.songPicInCollections = g.songPicInCollection = Icon("songPic", null, 0, 0);
		// Starts fully transparent; the collection test waits for alpha above 0.9 once a song is
		// picked.
		c.songPicInCollections.color = new Color(1, 1, 1, 0);
		return s;
	}

	/// <summary>
	/// Builds the Illustration viewer on its own main camera with four illustrations to choose
	/// from.
	/// </summary>
	static Camera_Ctrl_IllBrowse BuildIllustration()
	{
		Camera cam = Scenes.MainCamera();
		Camera_Ctrl_IllBrowse v = cam.gameObject.AddComponent<Camera_Ctrl_IllBrowse>();
		v.illustrations = Sprites("illustration", 4);
		v.myIllustration = Sr("illustration", null, 0, 0);
		// Starts at y 620, the height the pinch test expects once the bar has hidden again; it
		// expects 488 while the bar shows.
		v.sideBar = Icon("sideBar", null, 0, 620).gameObject;
		v.moveSPD = 5;
		return v;
	}

	/// <summary>
	/// Projects a world point through c onto the screen, sets the mouse there with its held state,
	/// and runs one frame.
	/// </summary>
	static void Pointer(Camera c, float x, float y, bool held, float z = 0)
	{
		Engine.SetMouse(c.WorldToScreenPoint(new Vector3(x, y, z)), held);
		Engine.Step(Dt);
	}

	/// <summary>
	/// Two frames, a held one then a release at the same point, so anything that fires on release
	/// sees the pointer still over its object.
	/// </summary>
	static void Tap(Camera c, float x, float y, float z = 0) { Pointer(c, x, y, true, z); Pointer(c, x, y, false, z); }

	/// <summary>
	/// Board input goes through the board camera at depth BoardZ so the board's handles and arrows
	/// line up with the given x and y.
	/// </summary>
	static void OnBoard(MainList s, float x, float y, bool held) { Pointer(s.boardCam, x, y, held, BoardZ); }
	static void BoardTap(MainList s, float x, float y) { OnBoard(s, x, y, true); OnBoard(s, x, y, false); }
	// Grabs a settings handle that sits in the middle and lets go of it at x.
	static void Drag(MainList s, float row, float x) { OnBoard(s, -236.95f, row, true); BoardTap(s, x, row); }

	/// <summary>
	/// Every scene change passes through Loading; next is the scene index Loading_Manager will go
	/// on to.
	/// </summary>
	static void AssertLoading(int next)
	{
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(next, Loading_Manager.theSceneToLoad);
	}

	/// <summary>
	/// Steps until done holds or 600 frames pass, then fails if it still does not hold.
	/// </summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
			Engine.Step(Dt);
		Assert.True(done());
	}

	/// <summary>
	/// Taps a menu object and waits 1.5 for its board to come down, because the settings board
	/// ignores input while still moving.
	/// </summary>
	static void OpenBoard(MainList s, float x, float y)
	{
		Tap(s.cam, x, y);
		Run(1.5f);
	}

	/// <summary>
	/// Covers the start-up volumes, the idle gossip, the clock's team intro and return, and the
	/// book leading into the first story through Loading.
	/// </summary>
	[Fact]
	public void MainMenuHintsGossipTeamIntroAndTheBookToTheFirstStory()
	{
		Vars.soundLevel = 0.8f;
		MainList s = LoadMainList();
		Run(0.1f);
		Assert.Equal(0.8f, s.bgm.volume);
		Assert.False(s.bgm.mute);
		Assert.Equal(0.8f, s.ambience.volume);

		// The 3.1 wait passes the gossip's 3 idle countdown.
		Run(3.1f);
		Assert.True(s.gossips.myDialog.activeSelf);
		Assert.Contains(s.gossips.myText.text, s.hints);
		// The pointer rests on the screen's left edge, 8.9 left: the camera leans 1/55 of that its way.
		Assert.InRange(s.cam.transform.position.x, -0.17f, -0.155f);

		// Pressing the clock swaps the gossip for the bird dialog and plays SEs[3]; only the
		// release opens the team intro.
		Pointer(s.cam, 8.2f, -1.6f, true);
		Assert.False(s.gossips.myDialog.activeSelf);
		Assert.True(s.menu.birdDialog.activeSelf);
		Assert.Equal("那時間的洪流裡，創世者們在歇息。", s.menu.birdText.text);
		Assert.Same(s.menu.SEs[3], Engine.OneShots[^1]);
		Pointer(s.cam, 8.2f, -1.6f, false);
		Assert.True(Camera_Ctrl.goToTeamIntro && s.menu.listOpened);
		// The camera pans right to the team intro, and a tap at (6, 0) sends it back to the
		// middle.
		Until(() => s.cam.transform.position.x > 13);
		Tap(s.cam, 6, 0);
		Assert.False(Camera_Ctrl.goToTeamIntro || s.menu.listOpened);
		Run(3f);
		Assert.InRange(s.cam.transform.position.x, -0.5f, 0.5f);

		Tap(s.cam, 0, 1);
		Assert.Equal(1, s.book.selectedBook);
		Assert.False(s.menu.enabled);
		Assert.Same(s.book.GetComponent<AudioSource>().clip, Engine.OneShots[^1]);
		// 2.6 after picking the book, Loading is set for scene 6 and the first chapter is
		// unlocked.
		Run(2.6f);
		AssertLoading(6);
		Assert.Equal(0, Story_controller_ver2.currentChapter);
		Assert.Equal(10, Story_controller_ver2.whereToGo);
		Assert.Equal(2, TutorialControl.tutorialReturnScene);
		Assert.True(Vars.tutorialUnlocked[0] && Vars.songUnlocked[0] && playerData.storyLoaded[0]);
		// The music goes on into Loading, muted there, and alone back on the list.
		Assert.True(s.bgm && s.bgm.mute);
		LoadMainList();
		Run(0.1f);
		Assert.Same(s.bgm.gameObject, Assert.Single(UnityEngine.Object.FindObjectsOfType<BGM_Ctrl>()).gameObject);
	}

	/// <summary>
	/// Covers press-and-release rules on the menu and checks that an open board keeps other menu
	/// objects from responding.
	/// </summary>
	[Fact]
	public void MenuBoardOpensOnlyOnAReleaseOverItsObjectAndMutesTheRestWhileOpen()
	{
		Book_Anim_MList.firstTimeToSongList = 1;
		MainList s = LoadMainList();
		Run(0.1f);
		Pointer(s.cam, -3, -3.3f, true);
		Assert.Equal("該功能未開放。", s.menu.birdText.text);
		Assert.Same(s.menu.SEs[0], Engine.OneShots[^1]);
		Pointer(s.cam, -3, -3.3f, false);
		Assert.False(s.menu.birdDialog.activeSelf || s.menu.listOpened);

		// Pressing the bottle sets isSetting to 1, but releasing at x 3, off the bottle, resets it
		// to 0 and opens nothing.
		Pointer(s.cam, 7.7f, 1.3f, true);
		Assert.Equal(1, s.menu.isSetting);
		Pointer(s.cam, 3, 1.3f, false);
		Assert.Equal(0, s.menu.isSetting);
		Assert.False(s.menu.listOpened);
		// Pressed beside the bottle or the bird and released on it: nothing opens and the menu still answers.
		Pointer(s.cam, 7.7f, 2.7f, true);
		Pointer(s.cam, 7.7f, 2.3f, false);
		Pointer(s.cam, -8.5f, -0.7f, true);
		Pointer(s.cam, -8.5f, -1.3f, false);
		Assert.False(s.menu.listOpened);

		OpenBoard(s, -8.5f, -2.8f);
		Assert.Equal(2, s.menu.isSelectingEquipment);
		BlurOptimized blur = s.cam.GetComponent<BlurOptimized>();
		Assert.True(blur.enabled && blur.blurSize >= 2.5f);
		// While the outfit board is open, the chest and the book ignore taps.
		Tap(s.cam, -6.8f, 2.4f);
		Tap(s.cam, 0, 1);
		Assert.False(Camera_Ctrl.goToCollectionPage);
		Assert.Equal(0, s.book.selectedBook);

		// (-230.9, 5.4) on the board camera is the close box for both boards; after 1.5 the blur
		// is off and the board has risen again.
		BoardTap(s, -230.9f, 5.4f);
		Run(1.5f);
		Assert.False(blur.enabled);
		Assert.True(s.outfits.transform.position.y > 15);
		Tap(s.cam, 0, 1);
		Run(2.6f);
		AssertLoading(2);
	}

	/// <summary>
	/// Covers the team intro's picture cycle and two-finger hold, and the gossip's wait for an idle
	/// pointer.
	/// </summary>
	[Fact]
	public void TeamIntroWrapsAfterFourPicturesAndHoldsForTwoFingersAndGossipWaitsForIdle()
	{
		MainList s = LoadMainList();
		Tap(s.cam, 8.2f, -1.6f);
		Until(() => s.cam.transform.position.x > 13);
		List<Sprite> shown = new List<Sprite>();
		// 270 frames is 4.5: long enough to see four pictures and the wrap back to the first.
		for (int i = 0; i < 270; i++)
		{
			Engine.Step(Dt);
			if (shown.Count == 0 || shown[^1] != s.intro.introBoard.sprite)
				shown.Add(s.intro.introBoard.sprite);
		}
		Sprite[] p = s.intro.intros;
		Assert.Equal(new[] { p[0], p[1], p[2], p[3], p[0] }, shown);
		Vector3 at = s.intro.introBoard.rectTransform.localPosition;
		// Two stationary touches held for 30 frames must not move the board.
		for (int i = 0; i < 30; i++)
		{
			Engine.SetTouches(new Touch(0, new Vector2(900, 500), TouchPhase.Stationary), new Touch(1, new Vector2(1100, 500), TouchPhase.Stationary));
			Engine.Step(Dt);
		}
		Assert.Equal(at, s.intro.introBoard.rectTransform.localPosition);

		// Holding the pointer for 4, past the 3 countdown, keeps the gossip hidden; it shows again
		// 3.1 after release.
		Pointer(s.cam, 20, 4, true);
		Run(4f);
		Assert.False(s.gossips.myDialog.activeSelf);
		Pointer(s.cam, 20, 4, false);
		Run(3.1f);
		Assert.True(s.gossips.myDialog.activeSelf);
	}

	/// <summary>
	/// Covers the settings board opening with blur and the sliders writing Vars.
	/// </summary>
	[Fact]
	public void SettingsSlidersWriteTheVarsAndTheCloseBoxShutsTheBoard()
	{
		Vars.soundLevel = Vars.soundEffect = Vars.brightness = 0.5f;
		Vars.noteSpeed = 500;
		MainList s = LoadMainList();
		OpenBoard(s, 7.7f, 1.3f);
		Assert.Equal(0f, s.settings.transform.position.y);
		Assert.True(s.menu.listOpened);
		BlurOptimized blur = s.cam.GetComponent<BlurOptimized>();
		Assert.True(blur.enabled && blur.blurSize >= 2.5f);
		Assert.Equal(-236.95f, s.settings.settingSlides[2].position.x, 3);

		// Treating each slider as 9.1 wide around -236.95, a tap at -234 gives brightness (2.95 +
		// 4.55) / 9.1 = 7.5/9.1. Dragging to -246 goes past the left end, leaving soundLevel at 0.
		Drag(s, Row(0), -246f);
		Drag(s, Row(2), -228f);
		BoardTap(s, -234f, Row(3));
		Assert.Equal(0f, Vars.soundLevel, 3);
		Assert.Equal(0.5f, Vars.soundEffect, 3);
		Assert.Equal(350f, Vars.noteSpeed, 1);
		Assert.Equal(7.5f / 9.1f, Vars.brightness, 3);

		BoardTap(s, -230.9f, 5.4f);
		Assert.Equal(0, s.menu.isSetting);
		Assert.False(s.menu.listOpened);
		Run(1.5f);
		Assert.True(s.settings.transform.position.y > 15);
	}

	[Fact]
	public void SettingsTakeNoInputUntilDownThenNudgeAtTheEndsAndTheOffsetButtonLoadsCalibration()
	{
		Vars.soundLevel = Vars.soundEffect = Vars.brightness = 0.5f;
		Vars.noteSpeed = 350;
		MainList s = LoadMainList();
		Tap(s.cam, 7.7f, 1.3f);
		// At 0.4 the board is still above y 0, so a tap on the note-speed row must move neither
		// the slide nor noteSpeed.
		Run(0.4f);
		Transform[] slides = s.settings.settingSlides;
		Assert.True(s.settings.transform.position.y > 0);
		BoardTap(s, -234f, slides[3].position.y);
		Assert.Equal(-236.95f, slides[3].position.x, 3);
		Assert.Equal(350f, Vars.noteSpeed, 1);

		Run(1.2f);
		// Taps 5.55 out from the middle, past either 4.55 end, move a value by only 0.45/9.1: down
		// on row 0 and up on row 1.
		BoardTap(s, -242.5f, Row(0));
		BoardTap(s, -231.5f, Row(1));
		Assert.Equal(0.5f - 0.45f / 9.1f, Vars.soundLevel, 3);
		Assert.Equal(0.5f + 0.45f / 9.1f, Vars.soundEffect, 3);

		BoardTap(s, -236.95f, -6f);
		AssertLoading(9);
	}

	/// <summary>
	/// Covers the cap and cloth arrows stepping with wrap, and a locked item being shown as item 0.
	/// </summary>
	[Fact]
	public void OutfitArrowsStepTheItemWithWrapAndALockedItemIsWornAsItemZero()
	{
		Vars.equipmentAchieved[0] = true;
		MainList s = LoadMainList();
		Equipment_Ctrl e = s.outfits;
		OpenBoard(s, -8.5f, -2.8f);
		Assert.True(e.transform.position.y <= 0.1f);
		// The arrow at -242.2 steps capSerial from 0 to 1, and the worn cap takes sprite 1.
		BoardTap(s, -242.2f, 1.5f);
		Run(0.5f);
		Assert.Equal(1, Vars.capSerial);
		Assert.Same(e.Caps[1], e.myCap.sprite);
		Assert.Equal("觀光之國．海螺帽", e.capText.text);
		BoardTap(s, -242.2f, 1.5f);
		Run(0.5f);
		Assert.Equal(2, Vars.capSerial);
		// Serial 2 is expected to be locked, so the worn sprite falls back to Caps[0].
		Assert.Same(e.Caps[0], e.myCap.sprite);
		Assert.Equal("點心之國．鮮奶油帽", e.capText.text);
		// The arrow at -250 on the cloth row steps clothSerial from 0 and wraps to 3, which is
		// also worn as sprite 0.
		BoardTap(s, -250f, -3.3f);
		Run(0.5f);
		Assert.Equal(3, Vars.clothSerial);
		Assert.Same(e.Clothes[0], e.myCloth.sprite);
		Assert.Equal("博物館之國．導覽服", e.clothText.text);

		BoardTap(s, -230.9f, 5.4f);
		Assert.Equal(0, s.menu.isSelectingEquipment);
		Assert.False(s.menu.listOpened);
	}

	/// <summary>
	/// Covers a held outfit arrow scrolling several items, then snapping back to rest on release.
	/// </summary>
	[Fact]
	public void OutfitArrowHeldScrollsSeveralItemsAndTheReleaseSnapsOneToTheMiddle()
	{
		MainList s = LoadMainList();
		Equipment_Ctrl e = s.outfits;
		OpenBoard(s, -8.5f, -2.8f);
		// After a hold of 1 and 1 more after release, the cap has come to rest (capState 0) on
		// serial 2 with its icon centred at x 0.
		OnBoard(s, -242.2f, 1.5f, true);
		Run(1f);
		OnBoard(s, -242.2f, 1.5f, false);
		Run(1f);
		Assert.Equal(0, e.capState);
		Assert.Equal(2, Vars.capSerial);
		Assert.Equal(0f, e.myCapIcon.rectTransform.localPosition.x);
		Assert.Equal("點心之國．鮮奶油帽", e.capText.text);
		// A short hold of a left arrow snaps back, the item before it kept on the right meanwhile.
		foreach (var (y, sub, item) in new[] { (1.5f, e.myCapIconSub, e.CapsIcon[1]), (-3.3f, e.myClothIconSub, e.ClothesIcon[3]) })
		{
			OnBoard(s, -250f, y, true);
			Run(0.3f);
			OnBoard(s, -250f, y, false);
			Assert.True(sub.rectTransform.localPosition.x > 400 && sub.sprite == item);
		}
	}

	/// <summary>
	/// Covers the region rates, picking a song on a region page, and opening an illustration in the
	/// viewer, zoomed and dragged to its edge.
	/// </summary>
	[Fact]
	public void CollectionsShowRatesARegionsSongPictureAndOpenItsIllustrationInTheViewer()
	{
		for (int i = 0; i < 4; i++)
			Vars.songUnlocked[i] = true;
		Vars.equipmentAchieved[0] = true;
		playerData.storyLoaded[0] = true;
		MainList s = LoadMainList();
		CollectionsPageManager c = s.collections;
		Run(0.1f);
		Assert.Equal(new[] { "84%", "16%", "0%", "0%" }, Array.ConvertAll(c.aRateText, t => t.text));

		Tap(s.cam, -6.8f, 2.4f);
		// The chest sets tempPhase 1 and pans the camera left past -13.5. Region 1 does not move
		// on from the list, while region 0 at (-17, 3) does.
		Assert.Equal(1, CollectionsPageManager.tempPhase);
		Until(() => s.cam.transform.position.x < -13.5f);
		Tap(s.cam, -17, 1);
		Assert.Equal(1, CollectionsPageManager.tempPhase);
		Tap(s.cam, -17, 3);
		Assert.Equal(2, CollectionsPageManager.tempPhase);
		// Region-page button 2 at (-17, -1) brings up songPics[1], fading in over the 3 wait.
		Tap(s.cam, -17, -1);
		Run(3f);
		Assert.Same(c.songPics[1], c.songPicInCollections.sprite);
		Assert.True(c.songPicInCollections.color.a > 0.9f);
		// The tap at (-8, 0) hides the picture and keeps the region page.
		Tap(s.cam, -8, 0);
		Run(2f);
		Assert.Equal(2, CollectionsPageManager.tempPhase);
		Assert.Equal(0f, c.songPicInCollections.color.a);
		// Button 5 at (-13.8, 3.5) sends Loading on to scene 8, the viewer.
		Tap(s.cam, -13.8f, 3.5f);
		AssertLoading(8);

		// The Loading scene goes on to the viewer.
		Application.LoadLevel(Loading_Manager.theSceneToLoad);
		Engine.Step(Dt);
		Engine.Step(Dt);
		Camera cam = Camera.main;
		Assert.Same(viewer.illustrations[0], viewer.myIllustration.sprite);
		// Holding A for 1 zooms to the smallest size, 1080·√0.2 ≈ 483.
		Engine.SetKey(KeyCode.A, true);
		Run(1f);
		Engine.SetKey(KeyCode.A, false);
		Assert.Equal(1080f * Mathf.Sqrt(0.2f), cam.orthographicSize, 1);
		// At that zoom the picture can slide until 1920·(1 - 0.447) ≈ 1061.3, and the drag may
		// overshoot that by up to 50.
		float edge = 1920f * (1 - Mathf.Sqrt(0.2f));
		Pointer(cam, -800, 0, false);
		Pointer(cam, -800, 0, true);
		Pointer(cam, 800, 0, true);
		Assert.InRange(viewer.myIllustration.transform.position.x, edge, edge + 50);
		Pointer(cam, 800, 0, false);
		// After release the picture settles back exactly on the edge.
		Run(2f);
		Assert.Equal(edge, viewer.myIllustration.transform.position.x, 0);
		viewer.backToMainMenu();
		Engine.Step(Dt);
		AssertLoading(1);
	}

	/// <summary>
	/// Covers leaving the page by its back tap, tutorials opening only when unlocked, and a story
	/// started from a region page bringing the player back to that page.
	/// </summary>
	[Fact]
	public void CollectionTutorialsOpenOnlyUnlockedOnesAndAStoryReturnsThroughThePage()
	{
		Vars.songUnlocked[3] = true;
		playerData.storyLoaded[1] = true;
		Vars.tutorialUnlocked[2] = true;
		MainList s = LoadMainList();
		Tap(s.cam, -6.8f, 2.4f);
		Until(() => s.cam.transform.position.x < -13.5f);
		// The tap at (-8, 0) clears goToCollectionPage and tempPhase, and the camera pans back
		// right.
		Tap(s.cam, -8, 0);
		Assert.False(Camera_Ctrl.goToCollectionPage || s.menu.listOpened);
		Assert.Equal(0, CollectionsPageManager.tempPhase);
		Until(() => s.cam.transform.position.x > -1);
		Tap(s.cam, -6.8f, 2.4f);
		Until(() => s.cam.transform.position.x < -13.5f);

		// (-12.2, 2.1) opens the tutorial list with its novice hint; the close box at (-22.5, 4.5)
		// clears the hint.
		Tap(s.cam, -12.2f, 2.1f);
		Assert.True(s.collections.NoviceHintPhase);
		Tap(s.cam, -20, 3);
		Tap(s.cam, -22.5f, 4.5f);
		Assert.False(s.collections.NoviceHintPhase);
		Tap(s.cam, -12.2f, 2.1f);
		// Tutorial 2 is unlocked, so it loads scene 10, with tutorialReturnScene set to 1.
		Tap(s.cam, -20, 1.5f);
		AssertLoading(10);
		Assert.Equal(2, TutorialControl.currentTutorial);
		Assert.Equal(1, TutorialControl.tutorialReturnScene);

		// Back in Main_List the camera starts on the page, which still lists the regions.
		s = LoadMainList();
		Engine.Step(Dt);
		// With tutorialReturnScene 1, the reload puts the camera on the collection page at x -14.
		Assert.Equal(-14f, s.cam.transform.position.x, 1);
		Tap(s.cam, -17, 1);
		Assert.Equal(1, CollectionsPageManager.countrySerial);
		// Button 6 at (-22, 4.5) returns to the region list; region 1's button 4 then starts
		// chapter 1.
		Tap(s.cam, -22, 4.5f);
		Assert.Equal(1, CollectionsPageManager.tempPhase);
		Tap(s.cam, -17, 1);
		Tap(s.cam, -20.2f, 3.5f);
		AssertLoading(6);
		Assert.Equal(1, Story_controller_ver2.currentChapter);
		Assert.Equal(1, Story_controller_ver2.whereToGo);
	}

	/// <summary>
	/// Covers pinch zoom clamping and the side bar showing for a while after a touch.
	/// </summary>
	[Fact]
	public void ViewerPinchZoomsWithinItsLimitsAndATouchShowsTheSideBarForTwoSeconds()
	{
		Camera_Ctrl_IllBrowse.tempIllustration = 2;
		Application.LoadLevel("Illustration");
		Engine.Step(Dt);
		Engine.Step(Dt);
		Assert.Same(viewer.illustrations[2], viewer.myIllustration.sprite);
		// Each gap is the distance between two touches at the screen centre: 200 sets the base
		// size of 1080, 400 shrinks it to 1080·√0.5 ≈ 763.7, 100 is held at 1080, and 1800 is held
		// at 1080·√0.2.
		float[] gaps = { 200, 400, 100, 1800 };
		float[] sizes = new float[gaps.Length];
		for (int i = 0; i < gaps.Length; i++)
		{
			Engine.SetTouches(new Touch(0, new Vector2(960 - gaps[i] / 2, 540), TouchPhase.Moved), new Touch(1, new Vector2(960 + gaps[i] / 2, 540), TouchPhase.Moved));
			Engine.Step(Dt);
			Engine.Step(Dt); // the camera takes the new zoom on the next frame
			sizes[i] = Camera.main.orthographicSize;
		}
		Assert.Equal(1080f, sizes[0], 1);
		Assert.Equal(1080f * Mathf.Sqrt(0.5f), sizes[1], 1);
		Assert.Equal(1080f, sizes[2], 1);
		Assert.Equal(1080f * Mathf.Sqrt(0.2f), sizes[3], 1);
		Run(0.5f);
		// Half a second after the touches the bar is out at 488; 2.5 later it is back at 620.
		Assert.Equal(488f, viewer.sideBar.transform.localPosition.y);
		Run(2.5f);
		Assert.Equal(620f, viewer.sideBar.transform.localPosition.y);
	}

	/// <summary>
	/// Covers the gyro tilt easing the camera, a later tilt re-centring it, and the cheat taking
	/// sixteen calls.
	/// </summary>
	[Fact]
	public void GyroTiltEasesTheCameraAndReCentresAndCheatingUnlocksAfterSixteenCalls()
	{
		Scenes.PlayerData();
		// Camera_Movement_FP runs only after player data reports songSetReady.
		Until(() => playerData.songSetReady);
		Camera cam = Scenes.MainCamera();
		Camera_Movement_FP fp = cam.gameObject.AddComponent<Camera_Movement_FP>();
		Text[] t = Array.ConvertAll(new int[5], i => Label("gyroText", null));
		fp.myText = t[0]; fp.myText2 = t[1]; fp.myText3 = t[2]; fp.myText4 = t[3]; fp.myText5 = t[4];
		Run(0.1f);
		// A tilt of -20 and 20 degrees eases the camera to about (0.3, 0.2) within 3.
		Engine.SetGyro(Quaternion.Euler(-20, 20, 0));
		Run(3f);
		Assert.Equal(0.3f, cam.transform.position.x, 1);
		Assert.Equal(0.2f, cam.transform.position.y, 1);
		// A tilt of 60 about y alone is expected to bring the camera back to about (0, 0) within
		// 4.5.
		Engine.SetGyro(Quaternion.Euler(0, 60, 0));
		Run(4.5f);
		Assert.Equal(0f, cam.transform.position.x, 1);
		Assert.Equal(0f, cam.transform.position.y, 1);

		Cheating cheat = new GameObject("cheat").AddComponent<Cheating>();
		Engine.Step(Dt);
		// Fifteen calls leave mNMEnabled[3] off; the sixteenth turns it on within one frame.
		for (int i = 0; i < 15; i++)
			cheat.cheating();
		Engine.Step(Dt);
		Assert.False(Vars.mNMEnabled[3]);
		cheat.cheating();
		Engine.Step(Dt);
		Assert.True(Vars.mNMEnabled[3]);
	}
}
