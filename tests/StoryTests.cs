using System;
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Fade = DialogInfo.FadeType;
using Side = DialogInfo.CPosition;

/// <summary>Jobs 17-19 (story, tutorial, loading and title) and showFPS and TextBehavior of job 23.</summary>
public class StoryTests : GameTest
{
	// ---- the host's part: input and frames ----

	/// <summary>Runs frames until the condition holds (at most a minute); gives the seconds it took.</summary>
	static float Until(Func<bool> condition)
	{
		int frames = 0;
		for (; frames < 3600 && !condition(); frames++)
			Engine.Step(1f / 60f);
		Assert.True(condition());
		return frames / 60f;
	}

	/// <summary>A press and release of the pointer, at a world point seen through the main camera.</summary>
	static void Tap(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Engine.SetMouse(screen, true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(screen, false);
		Engine.Step(1f / 60f);
	}

	static Text NewText(string name, Transform parent, string text)
	{
		Text t = Scenes.UI(name, parent, 400, 100, Vector3.zero).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static bool InState(Animator a, string name) { return a.GetCurrentAnimatorStateInfo(0).IsName(name); }

	// ---- the Story scene ----

	class Story
	{
		public Story_controller_ver2 ctrl;
		public Animator mask;
		public GameObject titleCard, storyGroup, dialogGroup, plateLeft, plateRight, waitingMark, charaGroup;
		public Sprite[] backgrounds;
		public AudioClip[] musics;
		public TextBehavior textBehavior;
	}

	static StoryInfo AddStory(GameObject section, params StoryInfo.StoryEvent[] events)
	{
		GameObject go = new GameObject("Story");
		go.transform.SetParent(section.transform);
		StoryInfo si = go.AddComponent<StoryInfo>();
		si.usingBG = 1;
		si.usingBGM = 1;
		si.storyEvent = new List<StoryInfo.StoryEvent>(events);
		return si;
	}

	static StoryInfo.StoryEvent Pan(float moveTime, params string[] texts)
	{
		return new StoryInfo.StoryEvent { camScale_Start = 1, camScale_End = 2, BGPosition = new Vector3(1, 2, 0), BGPivot = new Vector3(3, 0, 0), moveTime = moveTime, storyTexts = texts };
	}

	static DialogInfo AddDialog(GameObject section, params DialogInfo.DialogEvent[] events)
	{
		GameObject go = new GameObject("Dialog");
		go.transform.SetParent(section.transform);
		DialogInfo di = go.AddComponent<DialogInfo>();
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
		return new DialogInfo.CharacterInfo { cName = name, fadeType = fade, cPosition = side, CharaAct = act, cSprite = Scenes.BlankSprite(name + fade) };
	}

	// A character prefab: child 0 holds the picture and its animations.
	static GameObject Chara(string name)
	{
		GameObject prefab = Scenes.Prefab(name);
		Animator anim = Scenes.UI("Picture", prefab.transform, 400, 800, Vector3.zero).AddComponent<Animator>();
		anim.AddState(name + "Anim", 0.5f);
		anim.AddState(name + "Anim_R", 0.5f);
		anim.AddState("Shake", 0.5f);
		return prefab;
	}

	/// <summary>The Story scene playing chapter 0, section 0: the given section's children in order.</summary>
	static Story BuildStory(GameObject section)
	{
		Story s = new Story();
		Scenes.MainCamera();
		Transform canvas = Scenes.UI("Canvas", null, 1920, 1080, Vector3.zero).transform;
		s.backgrounds = Scenes.BlankSprites("bg", 2);
		s.musics = new[] { Scenes.BlankClip("bgm0", 10), Scenes.BlankClip("bgm1", 10) };
		StoryChapters sc = new GameObject("Chapters").AddComponent<StoryChapters>();
		sc.Chapter = new List<StoryChapters.chapter> { new StoryChapters.chapter {
			chapterNum = "Chapter 1", chapterName = "Dawn", sections = new[] { section }, backgrounds = s.backgrounds, backgroundmusics = s.musics } };

		GameObject go = new GameObject("StoryController");
		go.AddComponent<AudioSource>();
		Story_controller_ver2 c = s.ctrl = go.AddComponent<Story_controller_ver2>();
		c.SC = sc;
		s.titleCard = Scenes.UI("TitleCard", canvas, 1920, 1080, Vector3.zero);
		c.chapterNum = NewText("ChapterNum", s.titleCard.transform, "");
		c.chapterName = NewText("ChapterName", s.titleCard.transform, "");
		c.BGPivot = new GameObject("BGPivot").transform;
		c.BGPos = new GameObject("BGPos").transform;
		c.BGPos.SetParent(c.BGPivot);
		c.background = new GameObject("Background").AddComponent<SpriteRenderer>();
		c.background.transform.SetParent(c.BGPos);

		s.storyGroup = c.storyGroup = Scenes.UI("StoryGroup", canvas, 1920, 1080, Vector3.zero);
		GameObject box = Scenes.UI("TextBox", Scenes.UI("Frame", s.storyGroup.transform, 1920, 300, Vector3.zero).transform, 1800, 280, Vector3.zero);
		c.storyText = NewText("StoryText", box.transform, "(story)");
		s.textBehavior = c.storyText.gameObject.AddComponent<TextBehavior>();
		s.storyGroup.SetActive(false);

		c.DialogBG = Scenes.UI("DialogBG", canvas, 1920, 1080, Vector3.zero).GetComponent<Image>();
		c.CSpriteLeft = Scenes.UI("CSpriteLeft", canvas, 400, 800, Vector3.zero).GetComponent<Image>();
		c.CSpriteRight = Scenes.UI("CSpriteRight", canvas, 400, 800, Vector3.zero).GetComponent<Image>();
		s.charaGroup = c.CharaGroup = Scenes.UI("CharaGroup", canvas, 1920, 1080, Vector3.zero);
		c.CLeft = Chara("CLeft");
		c.CRight = Chara("CRight");
		s.dialogGroup = c.dialogGroup = Scenes.UI("DialogGroup", canvas, 1920, 400, Vector3.zero);
		c.DialogText = NewText("DialogText", s.dialogGroup.transform, "");
		s.plateLeft = Scenes.UI("NamePlateLeft", s.dialogGroup.transform, 100, 80, new Vector3(-1700, 200, 0));
		c.CNameLeft = NewText("NameLeft", s.plateLeft.transform, "");
		s.plateRight = Scenes.UI("NamePlateRight", s.dialogGroup.transform, 100, 80, new Vector3(1700, 200, 0));
		c.CNameRight = NewText("NameRight", s.plateRight.transform, "");
		s.waitingMark = c.WaitingMark = Scenes.UI("WaitingMark", s.dialogGroup.transform, 40, 40, Vector3.zero);
		s.waitingMark.SetActive(false);
		s.dialogGroup.SetActive(false);

		// The mask's fades: the exit of "FadeOutAndIn" is its dark midpoint, where AnimBoolControl sets fadeMiddle.
		c.Mask = Scenes.UI("Mask", canvas, 1920, 1080, Vector3.zero);
		s.mask = c.Mask.AddComponent<Animator>();
		s.mask.AddState("Clear", 0f);
		s.mask.AddState("FadeOutAndIn", 0.78f, "FadeIn", new AnimBoolControl());
		s.mask.AddState("FadeIn", 0.78f, "Clear");
		s.mask.AddState("FadeOut", 1f);
		return s;
	}

	[Fact]
	public void StorySectionShowsTitlePansSceneTypesDialogueThenLoadsWhereToGo()
	{
		GameObject section = new GameObject("Section");
		AddStory(section, Pan(2f, "A", "B"));
		DialogInfo di = AddDialog(section, Lines(new[] { Who("Ann", Fade.Stay, Side.Left) }, "Hello", "Bye"));
		Story s = BuildStory(section);
		Story_controller_ver2.whereToGo = 10;
		Text story = s.ctrl.storyText, dialog = s.ctrl.DialogText;

		Assert.InRange(Until(() => InState(s.mask, "FadeOutAndIn")), 2.95f, 3.05f);
		Assert.Equal("Chapter 1", s.ctrl.chapterNum.text);
		Assert.Equal("Dawn", s.ctrl.chapterName.text);
		Assert.True(s.titleCard.activeSelf);
		// the title card goes and the scene comes at the dark midpoint of the fade
		Assert.InRange(Until(() => s.storyGroup.activeSelf), 0.75f, 0.8f);
		Assert.False(s.titleCard.activeSelf);
		Assert.Same(s.backgrounds[1], s.ctrl.background.sprite);
		Assert.Contains(s.musics[1], Engine.OneShots);

		// the background pans over moveTime, its texts in turn
		Run(0.5f);
		Assert.Equal("A", story.text);
		// the background placed once at (1, 2), then scaled about the pivot at (3, 0)
		Assert.Equal(new Vector3(3, 0, 0), s.ctrl.BGPivot.position);
		Assert.Equal(new Vector3(-2, 2, 0), s.ctrl.BGPos.localPosition);
		Assert.InRange(s.ctrl.BGPivot.localScale.x, 1.2f, 1.3f);
		Run(0.6f);
		Assert.Equal("B", story.text);
		Assert.InRange(s.ctrl.BGPivot.localScale.x, 1.5f, 1.6f);
		Assert.Equal("(story)", s.textBehavior.storyText);

		// after the pan a fade, and the dialogue from its midpoint
		Assert.InRange(Until(() => s.dialogGroup.activeSelf), 1.6f, 1.8f);
		Assert.Same(di.usingBG, s.ctrl.DialogBG.sprite);
		Assert.False(s.ctrl.storyGroup.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
		Run(0.2f);
		Assert.InRange(dialog.text.Length, 1, 4);
		Assert.StartsWith(dialog.text, "Hello");
		Assert.False(s.waitingMark.activeSelf);
		Tap(Vector3.zero);
		Assert.Equal("Hello", dialog.text);
		Assert.True(s.waitingMark.activeSelf);
		Run(0.5f);
		Assert.Equal("Hello", dialog.text);
		Tap(Vector3.zero);
		Assert.NotEqual("Hello", dialog.text);
		Assert.False(s.waitingMark.activeSelf);
		Run(0.4f);
		Assert.Equal("Bye", dialog.text);
		Assert.True(s.waitingMark.activeSelf);

		// the last line read, a tap fades out and a second later Loading takes whereToGo
		Tap(Vector3.zero);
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
			Lines(new[] { Who("Cy", Fade.Stay, Side.Right, DialogInfo.Act.Shake), Who("Ann", Fade.Out, Side.Left) }, "Go"));
		Story s = BuildStory(section);
		DialogInfo.DialogEvent[] ev = s.ctrl.SC.Chapter[0].sections[0].GetComponentInChildren<DialogInfo>().dialogEvent.ToArray();
		Until(() => s.dialogGroup.activeSelf);

		// the speaker's plate, widened 56 a letter past the first
		Assert.True(s.plateLeft.activeSelf);
		Assert.False(s.plateRight.activeSelf);
		Assert.Equal("Ann", s.ctrl.CNameLeft.text);
		Assert.Equal(-1572f + 2 * 56, s.plateLeft.GetComponent<RectTransform>().offsetMax.x, 3);
		// each on a side 150 further out than the one before
		Transform group = s.charaGroup.transform;
		Assert.Equal(3, group.childCount);
		GameObject ann = group.GetChild(0).gameObject, bob = group.GetChild(1).gameObject, cy = group.GetChild(2).gameObject;
		Assert.Equal(-460f, ann.transform.localPosition.x);
		Assert.Equal(-610f, bob.transform.localPosition.x);
		Assert.Equal(460f, cy.transform.localPosition.x);
		Assert.Same(ev[0].Characters[1].cSprite, bob.transform.GetChild(0).GetComponent<Image>().sprite);

		Run(0.3f);
		Tap(Vector3.zero);
		Assert.True(s.plateRight.activeSelf);
		Assert.False(s.plateLeft.activeSelf);
		Assert.Equal(1572f - 56, s.plateRight.GetComponent<RectTransform>().offsetMin.x, 3);
		Image cyPicture = cy.transform.GetChild(0).GetComponent<Image>();
		Assert.Same(ev[1].Characters[0].cSprite, cyPicture.sprite);
		Assert.True(InState(cyPicture.GetComponent<Animator>(), "Shake"));
		Assert.True(InState(ann.transform.GetChild(0).GetComponent<Animator>(), "CLeftAnim_R"));
		Assert.Same(ev[1].Characters[1].cSprite, ann.transform.GetChild(0).GetComponent<Image>().sprite);
		// the one who left goes a second later, and the rest of that side slide back in
		Run(1.2f);
		Assert.False(ann);
		Assert.Equal(-457.5f, bob.transform.localPosition.x, 3);
		Assert.Equal(460f, cy.transform.localPosition.x);
	}

	[Fact]
	public void SkipToNextEventWaitsOutTheTitleThenFadesToTheNextEventOrOut()
	{
		GameObject section = new GameObject("Section");
		AddStory(section, Pan(5f, "A"));
		DialogInfo di = AddDialog(section, Lines(new[] { Who("Ann", Fade.Stay, Side.Left) }, "Hi"));
		Story s = BuildStory(section);

		Run(1f);
		s.ctrl.SkipToNextEvent();
		Assert.True(InState(s.mask, "Clear"));
		Assert.InRange(Until(() => s.storyGroup.activeSelf), 2.7f, 2.85f);
		Run(0.5f);
		s.ctrl.SkipToNextEvent();
		Assert.True(InState(s.mask, "FadeOutAndIn"));
		Assert.InRange(Until(() => s.ctrl.DialogBG.sprite == di.usingBG), 0.75f, 0.8f);
		Run(0.1f);
		Assert.True(s.dialogGroup.activeSelf);
		s.ctrl.SkipToNextEvent();
		Assert.True(InState(s.mask, "FadeOut"));
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 0.95f, 1.05f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
	}

	static Animator BuildOldStory()
	{
		Story_Controller c = new GameObject("StoryController").AddComponent<Story_Controller>();
		c.backgroundAnim = new GameObject("Background").AddComponent<Animator>();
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
		Tap(Vector3.zero);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);

		Loading_Manager.theSceneToLoad = 0;
		BuildOldStory();
		Run(0.5f);
		Engine.SetKey(KeyCode.Space, true);
		Engine.Step(1f / 60f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);

		Engine.SetKey(KeyCode.Space, false);
		Application.LoadLevel("Story");
		Engine.Step(1f / 60f);
		Loading_Manager.theSceneToLoad = 0;
		Animator bg = BuildOldStory();
		Run(4.9f);
		Assert.True(InState(bg, "StoryBG1_1_4"));
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.InRange(Until(() => Application.loadedLevelName == "Loading"), 0.05f, 0.2f);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
	}
}
