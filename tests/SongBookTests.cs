using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The song book (Book_Usage2 and its parts), the results screen and the older song list.</summary>
public class SongBookTests : GameTest
{
	[Fact]
	public void SongBookShowsTheSongTurnsPagesAndStartsOnTwoTaps()
	{
		playerData data = SongTable();
		Vars.tutorialUnlocked[2] = true;
		playerData.tempSerial = 1;
		playerData.songs[1].mHighScore = 8500;
		playerData.songs[1].mMaxScore = 10000;
		playerData.songs[1].mAchievement = 1;
		Book_Usage2 book = SongBook();
		Run(0.2f);
		Assert.Equal((data.songsClip[0], true), (Music(book).clip, Music(book).isPlaying));
		Page_Info page = P(book.page01);
		Assert.Equal((0, "85.00%", true), (page.mySongSerial, page.scoreText.text, page.clearSeal.enabled));
		Assert.Equal((achievements[0], songNames[0]), (page.achievementPic.sprite, page.songName.sprite));
		Assert.Equal((levels[playerData.songs[2].mLevel], book.ranks[2]), (page.diffSerial[2].sprite, book.rank.sprite));

		// The left circle opens the high-score board; the next press closes it.
		Click(-4.4f, -4f);
		Assert.Equal((1, "8500"), (Book_Usage2.floating, book.highScore.text));
		Run(0.6f);
		Assert.Equal(-823f, book.leftFloatingBoard.localPosition.x, 2);
		Click(0f, -3f);
		Assert.Equal(0, Book_Usage2.floating);
		Run(0.6f);

		// A swipe to the left turns to the next song and plays its preview.
		Swipe(3f, 0f, -3f);
		Assert.Equal((5, 1, data.songsClip[1]), (playerData.tempSerial, P(book.page02).mySongSerial, Music(book).clip));
		Assert.Contains(book.SEs[2], Engine.OneShots);
		Run(1.1f);
		Assert.Equal((songNames[1], "0.00%"), (P(book.page02).songName.sprite, P(book.page02).scoreText.text));

		// Two taps on the page start the song; a tap within the half-second lock does not count.
		Click(0f, 2f);
		Assert.Equal((true, lights[1]), (P(book.page02).startLight.enabled, P(book.page02).startLight.sprite));
		Run(0.2f);
		Click(0f, 2f);
		Assert.Equal(1, book.getToStartPhase);
		Run(0.5f);
		Click(0f, 2f);
		Assert.Equal(("Loading", 3), (Application.loadedLevelName, Loading_Manager.theSceneToLoad));
	}

	[Fact]
	public void ResultsCountUpShowRecordRankAndRewardThenFadeBackToTheBook()
	{
		SongTable();
		playerData.tempSerial = 5;
		playerData.songs[5].mMaxScore = 10000;
		Score.grade = new float[] { 8, 1, 1, 0 };
		Score.combo = 9;
		Score.score = 8500.25f; // with a fraction of a hold's bonus
		Book_Usage2.billing = true;
		Book_Usage2 book = SongBook();
		BillingManager results = book.billingManager.GetComponent<BillingManager>();
		Run(0.2f);
		Assert.True(results.gameObject.activeSelf && Music(book).mute);
		Assert.NotEqual("0", Shown(results, 0));
		Assert.Equal("0", Shown(results, 5));

		// A click skips to the totals; the book under the results takes no input.
		Click(-8.7f, 0f);
		Run(0.1f);
		Assert.Equal(5, playerData.tempSerial);
		Assert.Equal(new[] { "8", "1", "1", "0", "9", "8500", "85.00%" }, new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(i => Shown(results, i)));
		Assert.Equal((true, 8500.25f), (results.newRecord.enabled, playerData.songs[5].mHighScore));
		Assert.Equal((results.ranks[1], true, true), (results.rank.sprite, results.rankParticles[2].activeSelf, results.clearSeal.enabled));
		Assert.True(Vars.songUnlocked[2]);
		Assert.Equal((results.achievementPics[0], 1), (results.achievementPic.sprite, playerData.songs[5].mAchievement));
		Assert.Equal((true, results.items[0], "獲得 海螺帽子！！"), (results.itemBox.activeSelf, results.tempItem.sprite, results.tempMessage.text));

		// A click flies the reward off to the corner, then everything fades and the book takes input again.
		Click(0f, -3f);
		Run(1.4f);
		Assert.Equal(590f, results.itemBox.transform.localPosition.x);
		Assert.Equal(400f, results.itemBox.transform.localPosition.y, 0);
		Assert.Equal(0f, results.itemBox.transform.localScale.x);
		Run(2f);
		Assert.Equal((false, false, false), (results.gameObject.activeSelf, Book_Usage2.billing, Music(book).mute));
		Assert.Equal((0f, 0f), (Score.score, Score.grade[0]));
	}

	[Fact]
	public void OlderSongListPicksTheDifficultyTurnsPagesAndStarts()
	{
		Song_List_Manager list = OlderSongList();
		Book_Usage book = list.myBook.GetComponent<Book_Usage>();
		AudioSource music = list.myBook.GetComponent<AudioSource>();
		Assert.Same(book.theSongs[0], music.clip);

		// The difficulty row: a click on the second icon slides the row and widens its bar.
		Click(3.689f, 0.6f);
		Assert.Equal(1, list.difficulty);
		Run(1f);
		Assert.True(list.blackMask.GetComponent<SpriteRenderer>().color.a <= 0f);
		Transform normal = list.difficultyIcons[1].transform;
		Assert.Equal(2.94f, normal.localPosition.x, 2);
		Assert.Same(list.difficultySprites[4], normal.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(1f, normal.FindChild("song_menu_rank").localScale.x, 2);

		// The right arrow swaps the page materials and turns; the preview follows the turn.
		Click(6.8f, -4.8f);
		Assert.Equal(("UV01 (Instance)", "UV02 (Instance)"), (book.page16.GetComponent<SkinnedMeshRenderer>().material.name, book.page17.GetComponent<SkinnedMeshRenderer>().material.name));
		Assert.True(list.myBook.GetComponent<Animation>().IsPlaying("page_down"));
		Assert.Equal(5, playerData.tempSerial);
		Run(1.1f);
		Assert.Same(book.theSongs[1], music.clip);
		// The left arrow turns back, playing the turn backwards, to the first page's preview.
		Click(-8.7f, -4.8f);
		Assert.Equal(-1f, list.myBook.GetComponent<Animation>()["page_down"].speed);
		Assert.Equal("UV02 (Instance)", book.page17.GetComponent<SkinnedMeshRenderer>().material.name);
		Run(1.1f);
		Assert.Equal((book.theSongs[0], 0), (music.clip, playerData.tempSerial));

		// SongListBGM plays the loop only while its mesh shows the UV02 material.
		AudioSource loop = GameObject.Find("bgmMesh").GetComponent<AudioSource>();
		Assert.True(loop.isPlaying);
		GameObject.Find("bgmMesh").GetComponent<SkinnedMeshRenderer>().sharedMaterial = book.nextPage;
		Engine.Step(1f / 60f);
		Assert.False(loop.isPlaying);

		// Play: the sound, then the Loading scene for Game_Play a second later.
		Click(4.8f, -3.5f);
		Assert.Contains(book.playSE, Engine.OneShots);
		Run(0.9f);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal(("Loading", 3), (Application.loadedLevelName, Loading_Manager.theSceneToLoad));

		// Back: the main list.
		AudioClip back = OlderSongList().myBook.GetComponent<Book_Usage>().backSE;
		Click(8f, 4f);
		Assert.Contains(back, Engine.OneShots);
		Assert.Equal("Main_List", Application.loadedLevelName);
	}

	[Fact]
	public void OlderScoreScreensCountUpOrShowAtOnceAndTheOldBookOpens()
	{
		Score.grade = new float[] { 3, 1, 0, 0 };
		Score.combo = 4;
		Score.score = 4000;
		Score.highscore = 5000;
		GameObject counter = new GameObject("ScoreShow02");
		counter.AddComponent<AudioSource>();
		ScoreShow02 show02 = counter.AddComponent<ScoreShow02>();
		show02.countingSE = Scenes.BlankClip("counting", 0.05f);
		show02.backSE = Scenes.BlankClip("back", 0.3f);
		show02.texts = new GameObject[7];
		ScoreShow show = new GameObject("ScoreShow").AddComponent<ScoreShow>();
		show.texts = new GameObject[7];
		show.grades = new Text[7];
		for (int i = 0; i < 7; i++)
		{
			show02.texts[i] = Add<Text>("count" + i).gameObject;
			show.texts[i] = Add<Text>("shown" + i).gameObject;
		}
		Run(0.1f);
		Assert.Equal(new[] { "3", "1", "0", "0", "4", "4000", "5000" }, show.grades.Select(t => t.text));
		Assert.Equal("2", show02.texts[0].GetComponent<Text>().text);
		Assert.Contains(show02.countingSE, Engine.OneShots);

		// A tap stops the count where it is; the next goes back to the song list a second later.
		Scenes.MainCamera();
		Click(0f, 0f);
		Run(1f);
		Assert.Equal(("2", "0"), (show02.texts[0].GetComponent<Text>().text, show02.texts[5].GetComponent<Text>().text));
		Click(0f, 0f);
		Assert.Contains(show02.backSE, Engine.OneShots);
		Run(1.1f);
		Assert.Equal("Song_List", Application.loadedLevelName);
		// A score under ten still counts up to its value.
		Score.score = 5;
		GameObject low = new GameObject("ScoreShow02");
		low.AddComponent<AudioSource>();
		show02 = low.AddComponent<ScoreShow02>();
		show02.texts = Enumerable.Range(0, 7).Select(i => Add<Text>("low" + i).gameObject).ToArray();
		Run(1.5f);
		Assert.Equal("5", show02.texts[5].GetComponent<Text>().text);

		// Temp, on the main list: a click on the book opens it, moves it up to the camera and fades to black.
		Application.LoadLevel("Main_List");
		Engine.Step(1f / 60f);
		Camera cam = Scenes.MainCamera();
		cam.transform.position = new Vector3(-352f, 1.75f, -10f);
		GameObject oldBook = new GameObject("oldBook");
		oldBook.transform.position = new Vector3(-352f, 1.75f, 0f);
		oldBook.AddComponent<Animation>().AddClip(new AnimationClip("open book", 2f), "open book");
		Temp temp = oldBook.AddComponent<Temp>();
		temp.myCamera = cam;
		temp.blackMask = SR("blackMask").gameObject;
		Click(0f, 0f);
		Assert.Equal((1, true), (temp.selectedBook, oldBook.GetComponent<Animation>().IsPlaying("open book")));
		Run(1f);
		Assert.InRange(oldBook.transform.position.x, -350f, -347.3f);
		Assert.InRange(temp.blackMask.GetComponent<SpriteRenderer>().color.a, 0.9f, 1.1f);
		Run(1f);
		Assert.Equal(("Loading", 2), (Application.loadedLevelName, Loading_Manager.theSceneToLoad));
	}

	[Fact]
	public void PageTurnsSkipLockedSongsAndWrapTabsJumpWithoutSkipping()
	{
		SongTable();
		// The chapter stories were seen this session, so songs 3 and 6 do not send the game to them.
		playerData.storyLoaded[1] = playerData.storyLoaded[2] = true;
		playerData.tempSerial = 1;
		Book_Usage2 book = SongBook();
		Run(0.1f);

		// Back from song 0 wraps to song 8 and skips the locked 8 to 4, onto 3; input is held while the page turns.
		Click(-8.7f, 0f);
		Assert.Equal((13, 3, book.theSongs[3]), (playerData.tempSerial, P(book.page01).mySongSerial, Music(book).clip));
		Click(6.5f, 0f);
		Assert.Equal(13, playerData.tempSerial);
		Run(1.1f);
		// Forward from song 3 skips 4 to 8 and wraps to song 0.
		Click(6.5f, 0f);
		Assert.Equal(1, playerData.tempSerial);
		Run(1.1f);
		// A swipe to the right turns back; a short drag is not a swipe.
		Swipe(-2f, 1f, -3f);
		Assert.Equal(13, playerData.tempSerial);
		Run(1.1f);
		Swipe(0f, 1f, -3f);
		Assert.Equal(13, playerData.tempSerial);

		// The third region tab jumps to song 6 at this difficulty, locked as it is.
		Click(8.2f, -1.8f);
		Assert.Equal((25, 6), (playerData.tempSerial, P(book.page02).mySongSerial));
		Assert.Contains(book.SEs[3], Engine.OneShots);
		Run(1.1f);
		// The top-right box goes back to the main list.
		Click(8f, 4f);
		Assert.Equal(("Loading", 1), (Application.loadedLevelName, Loading_Manager.theSceneToLoad));
	}

	[Fact]
	public void HoldOpensTheQuickPickerAndReleaseTurnsToThePickedSong()
	{
		playerData data = SongTable();
		playerData.tempSerial = 5;
		Vars.songUnlocked[8] = Vars.songUnlocked[9] = true;
		Book_Usage2 book = SongBook();
		QSongSelection picker = book.QSongSelection;
		Run(0.1f);
		Assert.Equal((picker.tags[1], picker.tags[12]), (picker.Songtags[1].GetComponent<Image>().sprite, picker.Songtags[2].GetComponent<Image>().sprite));

		Mouse(0f, -3f, true);
		Run(0.6f);
		Assert.Equal((3, false), (Book_Usage2.floating, book.diffChoiceInMainCam.enabled));
		Assert.Contains(book.SEs[1], Engine.OneShots);
		Run(0.6f);
		Assert.True(picker.transform.localPosition.y <= 1f);
		// The tag of the book's song sits at the centre and grows largest; its neighbour less, the rest least.
		Vector2[] sizes = picker.Songtags.Select(t => t.GetComponent<RectTransform>().sizeDelta).ToArray();
		Assert.InRange(sizes[1].y, 570f, 579f);
		Assert.InRange(sizes[0].y, 515f, 525f);
		Assert.InRange(sizes[3].y, 455f, 465f);

		// Dragging right by a tag and a half picks the song before; releasing turns to it.
		for (int i = 1; i <= 5; i++)
			Mouse(0.556f * i, -3f, true);
		Assert.Same(songNames[0], picker.tempSongName.sprite);
		Mouse(2.78f, -3f, false);
		Assert.Equal((1, 0, data.songsClip[0]), (playerData.tempSerial, P(book.page02).mySongSerial, Music(book).clip));
		Assert.Equal((0, true), (Book_Usage2.floating, book.diffChoiceInMainCam.enabled));
		Run(1f);
		Assert.True(picker.transform.localPosition.y > 10f);

		// Released on the book's own song, the picker takes the release: not the right arrow under it.
		Mouse(6.5f, -3f, true);
		Run(0.7f);
		Mouse(6.5f, -3f, false);
		Assert.Equal((1, 0), (playerData.tempSerial, Book_Usage2.floating));
		// Dragged across the screen the strip stops at the table's last song, 8, though song 9 is unlocked.
		Mouse(8.8f, -3f, true);
		Run(1.2f);
		for (int i = 1; i <= 8; i++)
			Mouse(8.8f - 2.2f * i, -3f, true);
		Mouse(-8.8f, -3f, false);
		Assert.Equal((33, 8), (playerData.tempSerial, P(book.page02).mySongSerial));
		// Its strip settles there, not back on the sixth song.
		float x = picker.tagLeader.transform.localPosition.x;
		Run(0.2f);
		Assert.True(picker.tagLeader.transform.localPosition.x < x);
	}

	[Fact]
	public void StartGoesThroughTheFirstLockedTutorial()
	{
		SongTable();
		playerData.tempSerial = 6;
		for (int done = 0; done < 2; done++)
		{
			Vars.tutorialUnlocked[1] = done == 1;
			SongBook();
			Run(0.1f);
			Click(0f, 2f);
			Run(0.6f);
			Click(0f, 2f);
			// The hard chart (level 3) goes first to tutorial 1, or to 2 once 1 is done; tutorials holds the difference.
			Assert.Equal(("Loading", 10, true), (Application.loadedLevelName, Loading_Manager.theSceneToLoad, TutorialControl.fromSongList));
			Assert.Equal((1 + done, 2 - done), (TutorialControl.currentTutorial, playerData.tutorials));
		}
	}

	[Fact]
	public void NightmareToggleWorksOnlyWhereEnabledAndHidesTheMirroredPages()
	{
		SongTable();
		playerData.tempSerial = 1;
		Book_Usage2 book = SongBook();
		diffChoices diff = book.diffChoiceInMainCam;
		Run(0.1f);
		diff.OnChangeDiff(3);
		Assert.Equal(1, diff.difficulty);

		Vars.mNMEnabled[0] = true;
		diff.OnChangeDiff(3);
		Assert.Equal((3, 3, false, false), (diff.difficulty, playerData.tempSerial, diff.pages[0].gameObject.activeSelf, diff.myArrows[1].enabled));
		Run(0.5f);
		Assert.True(P(book.page01).NMIcon.enabled);
		Assert.True(P(book.page01).NMBGP.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a >= 1f);
		// The picker shows the hard layout, the hard icon selected.
		Assert.Equal((true, diff.difficultySprites[5]), (diff.difficultyIcons[2].localPosition.x > 300, diff.difficultyIcons[2].GetComponent<Image>().sprite));
		// In nightmare the other difficulties and the page turns are held.
		diff.OnChangeDiff(0);
		Click(6.5f, 0f);
		Assert.Equal(3, playerData.tempSerial);

		diff.OnChangeDiff(3);
		Assert.Equal((2, true, 2, true), (playerData.tempSerial, diff.pages[1].gameObject.activeSelf, diff.pages[1].difficulty, diff.myArrows[0].enabled));
		diff.OnChangeDiff(0);
		Assert.Equal(0, playerData.tempSerial);
		Assert.Equal(0.35f, diff.pages[0].difficultyIcons[0].GetComponent<Image>().fillAmount, 2);
		Run(0.5f);
		Assert.True(diff.pages[0].difficultyIcons[0].GetComponent<Image>().fillAmount > 0.9f);
		// Not while a page turns.
		Click(6.5f, 0f);
		diff.OnChangeDiff(1);
		Assert.Equal(0, diff.difficulty);
	}

	// Skips to the totals of a play of serial whose best over max is ratio (good hits of the 100 notes), on a
	// results screen of its own; the stored max is what the song table left.
	static BillingManager Billed(int serial, float ratio, float good = 0)
	{
		foreach (BillingManager old in Object.FindObjectsOfType<BillingManager>())
			Object.Destroy(old.gameObject);
		Engine.Step(1f / 60f);
		playerData.tempSerial = serial;
		playerData.songs[serial].mHighScore = 0;
		Score.grade = new float[] { 100 - good, good, 0, 0 };
		Score.score = ratio * 100000;
		BillingManager b = Results(true);
		Run(0.1f);
		Click(0f, -3f);
		Run(0.1f);
		return b;
	}

	[Fact]
	public void ClearUnlocksTheNextSongsAndRewardsComeOnceAboveTheirRatio()
	{
		SongTable();
		Scenes.MainCamera();
		// The chapter stories were seen this session, so songs 3 and 6 do not send the game to them.
		playerData.storyLoaded[1] = playerData.storyLoaded[2] = true;
		BillingManager b = Billed(17, 0.65f);
		Assert.Equal((false, false), (b.clearSeal.enabled, Vars.songUnlocked[5]));
		b = Billed(17, 0.75f);
		Assert.Equal((true, true, false, false), (b.clearSeal.enabled, Vars.songUnlocked[5], Vars.songUnlocked[7], b.itemBox.activeSelf));
		b = Billed(13, 0.75f);
		Assert.True(Vars.songUnlocked[4] && Vars.songUnlocked[6] && CollectionsPageManager.songAccessed[6]);

		b = Billed(17, 0.85f);
		Assert.Same(b.items[2], b.tempItem.sprite);
		b = Billed(33, 0.95f);
		Assert.False(b.itemBox.activeSelf);
		b = Billed(34, 0.95f);
		Assert.Same(b.items[5], b.tempItem.sprite);
		b = Billed(5, 0.75f);
		Assert.Same(b.items[0], b.tempItem.sprite);
		// Once only: the next clear brings no box, and a click goes straight to the fade.
		b = Billed(6, 0.75f);
		Assert.False(b.itemBox.activeSelf);
		Click(0f, -3f);
		Assert.Equal(8, b.array);
	}

	[Fact]
	public void RankFollowsTheBestOverTheMaxOnTheResultsAndTheBook()
	{
		SongTable();
		playerData.tempSerial = 1;
		Book_Usage2 book = SongBook();
		float[] ratios = { 0.98f, 0.95f, 0.85f, 0.75f, 0.6f, 0.4f };
		int[] results = { 4, 0, 1, 2, 3, -1 }, onBook = { 0, 1, 2, 3, 4, -1 }, particle = { 0, 1, 2, -1, -1, -1 };
		for (int i = 0; i < ratios.Length; i++)
		{
			BillingManager b = Billed(1, ratios[i]);
			Assert.Equal(results[i] >= 0, b.rank.enabled);
			Assert.Equal(onBook[i] >= 0, book.rank.enabled);
			if (results[i] >= 0)
			{
				Assert.Same(b.ranks[results[i]], b.rank.sprite);
				Assert.Same(book.ranks[onBook[i]], book.rank.sprite);
			}
			for (int p = 0; p < 3; p++)
				Assert.Equal(p == particle[i], b.rankParticles[p].activeSelf);
			Assert.Equal(i == 0, Engine.OneShots.Contains(b.SEs[1]));
		}
		// A worse run keeps the stored top badge.
		Billed(1, 0.98f);
		Billed(1, 0.9f, 1);
		Assert.Equal(2, playerData.songs[1].mAchievement);
	}

	// ---- the host's part: input and the objects of the Song_List scene ----

	// The pointer over world point (x, y) of the scene's camera (Scenes.MainCamera: ortho size 5 at the origin).
	static void Mouse(float x, float y, bool held)
	{
		Engine.SetMouse(new Vector3((x / (5f * 16f / 9f) + 1f) * 960f, (y / 5f + 1f) * 540f, 0f), held);
		Engine.Step(1f / 60f);
	}

	static void Click(float x, float y) { Mouse(x, y, true); Mouse(x, y, false); }
	static void Swipe(float fromX, float toX, float y) { Mouse(fromX, y, true); Mouse((fromX + toX) / 2, y, true); Mouse(toX, y, false); }

	// A new object (a UI element, so texts can fall in the results' fade) holding a T.
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>().SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static SpriteRenderer SR(string name, Transform parent = null) { return Add<SpriteRenderer>(name, parent); }
	static Sprite[] S(string name, int n) { return Scenes.BlankSprites(name, n); }

	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++)
			clips[i] = Scenes.BlankClip(name + i, 0.3f);
		return clips;
	}

	/// <summary>The PlayerData object of the title scene, kept across loads, with the song table read.</summary>
	static playerData SongTable()
	{
		playerData data = Scenes.PlayerData();
		for (int i = 0; i < 100 && !playerData.songSetReady; i++)
			Engine.Step(1f / 60f);
		Assert.True(playerData.songSetReady);
		return data;
	}

	// A row of three difficulty icons, each with its "myframe".
	static diffChoices DiffRow(string name, Transform parent)
	{
		diffChoices d = Add<diffChoices>(name, parent);
		d.difficultyIcons = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			d.difficultyIcons[i] = Scenes.UI(name + i, d.transform, 150, 80, Vector3.zero).GetComponent<RectTransform>();
			Scenes.UI("myframe", d.difficultyIcons[i], 143, 80, Vector3.zero);
		}
		d.tempTransSPD = 0.2f;
		d.difficultySprites = S("difficulty", 6);
		d.pages = new diffChoices[0];
		d.myArrows = new SpriteRenderer[0];
		return d;
	}

	static readonly Sprite[] songNames = S("songName", 12), achievements = S("achievement", 2), levels = S("level", 11), lights = S("light", 4);

	static Page_Info Page(string name, Book_Usage2 book)
	{
		Page_Info p = Add<Page_Info>(name);
		Transform t = p.transform;
		p.myBook = book;
		p.testText = Add<Text>("serial", t);
		p.scoreText = Add<Text>("score", t);
		p.startLight = SR("startLight", t); p.lights = lights;
		p.songName = SR("songName", t); p.songNames = songNames;
		p.clearSeal = SR("clearSeal", t);
		p.achievementPic = SR("achievement", t); p.achievementPics = achievements;
		p.SongPic = SR("songPic", t); p.SongPics = S("songPic", 12);
		p.normalDiffIcons = DiffRow(name + "Diff", t).gameObject;
		p.diffSerial = new[] { Add<Image>("level0", t), Add<Image>("level1", t), Add<Image>("level2", t) };
		p.diffSerials = levels;
		p.NMIcon = SR("NMIcon", t);
		p.NMBGP = new GameObject("NMBackdrop");
		for (int i = 0; i < 5; i++)
			SR("NMBackdrop" + i, p.NMBGP.transform);
		return p;
	}

	/// <summary>The song book of the Song_List scene: the book with its two pages, the difficulty row, the quick
	/// picker ("SongSelection") and the results screen, hidden until Book_Usage2.billing.</summary>
	static Book_Usage2 SongBook()
	{
		Scenes.MainCamera();
		Book_Usage2 book = Add<Book_Usage2>("Book");
		book.gameObject.AddComponent<AudioSource>();
		Animation anim = book.gameObject.AddComponent<Animation>();
		book.bookAnims = new[] { new AnimationClip("openBook", 1f), new AnimationClip("pageUp", 1f), new AnimationClip("pageDown", 1f) };
		foreach (AnimationClip c in book.bookAnims)
			anim.AddClip(c, c.name);
		book.bookUp = new GameObject("bookUp");
		book.theSongs = new AudioClip[12];
		book.SEs = Clips("bookSE", 4);
		book.countryTags = new Transform[4];
		for (int i = 0; i < 4; i++)
			book.countryTags[i] = new GameObject("countryTag" + i).transform;
		book.countryTagPos = new Vector3[4];
		book.leftFloatingBoard = Add<RectTransform>("leftFloatingBoard");
		book.leftFloatingBoard.localPosition = new Vector3(-1120f, -300f, 0f);
		book.rank = Add<Image>("bookRank"); book.ranks = S("bookRank", 5);
		book.highScore = Add<Text>("highScore");
		book.page01 = Page("page01", book).gameObject;
		book.page02 = Page("page02", book).gameObject;

		diffChoices diff = book.diffChoiceInMainCam = DiffRow("mainDiff", null);
		diff.gameObject.AddComponent<AudioSource>();
		diff.SEs = Clips("diffSE", 3);
		diff.pages = new[] { P(book.page01).normalDiffIcons.GetComponent<diffChoices>(), P(book.page02).normalDiffIcons.GetComponent<diffChoices>() };
		diff.myArrows = new[] { SR("arrowLeft"), SR("arrowRight") };
		diff.mypage = P(book.page01);

		// The picker, on a canvas of 100 units to a world unit, hidden at y 12 until a hold; its tags ride on "main".
		Transform canvas = Add<RectTransform>("QCanvas");
		canvas.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		QSongSelection q = book.QSongSelection = Add<QSongSelection>("SongSelection", canvas);
		q.transform.localPosition = new Vector3(0f, 12f, -25f);
		q.gameObject.AddComponent<AudioSource>();
		q.tagLeader = Add<RectTransform>("main", q.transform).gameObject;
		q.songTagPrefab = Scenes.Prefab("songTag");
		q.songTagPrefab.AddComponent<Image>();
		q.songTagPrefab.AddComponent<tagSelfCheck>();
		q.tags = S("tag", 13);
		q.tagsInterval = 200f; q.moveSPD = 40f; q.scrollSPD = 1f;
		q.songNames = songNames;
		q.tempSongName = Add<Image>("tempSongName");
		q.countryTags = S("countryTag", 4);
		q.tempCountryTag = Add<Image>("tempCountryTag");
		q.diffChoiceInMainCam = diff;
		q.SEs = Scenes.BlankClip("tick", 0.1f);
		book.billingManager = Results(false).gameObject;
		return book;
	}

	/// <summary>The results screen: the falling sprites and texts, the rank with its particles, seals and the reward box.</summary>
	static BillingManager Results(bool active)
	{
		GameObject go = new GameObject("BillingManager");
		go.SetActive(active);
		go.AddComponent<AudioSource>();
		Transform t = go.transform;
		BillingManager b = go.AddComponent<BillingManager>();
		b.fadeOutGameObjectLeader = new GameObject("sprites");
		b.fadeOutCanvasLeader = new GameObject("texts");
		b.texts = new GameObject[7];
		b.rankParticles = new GameObject[3];
		for (int i = 0; i < 12; i++)
		{
			SR("sprite" + i, b.fadeOutGameObjectLeader.transform);
			if (i < 7)
				b.texts[i] = Add<Text>("text" + i, b.fadeOutCanvasLeader.transform).gameObject;
			if (i < 3)
				(b.rankParticles[i] = new GameObject("rankParticle" + i)).SetActive(false);
		}
		b.others = new[] { SR("board", t).gameObject, SR("back", t).gameObject, SR("shade", t).gameObject };
		b.billingBacks = S("billingBack", 2);
		b.diff = SR("diff", t); b.diffs = S("diff", 4);
		b.diffSerial = SR("level", t); b.diffSerialTenth = SR("levelTenth", t); b.diffSerials = S("level", 10);
		b.rank = SR("rank", t); b.ranks = S("rank", 5);
		b.clearSeal = SR("clearSeal", t);
		b.newRecord = SR("newRecord", t);
		b.achievementPic = SR("achievement", t); b.achievementPics = S("achievement", 2);
		b.songName = SR("songName", t); b.songNames = songNames;
		b.songPic = SR("songPic", t); b.songPics = S("songPic", 12);
		b.itemBox = Add<RectTransform>("itemBox", t).gameObject;
		b.itemBox.SetActive(false);
		b.tempItem = Add<Image>("item"); b.items = S("item", 6);
		b.tempMessage = Add<Text>("itemMessage");
		b.SEs = Clips("billingSE", 3);
		return b;
	}

	/// <summary>The older Song_List scene: the fading mask, the book with its two page meshes and Book_Usage, the
	/// difficulty row (three icons and their mirrors, each with a bar of three pieces) and a mesh with SongListBGM.</summary>
	static Song_List_Manager OlderSongList()
	{
		Scenes.MainCamera();
		Song_List_Manager list = Add<Song_List_Manager>("Song_List_Manager");
		list.blackMask = SR("blackMask").gameObject;
		list.myBook = new GameObject("book");
		list.myBook.AddComponent<AudioSource>();
		Animation anim = list.myBook.AddComponent<Animation>();
		anim.AddClip(new AnimationClip("page_down", 1f), "page_down");
		anim.AddClip(new AnimationClip("open_book", 1f), "open_book");
		Book_Usage book = list.myBook.AddComponent<Book_Usage>();
		book.mySongListManager = list;
		book.nextPage = new Material { name = "UV01" };
		book.lastPage = new Material { name = "UV02" };
		book.page16 = SR("page16").gameObject.AddComponent<SkinnedMeshRenderer>().gameObject;
		book.page17 = SR("page17").gameObject.AddComponent<SkinnedMeshRenderer>().gameObject;
		AudioClip[] se = Clips("oldBookSE", 6);
		book.pressSE = se[0]; book.diffSE = se[1]; book.backSE = se[2]; book.playSE = se[3]; book.pageChangingSE = se[4]; book.bookOpenSE = se[5];
		book.theSongs = new[] { Scenes.BlankClip("preview0", 10f), Scenes.BlankClip("preview1", 10f) };
		float[] x = { 1.177f, 3.689f, 5.67f };
		list.difficultyIcons = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			Transform icon = SR("difficulty" + i).transform;
			icon.localPosition = new Vector3(x[i % 3], i < 3 ? 0.6f : -2f, 0f);
			SR("song_menu_rank_l", icon).transform.localPosition = new Vector3(-0.72f, 0f, 0f);
			SR("song_menu_rank_r", icon).transform.localPosition = new Vector3(0.76f, 0f, 0f);
			SR("song_menu_rank", icon);
			list.difficultyIcons[i] = icon.gameObject;
		}
		list.tempTransSPD = 5f;
		list.difficultySprites = S("oldDifficulty", 6);
		GameObject mesh = Add<SkinnedMeshRenderer>("bgmMesh").gameObject;
		mesh.GetComponent<SkinnedMeshRenderer>().sharedMaterial = book.lastPage;
		mesh.AddComponent<AudioSource>().clip = Scenes.BlankClip("bgm", 10f);
		mesh.AddComponent<SongListBGM>();
		Engine.Step(1f / 60f);
		return list;
	}

	static string Shown(BillingManager b, int i) { return b.texts[i].GetComponent<Text>().text; }
	static Page_Info P(GameObject page) { return page.GetComponent<Page_Info>(); }
	static AudioSource Music(Book_Usage2 book) { return book.GetComponent<AudioSource>(); }
}
