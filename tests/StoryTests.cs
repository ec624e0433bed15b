/*
 * Builds the Story, Tutorial and title scenes from plain objects on the test engine and plays them
 * in 1/60 s frames. Until gives the seconds each condition took, so timings can be checked.
 * BuildStory wires a Story_controller_ver2 to one chapter whose one section plays its StoryInfo
 * and DialogInfo children in child order, plus a mask Animator whose states carry the fades. The
 * tutorial tests turn prefab children into pages. The title tests hook Engine.SceneLoaded to
 * rebuild each scene's objects as it loads, so the scene changes chain through Loading. Static
 * fields on Loading_Manager, TutorialControl and playerData are set and read across the loads.
 */
using System;
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Fade = DialogInfo.FadeType;
using Side = DialogInfo.CPosition;

/// <summary>The story, tutorial, loading and title scenes, with showFPS and TextBehavior.</summary>
public class StoryTests : GameTest
{
	// ---- the host's part: input and frames ----

	// Runs frames until the condition holds (at most a minute); gives the seconds it took.
	static float Until(Func<bool> condition)
	{
		int frames = 0;
		for (; frames < 3600 && !condition(); frames++)
			Engine.Step(1f / 60f);
		// If a minute passes without the condition, this fails the test.
		Assert.True(condition());
		// Frames before the condition held, over 60; a condition already true gives 0.
		return frames / 60f;
	}

	// A press and release at a world point seen through the main camera.
	static void Tap(Vector3 world)
	{
		// Presses and releases at the same screen point, so the tap has no drag; two frames pass.
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Engine.SetMouse(screen, true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(screen, false);
		Engine.Step(1f / 60f);
	}

	static Text NewText(string name, Transform parent, string text)
	{
		// A 400 by 100 UI object with a Text; a null parent leaves it at the root.
		Text t = Scenes.UI(name, parent, 400, 100, Vector3.zero).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Full(string name, Transform parent) { return Scenes.UI(name, parent, 1920, 1080, Vector3.zero); }

	/// <summary>
	/// Reads the current state of layer 0.
	/// </summary>
	static bool InState(Animator a, string name) { return a.GetCurrentAnimatorStateInfo(0).IsName(name); }

	// ---- the Story scene ----

	class Story
	{
		public Story_controller_ver2 ctrl;
		public Animator mask;
		public GameObject titleCard, plateLeft, plateRight;
		public Sprite[] backgrounds;
		public AudioClip[] musics;
		public TextBehavior textBehavior;
	}

	static T Child<T>(GameObject section) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(section.transform);
		return go.AddComponent<T>();
	}

	static StoryInfo AddStory(GameObject section, float moveTime, params string[] texts)
	{
		StoryInfo si = Child<StoryInfo>(section);
		// Index 1 in the chapter's arrays, so the test expects bg1 and bgm1.
		si.usingBG = si.usingBGM = 1;
		si.storyEvent = new List<StoryInfo.StoryEvent> { new StoryInfo.StoryEvent {
			// Scale goes from 1 to 2 over moveTime. With 2 s and two texts, A shows at 0.5 s and B
			// by 1.1 s.
			camScale_Start = 1, camScale_End = 2, BGPosition = new Vector3(1, 2, 0), BGPivot = new Vector3(3, 0, 0), moveTime = moveTime, storyTexts = texts } };
		return si;
	}

	static DialogInfo AddDialog(GameObject section, params DialogInfo.DialogEvent[] events)
	{
		DialogInfo di = Child<DialogInfo>(section);
		di.usingBG = Scenes.BlankSprite("room");
		di.dialogEvent = new List<DialogInfo.DialogEvent>(events);
		return di;
	}

	static DialogInfo.DialogEvent Lines(DialogInfo.CharacterInfo[] who, params string[] texts)
	{
		return new DialogInfo.DialogEvent { Characters = who, dialogTexts = texts };
	}

	static DialogInfo.CharacterInfo Who(string name, Fade fade, Side side, DialogInfo.Act act = DialogInfo.Act.None)
	{
		// The sprite is named by character and fade, so each entry has its own sprite that the
		// test can compare by reference.
		return new DialogInfo.CharacterInfo { cName = name, fadeType = fade, cPosition = side, CharaAct = act, cSprite = Scenes.BlankSprite(name + fade) };
	}

	// A character prefab: child 0 holds the picture and its animations.
	static GameObject Chara(string name)
	{
		GameObject prefab = Scenes.Prefab(name);
		// The picture is child 0, which the tests reach with GetChild(0) for both its image and
		// its animator.
		Animator anim = Scenes.UI("Picture", prefab.transform, 400, 800, Vector3.zero).AddComponent<Animator>();
		// The states are named after the prefab, so CLeft uses CLeftAnim and its reverse
		// CLeftAnim_R.
		anim.AddState(name + "Anim", 0.5f);
		anim.AddState(name + "Anim_R", 0.5f);
		anim.AddState("Shake", 0.5f);
		return prefab;
	}

	// The Story scene playing chapter 0, section 0: the given section's children in order.
	static Story BuildStory(GameObject section)
	{
		Story s = new Story();
		Scenes.MainCamera();
		Transform canvas = Full("Canvas", null).transform;
		s.backgrounds = Scenes.BlankSprites("bg", 2);
		s.musics = new[] { Scenes.BlankClip("bgm0", 10), Scenes.BlankClip("bgm1", 10) };
		StoryChapters sc = new GameObject("Chapters").AddComponent<StoryChapters>();
		sc.Chapter = new List<StoryChapters.chapter> { new StoryChapters.chapter {
			// One chapter with one section; its number and name fill the title card.
			chapterNum = "Chapter 1", chapterName = "Dawn", sections = new[] { section }, backgrounds = s.backgrounds, backgroundmusics = s.musics } };

		GameObject go = new GameObject("StoryController");
		go.AddComponent<AudioSource>();
		Story_controller_ver2 c = s.ctrl = go.AddComponent<Story_controller_ver2>();
		c.SC = sc;
		s.titleCard = Full("TitleCard", canvas);
		c.chapterNum = NewText("ChapterNum", s.titleCard.transform, "");
		c.chapterName = NewText("ChapterName", s.titleCard.transform, "");
		c.BGPivot = new GameObject("BGPivot").transform;
		c.BGPos = new GameObject("BGPos").transform;
		c.BGPos.SetParent(c.BGPivot);
		c.background = new GameObject("Background").AddComponent<SpriteRenderer>();
		// The background sits under BGPos, which sits under BGPivot. Scaling the pivot zooms about
		// its point while BGPos offsets the picture from it.
		c.background.transform.SetParent(c.BGPos);

		c.storyGroup = Full("StoryGroup", canvas);
		GameObject box = Scenes.UI("TextBox", Scenes.UI("Frame", c.storyGroup.transform, 1920, 300, Vector3.zero).transform, 1800, 280, Vector3.zero);
		// The placeholder text that TextBehavior's storyText is later checked to still hold.
		c.storyText = NewText("StoryText", box.transform, "(story)");
		s.textBehavior = c.storyText.gameObject.AddComponent<TextBehavior>();
		// Both groups start hidden; the tests see each appear at a fade's dark midpoint.
		c.storyGroup.SetActive(false);

		c.DialogBG = Full("DialogBG", canvas).GetComponent<Image>();
		c.CSpriteLeft = Full("CSpriteLeft", canvas).GetComponent<Image>();
		c.CSpriteRight = Full("CSpriteRight", canvas).GetComponent<Image>();
		c.CharaGroup = Full("CharaGroup", canvas);
		c.CLeft = Chara("CLeft");
		c.CRight = Chara("CRight");
		c.dialogGroup = Scenes.UI("DialogGroup", canvas, 1920, 400, Vector3.zero);
		c.DialogText = NewText("DialogText", c.dialogGroup.transform, "");
		s.plateLeft = Scenes.UI("NamePlateLeft", c.dialogGroup.transform, 100, 80, new Vector3(-1700, 200, 0));
		c.CNameLeft = NewText("NameLeft", s.plateLeft.transform, "");
		s.plateRight = Scenes.UI("NamePlateRight", c.dialogGroup.transform, 100, 80, new Vector3(1700, 200, 0));
		c.CNameRight = NewText("NameRight", s.plateRight.transform, "");
		c.WaitingMark = Scenes.UI("WaitingMark", c.dialogGroup.transform, 40, 40, Vector3.zero);
		// Hidden until a line is fully shown.
		c.WaitingMark.SetActive(false);
		c.dialogGroup.SetActive(false);

		// The mask's fades: the exit of "FadeOutAndIn" is its dark midpoint, where AnimBoolControl sets fadeMiddle.
		c.Mask = Full("Mask", canvas);
		s.mask = c.Mask.AddComponent<Animator>();
		s.mask.AddState("Clear", 0f);
		// 0.78 s to the dark midpoint, then 0.78 s of FadeIn to Clear. FadeOut lasts 1 s with no
		// exit and comes before Loading.
		s.mask.AddState("FadeOutAndIn", 0.78f, "FadeIn", new AnimBoolControl());
		s.mask.AddState("FadeIn", 0.78f, "Clear");
		s.mask.AddState("FadeOut", 1f);
		return s;
	}

	[Fact]
	public void StorySectionShowsTitlePansSceneTypesDialogueThenLoadsWhereToGo()
	{
		GameObject section = new GameObject("Section");
		AddStory(section, 2f, "A", "B");
		DialogInfo di = AddDialog(section, Lines(new[] { Who("Ann", Fade.Stay, Side.Left) }, "Hello", "Bye"));
		Story s = BuildStory(section);
		// Loading is expected to take this scene number when the section ends.
		Story_controller_ver2.whereToGo = 10;
		Text story = s.ctrl.storyText, dialog = s.ctrl.DialogText;

		// The title card shows for 3 s before the fade starts.
		Assert.InRange(Until(() => InState(s.mask, "FadeOutAndIn")), 2.95f, 3.05f);
		Assert.Equal("Chapter 1", s.ctrl.chapterNum.text);
		Assert.True(s.titleCard.activeSelf);
		// the title card goes and the scene comes at the dark midpoint of the fade
		Assert.InRange(Until(() => s.ctrl.storyGroup.activeSelf), 0.75f, 0.8f);
		Assert.False(s.titleCard.activeSelf);
		Assert.Same(s.backgrounds[1], s.ctrl.background.sprite);
		// bgm1 was played.
		Assert.Contains(s.musics[1], Engine.OneShots);

		// the background pans over moveTime, its texts in turn
		Run(0.5f);
		Assert.Equal("A", story.text);
		// the background placed once at (1, 2), then scaled about the pivot at (3, 0)
		Assert.Equal(new Vector3(3, 0, 0), s.ctrl.BGPivot.position);
		// A pivot at (3, 0) with BGPos at local (-2, 2) puts the background at world (1, 2) while
		// the scale is 1.
		Assert.Equal(new Vector3(-2, 2, 0), s.ctrl.BGPos.localPosition);
		// 0.5 s into a 2 s pan from scale 1 to 2 gives about 1.25; at 1.1 s it is about 1.55.
		Assert.InRange(s.ctrl.BGPivot.localScale.x, 1.2f, 1.3f);
		Run(0.6f);
		Assert.Equal("B", story.text);
		Assert.InRange(s.ctrl.BGPivot.localScale.x, 1.5f, 1.6f);
		Assert.Equal("(story)", s.textBehavior.storyText);

		// after the pan a fade, and the dialogue from its midpoint
		Assert.InRange(Until(() => s.ctrl.dialogGroup.activeSelf), 1.6f, 1.8f);
		Assert.Same(di.usingBG, s.ctrl.DialogBG.sprite);
		// The story text box, child 0 of the frame, is hidden once the dialogue starts.
		Assert.False(s.ctrl.storyGroup.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
		Run(0.2f);
		// 0.2 s in, only the first few letters are typed.
		Assert.InRange(dialog.text.Length, 1, 4);
		Assert.StartsWith(dialog.text, "Hello");
		Assert.False(s.ctrl.WaitingMark.activeSelf);
		// A tap mid-line completes it and shows the waiting mark; the next tap starts the next
		// line.
		Tap(Vector3.zero);
		Assert.Equal("Hello", dialog.text);
		Assert.True(s.ctrl.WaitingMark.activeSelf);
		Tap(Vector3.zero);
		Assert.NotEqual("Hello", dialog.text);
		Assert.False(s.ctrl.WaitingMark.activeSelf);
		Run(0.4f);
		Assert.Equal("Bye", dialog.text);
		Assert.True(s.ctrl.WaitingMark.activeSelf);

		// the last line read, a tap fades out and a second later Loading takes whereToGo
		Tap(Vector3.zero);
		// A tap on the last line starts the fade out.
		Assert.True(InState(s.mask, "FadeOut"));
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 0.9f, 1.05f);
		Assert.Equal(10, Loading_Manager.theSceneToLoad);
	}

	[Fact]
	public void DialogueCharactersEnterOnTheirSideChangeShakeAndLeave()
	{
		GameObject section = new GameObject("Section");
		AddDialog(section,
			Lines(new[] { Who("Ann", Fade.In, Side.Left), Who("Bob", Fade.In, Side.Left), Who("Cy", Fade.In, Side.Right) }, "Hi"),
			Lines(new[] { Who("Cy", Fade.Stay, Side.Right, DialogInfo.Act.Shake), Who("Ann", Fade.Out, Side.Left) }, "Go"),
			Lines(new[] { Who("Bob", Fade.Out, Side.Left), Who("Cy", Fade.Out, Side.Right) }, "Bye"));
		Story s = BuildStory(section);
		DialogInfo.DialogEvent[] ev = s.ctrl.SC.Chapter[0].sections[0].GetComponentInChildren<DialogInfo>().dialogEvent.ToArray();
		Until(() => s.ctrl.dialogGroup.activeSelf);

		// the speaker's plate, widened 56 a letter past the first
		Assert.True(s.plateLeft.activeSelf);
		Assert.False(s.plateRight.activeSelf);
		Assert.Equal("Ann", s.ctrl.CNameLeft.text);
		// The plate's right edge is -1572 plus 56 for each letter after the first. Ann has 3
		// letters, so -1460.
		Assert.Equal(-1572f + 2 * 56, s.plateLeft.GetComponent<RectTransform>().offsetMax.x, 3);
		// each on a side 150 further out than the one before
		Transform group = s.ctrl.CharaGroup.transform;
		Assert.Equal(3, group.childCount);
		GameObject ann = group.GetChild(0).gameObject, bob = group.GetChild(1).gameObject, cy = group.GetChild(2).gameObject;
		// Ann is first on the left at -460 and Bob is 150 further out at -610; Cy is first on the
		// right at 460.
		Assert.Equal(-460f, ann.transform.localPosition.x);
		Assert.Equal(-610f, bob.transform.localPosition.x);
		Assert.Equal(460f, cy.transform.localPosition.x);
		Assert.Same(ev[0].Characters[1].cSprite, bob.transform.GetChild(0).GetComponent<Image>().sprite);

		Run(0.3f);
		Tap(Vector3.zero);
		Assert.True(s.plateRight.activeSelf);
		Assert.False(s.plateLeft.activeSelf);
		// The right plate widens leftwards. Cy has 2 letters, so its left edge is 1516.
		Assert.Equal(1572f - 56, s.plateRight.GetComponent<RectTransform>().offsetMin.x, 3);
		Image cyPicture = cy.transform.GetChild(0).GetComponent<Image>();
		Assert.Same(ev[1].Characters[0].cSprite, cyPicture.sprite);
		// The Shake act plays the Shake state on the picture.
		Assert.True(InState(cyPicture.GetComponent<Animator>(), "Shake"));
		// Fading out plays the side's reverse animation.
		Assert.True(InState(ann.transform.GetChild(0).GetComponent<Animator>(), "CLeftAnim_R"));
		// the one who left goes a second later, and the rest of that side slide back in
		Run(1.2f);
		Assert.False(ann);
		// Bob has slid in from -610.
		Assert.Equal(-457.5f, bob.transform.localPosition.x, 3);
		// the last one on each side leaves with nothing left to slide
		Tap(Vector3.zero);
		Run(1.2f);
		// Both last characters have gone and the group is empty.
		Assert.Equal(0, group.childCount);
		Assert.Equal("Bye", s.ctrl.DialogText.text);
	}

	[Fact]
	public void SkipToNextEventWaitsOutTheTitleThenFadesToTheNextEventOrOut()
	{
		GameObject section = new GameObject("Section");
		AddDialog(section, Lines(new[] { Who("Ann", Fade.Stay, Side.Left) }, "Hi", "It is a long way home", "Bye"));
		DialogInfo di = AddDialog(section, Lines(new[] { Who("Bob", Fade.Stay, Side.Right) }, "Yo"));
		AddStory(section, 2f, "A", "B");
		AddStory(section, 5f, "C").storyEvent[0].BGPosition = new Vector3(3, 0, 0);
		Story s = BuildStory(section);

		Run(1f);
		// Skipping during the title card leaves the mask Clear, and the title plays out.
		s.ctrl.SkipToNextEvent();
		Assert.True(InState(s.mask, "Clear"));
		// The rest of the 3 s title plus the 0.78 s to the fade's midpoint, less the 1 s already
		// run.
		Assert.InRange(Until(() => s.ctrl.storyGroup.activeSelf), 2.7f, 2.85f);
		// skipped from the second line as it types: the next event plays from its start, the old line stops
		Run(0.3f);
		Tap(Vector3.zero);
		Run(0.2f);
		s.ctrl.SkipToNextEvent();
		// Mid-event, a skip starts FadeOutAndIn at once.
		Assert.True(InState(s.mask, "FadeOutAndIn"));
		// The next event's background arrives at the fade's 0.78 s midpoint.
		Assert.InRange(Until(() => s.ctrl.DialogBG.sprite == di.usingBG), 0.75f, 0.8f);
		Run(0.5f);
		Assert.Equal("Yo", s.ctrl.DialogText.text);
		// skipped from the middle of a pan: the next pan too
		Tap(Vector3.zero);
		Run(1.2f);
		Assert.Equal("B", s.ctrl.storyText.text);
		s.ctrl.SkipToNextEvent();
		Until(() => s.ctrl.storyText.text == "C");
		// After the skip, C starts at scale 1 with its background at BGPosition (3, 0).
		Assert.InRange(s.ctrl.BGPivot.localScale.x, 1f, 1.01f);
		Assert.Equal(new Vector3(3, 0, 0), s.ctrl.BGPos.position);
		s.ctrl.SkipToNextEvent();
		// A skip on the last event fades out, and Loading then takes scene 2.
		Assert.True(InState(s.mask, "FadeOut"));
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 0.95f, 1.05f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
	}

	static Animator BuildOldStory()
	{
		Story_Controller c = new GameObject("StoryController").AddComponent<Story_Controller>();
		c.backgroundAnim = new GameObject("Background").AddComponent<Animator>();
		// StoryBG1_1_1 runs for 2 s and then StoryBG1_1_4 for 3 s, 5 s in all.
		c.backgroundAnim.AddState("StoryBG1_1_1", 2f, "StoryBG1_1_4");
		c.backgroundAnim.AddState("StoryBG1_1_4", 3f);
		c.textfieldAnim = new GameObject("TextField").AddComponent<Animator>();
		return c.backgroundAnim;
	}

	[Fact]
	public void OldStoryAsksForTheSongListOnTapSpaceOrItsLastBackgroundPlayedThrough()
	{
		BuildOldStory();
		Scenes.MainCamera();
		Run(0.5f);
		// A tap after half a second sends Loading to scene 2.
		Tap(Vector3.zero);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);

		// Cleared so the Space check below shows its own effect.
		Loading_Manager.theSceneToLoad = 0;
		BuildOldStory();
		Run(0.5f);
		Engine.SetKey(KeyCode.Space, true);
		Engine.Step(1f / 60f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);

		Engine.SetKey(KeyCode.Space, false);
		// Back in Story before building again, so the later load is visible in loadedLevelName.
		Application.LoadLevel("Story");
		Engine.Step(1f / 60f);
		Loading_Manager.theSceneToLoad = 0;
		Animator bg = BuildOldStory();
		// At 4.9 s the last background is still playing and nothing has loaded; the load follows
		// once it has played through.
		Run(4.9f);
		Assert.True(InState(bg, "StoryBG1_1_4"));
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 0.05f, 0.2f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
	}

	// ---- the Tutorial scene ----

	// The Tutorial scene: a prefab a tutorial, a child a page; the page board (a tap goes on); previous and next.
	static TutorialControl BuildTutorial(params int[] pages)
	{
		Scenes.MainCamera();
		GameObject[] prefabs = new GameObject[pages.Length];
		for (int t = 0; t < pages.Length; t++)
		{
			prefabs[t] = Scenes.Prefab("Tutorial" + t);
			for (int p = 0; p < pages[t]; p++)
			{
				GameObject page = new GameObject("Page" + p);
				page.transform.SetParent(prefabs[t].transform);
				TutorialVars v = page.AddComponent<TutorialVars>();
				v.tutorialPic = Scenes.BlankSprites("pic" + t + p + "_", 2);
				v.tutorialTitle = "Tutorial " + t + " page " + p;
				v.tutorialText = new[] { "first", "second" };
			}
		}
		GameObject board = new GameObject("TutorialBoard");
		// An 8 by 8 collider at the origin, so taps at 0 hit the board and buttons at ±7 lie
		// outside it.
		board.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
		TutorialControl c = board.AddComponent<TutorialControl>();
		c.tutorialPrefab = prefabs;
		c.tutorialPic = new GameObject("Picture").AddComponent<SpriteRenderer>();
		c.tutorialTitle = new GameObject("Title").AddComponent<TextMesh>();
		c.tutorialText = new GameObject("Text").AddComponent<TextMesh>();
		c.pageText = new GameObject("Page").AddComponent<TextMesh>();
		// num -1 steps back a page and +1 steps forward.
		c.previous = PageButton("Previous", c, -1, -7f);
		c.next = PageButton("Next", c, 1, 7f);
		return c;
	}

	static GameObject PageButton(string name, TutorialControl c, int num, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider2D>();
		ChangePage p = go.AddComponent<ChangePage>();
		p.TutorialController = c;
		p.num = num;
		return go;
	}

	static Sprite Picture(TutorialControl c, int page, int pic)
	{
		// The picture comes from page 'page' of the current tutorial's prefab.
		return c.tutorialPrefab[TutorialControl.currentTutorial].transform.GetChild(page).GetComponent<TutorialVars>().tutorialPic[pic];
	}

	static void Loading() { new GameObject("LoadingManager").AddComponent<Loading_Manager>(); }

	[Fact]
	public void TutorialPagesTurnByButtonsAndTapsThenUnlockAndReturn()
	{
		// Loading is expected to take this scene number after the last page.
		TutorialControl.tutorialReturnScene = 2;
		TutorialControl c = BuildTutorial(3);
		Engine.Step(1f / 60f);
		// Shows the page and the total, counting from 1.
		Assert.Equal("1/3", c.pageText.text);
		Assert.Equal("Tutorial 0 page 0", c.tutorialTitle.text);
		// Each line is followed by a newline.
		Assert.Equal("first\nsecond\n", c.tutorialText.text);
		Assert.False(c.previous.activeSelf);
		Assert.True(c.next.activeSelf);
		// the pictures of a page cycle every 2 s
		Assert.Same(Picture(c, 0, 0), c.tutorialPic.sprite);
		// 2.1 s is past the 2 s change; 2 s more wraps back to the first of two pictures.
		Run(2.1f);
		Assert.Same(Picture(c, 0, 1), c.tutorialPic.sprite);
		Run(2f);
		Assert.Same(Picture(c, 0, 0), c.tutorialPic.sprite);

		Tap(new Vector3(7, 0, 0));
		Assert.Equal("2/3", c.pageText.text);
		Assert.Equal("Tutorial 0 page 1", c.tutorialTitle.text);
		Assert.Same(Picture(c, 1, 0), c.tutorialPic.sprite);
		Assert.True(c.previous.activeSelf);
		Tap(new Vector3(-7, 0, 0));
		Assert.Equal("1/3", c.pageText.text);
		Assert.False(c.previous.activeSelf);
		// Taps on the board turn forward, like next.
		Tap(Vector3.zero);
		Tap(Vector3.zero);
		Assert.Equal("3/3", c.pageText.text);
		Assert.False(c.next.activeSelf);
		Assert.False(Vars.tutorialUnlocked[0]);

		// a tap past the last page unlocks the tutorial and goes to its return scene
		Tap(Vector3.zero);
		Assert.Equal("3/3", c.pageText.text);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.True(Vars.tutorialUnlocked[0]);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
	}

	[Fact]
	public void TutorialsOwedFromTheSongListPlayInTurnThenTheGame()
	{
		// as the song book leaves them for a level-3 song with tutorials 1 to 3 locked
		playerData.songs = new Vars.music[1];
		// The song is level 3.
		playerData.songs[0].mDiff = 3;
		TutorialControl.currentTutorial = 1;
		// Counts the tutorials left after the current one: 2 here, then 1 and 0.
		playerData.tutorials = 2;
		TutorialControl.fromSongList = true;
		TutorialControl c = BuildTutorial(1, 1, 1, 1);
		// Each load of Tutorial builds it again and each Loading gets its manager, so the chain of
		// scenes can run.
		Engine.SceneLoaded = name =>
		{
			if (name == "Loading")
				Loading();
			if (name == "Tutorial")
				c = BuildTutorial(1, 1, 1, 1);
		};

		for (int next = 2; next <= 3; next++)
		{
			Engine.Step(1f / 60f);
			Assert.Equal("Tutorial " + (next - 1) + " page 0", c.tutorialTitle.text);
			Assert.False(c.next.activeSelf);
			Tap(Vector3.zero);
			// Between owed tutorials Loading takes 10, which brings Tutorial back, as the Until
			// below shows.
			Assert.Equal(10, Loading_Manager.theSceneToLoad);
			Assert.Equal(next, TutorialControl.currentTutorial);
			// 3 - next: 1 left, then 0.
			Assert.Equal(3 - next, playerData.tutorials);
			Until(() => Application.loadedLevelName == "Tutorial");
		}
		// After the last owed tutorial, fromSongList is off and the return scene is 3, so the
		// final tap leads to Game_Play.
		Assert.False(TutorialControl.fromSongList);
		Assert.Equal(3, TutorialControl.tutorialReturnScene);
		Engine.Step(1f / 60f);
		Assert.Equal("Tutorial 3 page 0", c.tutorialTitle.text);
		Tap(Vector3.zero);
		Assert.Equal(3, Loading_Manager.theSceneToLoad);
		Until(() => Application.loadedLevelName == "Game_Play");
		Assert.True(Vars.tutorialUnlocked[1] && Vars.tutorialUnlocked[2] && Vars.tutorialUnlocked[3]);
	}

	// ---- the title: Frontpage, Prologue, Loading ----

	class Title { public Load_Scene load; public GameObject button, music, fps; }

	// The Frontpage: the song table, the title music (kept until the list scenes), the FPS counter, the start button.
	static Title BuildFrontpage(bool withSongs)
	{
		Title t = new Title();
		// With the song table loaded, the title test sees songSetReady true.
		if (withSongs)
			Scenes.PlayerData();
		t.music = new GameObject("TitleMusic");
		// A 60 s title clip that must outlast the Prologue and Loading.
		t.music.AddComponent<AudioSource>().clip = Scenes.BlankClip("title", 60);
		t.music.AddComponent<BGM_Ctrl>();
		t.music.AddComponent<CheckTheScene>();
		t.fps = new GameObject("FPS");
		t.fps.AddComponent<Text>();
		t.fps.AddComponent<showFPS>();
		GameObject go = new GameObject("LoadScene");
		go.AddComponent<AudioSource>().clip = Scenes.BlankClip("click", 0.5f);
		t.load = go.AddComponent<Load_Scene>();
		t.load.button = Scenes.UI("StartButton", null, 300, 100, Vector3.zero);
		t.button = t.load.button;
		return t;
	}

	[Fact]
	public void TitleGoesThroughThePrologueAndLoadingToTheMainList()
	{
		Title t = null;
		Engine.SceneLoaded = name =>
		{
			if (name == "Frontpage")
				t = BuildFrontpage(true);
			if (name == "Prologue")
				new GameObject("PrologueCamera").AddComponent<CamCtrlInPrologue>();
			if (name == "Loading")
				Loading();
		};
		Application.LoadLevel("Frontpage");
		Engine.Step(1f / 60f);

		// the start button once 3.5 s have passed and the songs are read
		Run(3.4f);
		Assert.False(t.button.activeSelf);
		Assert.True(playerData.songSetReady);
		Assert.InRange(Until(() => t.button.activeSelf), 0.05f, 0.15f);
		t.load.goToNextScene();
		// The second call adds no sound; only one one-shot is recorded.
		t.load.goToNextScene();
		Assert.Single(Engine.OneShots);
		// About a second after the press, the Prologue loads.
		Assert.InRange(Until(() => Application.loadedLevelName == "Prologue"), 0.95f, 1.05f);
		Assert.True(t.music);

		// the prologue runs 23 s, then Loading takes the main list
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 22.95f, 23.05f);
		Assert.Equal(1, Loading_Manager.theSceneToLoad);
		Assert.True(t.music);
		Run(0.9f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.InRange(Until(() => Application.loadedLevelName == "Main_List"), 0.05f, 0.2f);
		Engine.Step(1f / 60f);
		// The title music goes once Main_List has loaded, while the FPS counter stays.
		Assert.False(t.music);
		Assert.True(t.fps);
		// Stepping at 60 frames a second shows 60.
		Assert.Equal("60", t.fps.GetComponent<Text>().text);
	}

	[Fact]
	public void StartButtonWaitsForTheSongTable()
	{
		Title t = BuildFrontpage(false);
		Run(5f);
		Assert.False(t.button.activeSelf);
		playerData.songSetReady = true;
		Assert.InRange(Until(() => t.button.activeSelf), 0f, 0.5f);
	}

	[Fact]
	public void SceneCheckerStaysThroughLoadingUntilAPlayHasBeen()
	{
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<BGM_Ctrl>();
		music.AddComponent<CheckTheScene>();
		foreach (string scene in new[] { "Loading", "Game_Play", "Loading" })
		{
			Assert.True(music);
			Application.LoadLevel(scene);
			// 0.1 s in each scene. The music lasts through Loading and Game_Play and goes on the
			// Loading after them.
			Run(0.1f);
		}
		Assert.False(music);
	}
}
