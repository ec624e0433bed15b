using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10-12: the song book (Book_Usage2 and its parts), the results screen and the older song list.</summary>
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
		Assert.Same(data.songsClip[0], Music(book).clip);
		Assert.True(Music(book).isPlaying);
		Page_Info page = P(book.page01);
		Assert.Equal(0, page.mySongSerial);
		Assert.Equal("85.00%", page.scoreText.text);
		Assert.True(page.clearSeal.enabled);
		Assert.Same(achievements[0], page.achievementPic.sprite);
		Assert.Same(songNames[0], page.songName.sprite);
		Assert.Same(levels[playerData.songs[2].mLevel], page.diffSerial[2].sprite);
		Assert.Same(book.ranks[2], book.rank.sprite);

		// The left circle opens the high-score board; the next press closes it.
		Click(-4.4f, -4f);
		Assert.Equal(1, Book_Usage2.floating);
		Assert.Equal("8500", book.highScore.text);
		Run(0.6f);
		Assert.Equal(-823f, book.leftFloatingBoard.localPosition.x, 2);
		Click(0f, -3f);
		Assert.Equal(0, Book_Usage2.floating);
		Run(0.6f);

		// A swipe to the left turns to the next song and plays its preview.
		Swipe(3f, 0f, -3f);
		Assert.Equal(5, playerData.tempSerial);
		Assert.Equal(1, P(book.page02).mySongSerial);
		Assert.Same(data.songsClip[1], Music(book).clip);
		Assert.Contains(book.SEs[2], Engine.OneShots);
		Run(1.1f);
		Assert.Same(songNames[1], P(book.page02).songName.sprite);
		Assert.Equal("0.00%", P(book.page02).scoreText.text);

		// Two taps on the page start the song; a tap within the half-second lock does not count.
		Click(0f, 2f);
		Assert.True(P(book.page02).startLight.enabled);
		Assert.Same(lights[1], P(book.page02).startLight.sprite);
		Run(0.2f);
		Click(0f, 2f);
		Assert.Equal(1, book.getToStartPhase);
		Run(0.5f);
		Click(0f, 2f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(3, Loading_Manager.theSceneToLoad);
	}

	[Fact]
	public void ResultsCountUpShowRecordRankAndRewardThenFadeBackToTheBook()
	{
		SongTable();
		playerData.tempSerial = 5;
		playerData.songs[5].mMaxScore = 10000;
		Score.grade = new float[] { 8, 1, 1, 0 };
		Score.combo = 9;
		Score.score = 8500;
		Book_Usage2.billing = true;
		Book_Usage2 book = SongBook();
		BillingManager results = book.billingManager.GetComponent<BillingManager>();
		Run(0.2f);
		Assert.True(results.gameObject.activeSelf);
		Assert.True(Music(book).mute);
		Assert.NotEqual("0", Shown(results, 0));
		Assert.Equal("0", Shown(results, 5));

		// A click skips to the totals; the book under the results takes no input.
		Click(-8.7f, 0f);
		Run(0.1f);
		Assert.Equal(5, playerData.tempSerial);
		Assert.Equal(new[] { "8", "1", "1", "0", "9", "8500", "85.00%" }, new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(i => Shown(results, i)));
		Assert.True(results.newRecord.enabled);
		Assert.Equal(8500f, playerData.songs[5].mHighScore);
		Assert.Same(results.ranks[1], results.rank.sprite);
		Assert.True(results.rankParticles[2].activeSelf);
		Assert.True(results.clearSeal.enabled);
		Assert.True(Vars.songUnlocked[2]);
		Assert.Same(results.achievementPics[0], results.achievementPic.sprite);
		Assert.Equal(1, playerData.songs[5].mAchievement);
		Assert.True(results.itemBox.activeSelf);
		Assert.Same(results.items[0], results.tempItem.sprite);
		Assert.Equal("獲得 海螺帽子！！", results.tempMessage.text);

		// A click flies the reward off to the corner, then everything fades and the book takes input again.
		Click(0f, -3f);
		Run(1.4f);
		Assert.Equal(590f, results.itemBox.transform.localPosition.x);
		Assert.Equal(400f, results.itemBox.transform.localPosition.y, 0);
		Assert.Equal(0f, results.itemBox.transform.localScale.x);
		Run(2f);
		Assert.False(results.gameObject.activeSelf);
		Assert.False(Book_Usage2.billing);
		Assert.Equal(0f, Score.score);
		Assert.Equal(0f, Score.grade[0]);
		Assert.False(Music(book).mute);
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
		Assert.Same(book.lastPage, book.page16.GetComponent<SkinnedMeshRenderer>().material);
		Assert.Equal("UV01", book.page16.GetComponent<SkinnedMeshRenderer>().material.name);
		Assert.Equal("UV02", book.page17.GetComponent<SkinnedMeshRenderer>().material.name);
		Assert.True(list.myBook.GetComponent<Animation>().IsPlaying("page_down"));
		Assert.Equal(2, playerData.tempSerial);
		Run(1.1f);
		Assert.Same(book.theSongs[1], music.clip);
		// The left arrow turns back, playing the turn backwards, to the first page's preview.
		Click(-8.7f, -4.8f);
		Assert.Equal(-1f, list.myBook.GetComponent<Animation>()["page_down"].speed);
		Assert.Equal("UV02", book.page17.GetComponent<SkinnedMeshRenderer>().material.name);
		Run(1.1f);
		Assert.Same(book.theSongs[0], music.clip);
		Assert.Equal(0, playerData.tempSerial);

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
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(3, Loading_Manager.theSceneToLoad);

		// Back: the main list.
		AudioClip back = OlderSongList().myBook.GetComponent<Book_Usage>().backSE;
		Click(8f, 4f);
		Assert.Contains(back, Engine.OneShots);
		Assert.Equal("Main_List", Application.loadedLevelName);
	}

	// ---- the host's part: input and the objects of the Song_List scene ----

	// The pointer over world point (x, y) of the scene's camera (Scenes.MainCamera: ortho size 5 at the origin).
	static void Mouse(float x, float y, bool held)
	{
		Engine.SetMouse(new Vector3((x / (5f * 16f / 9f) + 1f) * 960f, (y / 5f + 1f) * 540f, 0f), held);
		Engine.Step(1f / 60f);
	}

	static void Click(float x, float y) { Mouse(x, y, true); Mouse(x, y, false); }

	static void Swipe(float fromX, float toX, float y)
	{
		Mouse(fromX, y, true);
		Mouse((fromX + toX) / 2, y, true);
		Mouse(toX, y, false);
	}

	static SpriteRenderer SR(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<SpriteRenderer>();
	}

	static Text Label(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>().SetParent(parent, false);
		return go.AddComponent<Text>();
	}

	static Image Img(string name) { return Scenes.UI(name, null, 100, 100, Vector3.zero).GetComponent<Image>(); }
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
		GameObject row = new GameObject(name);
		row.transform.SetParent(parent, false);
		diffChoices d = row.AddComponent<diffChoices>();
		d.difficultyIcons = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject icon = Scenes.UI(name + i, row.transform, 150, 80, Vector3.zero);
			Scenes.UI("myframe", icon.transform, 143, 80, Vector3.zero);
			d.difficultyIcons[i] = icon.GetComponent<RectTransform>();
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
		GameObject go = new GameObject(name);
		Page_Info p = go.AddComponent<Page_Info>();
		p.myBook = book;
		p.testText = Label(name + "Serial", go.transform);
		p.scoreText = Label(name + "Score", go.transform);
		p.startLight = SR("startLight", go.transform);
		p.lights = lights;
		p.songName = SR("songName", go.transform);
		p.songNames = songNames;
		p.clearSeal = SR("clearSeal", go.transform);
		p.achievementPic = SR("achievement", go.transform);
		p.achievementPics = achievements;
		p.SongPic = SR("songPic", go.transform);
		p.SongPics = S("songPic", 12);
		p.normalDiffIcons = DiffRow(name + "Diff", go.transform).gameObject;
		p.diffSerial = new[] { Img("level0"), Img("level1"), Img("level2") };
		p.diffSerials = levels;
		p.NMIcon = SR("NMIcon", go.transform);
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
		GameObject go = new GameObject("Book");
		go.AddComponent<AudioSource>();
		Animation anim = go.AddComponent<Animation>();
		Book_Usage2 book = go.AddComponent<Book_Usage2>();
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
		book.leftFloatingBoard = Scenes.UI("leftFloatingBoard", null, 300, 500, new Vector3(-1120f, -300f, 0f)).GetComponent<RectTransform>();
		book.rank = Img("bookRank");
		book.ranks = S("bookRank", 5);
		book.highScore = Label("highScore");
		book.page01 = Page("page01", book).gameObject;
		book.page02 = Page("page02", book).gameObject;

		diffChoices diff = DiffRow("mainDiff", null);
		diff.gameObject.AddComponent<AudioSource>();
		diff.SEs = Clips("diffSE", 3);
		diff.pages = new[] { P(book.page01).normalDiffIcons.GetComponent<diffChoices>(), P(book.page02).normalDiffIcons.GetComponent<diffChoices>() };
		diff.myArrows = new[] { SR("arrowLeft"), SR("arrowRight") };
		diff.mypage = P(book.page01);
		book.diffChoiceInMainCam = diff;

		// The picker: a canvas of 100 units to a world unit, hidden at y 12 until a hold.
		GameObject canvas = new GameObject("QCanvas");
		canvas.AddComponent<RectTransform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
		GameObject selection = Scenes.UI("SongSelection", canvas.transform, 1600, 600, new Vector3(0f, 12f, -25f));
		selection.AddComponent<AudioSource>();
		GameObject leader = Scenes.UI("main", selection.transform, 10, 10, Vector3.zero);
		GameObject tag = Scenes.Prefab("songTag");
		tag.AddComponent<Image>();
		tag.AddComponent<tagSelfCheck>();
		QSongSelection q = selection.AddComponent<QSongSelection>();
		q.songTagPrefab = tag;
		q.tagLeader = leader;
		q.tags = S("tag", 13);
		q.tagsInterval = 200f;
		q.moveSPD = 40f;
		q.scrollSPD = 1f;
		q.songNames = songNames;
		q.tempSongName = Img("tempSongName");
		q.countryTags = S("countryTag", 4);
		q.tempCountryTag = Img("tempCountryTag");
		q.diffChoiceInMainCam = diff;
		q.SEs = Scenes.BlankClip("tick", 0.1f);
		book.QSongSelection = q;
		book.billingManager = Results(false).gameObject;
		return book;
	}

	/// <summary>The results screen: the falling sprites and texts, the rank with its particles, seals and the reward box.</summary>
	static BillingManager Results(bool active)
	{
		GameObject go = new GameObject("BillingManager");
		go.SetActive(active);
		go.AddComponent<AudioSource>();
		BillingManager b = go.AddComponent<BillingManager>();
		b.fadeOutGameObjectLeader = new GameObject("sprites");
		b.fadeOutGameObjectLeader.transform.SetParent(go.transform, false);
		for (int i = 0; i < 12; i++)
			SR("sprite" + i, b.fadeOutGameObjectLeader.transform);
		b.fadeOutCanvasLeader = new GameObject("texts");
		b.fadeOutCanvasLeader.transform.SetParent(go.transform, false);
		b.texts = new GameObject[7];
		for (int i = 0; i < 7; i++)
			b.texts[i] = Label("text" + i, b.fadeOutCanvasLeader.transform).gameObject;
		b.others = new[] { SR("board", go.transform).gameObject, SR("back", go.transform).gameObject, SR("shade", go.transform).gameObject };
		b.billingBacks = S("billingBack", 2);
		b.diff = SR("diff", go.transform);
		b.diffs = S("diff", 4);
		b.diffSerial = SR("level", go.transform);
		b.diffSerialTenth = SR("levelTenth", go.transform);
		b.diffSerials = S("level", 10);
		b.rank = SR("rank", go.transform);
		b.ranks = S("rank", 5);
		b.rankParticles = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			b.rankParticles[i] = new GameObject("rankParticle" + i);
			b.rankParticles[i].SetActive(false);
		}
		b.clearSeal = SR("clearSeal", go.transform);
		b.newRecord = SR("newRecord", go.transform);
		b.achievementPic = SR("achievement", go.transform);
		b.achievementPics = S("achievement", 2);
		b.songName = SR("songName", go.transform);
		b.songNames = songNames;
		b.songPic = SR("songPic", go.transform);
		b.songPics = S("songPic", 12);
		b.itemBox = Scenes.UI("itemBox", go.transform, 400, 300, Vector3.zero);
		b.itemBox.SetActive(false);
		b.tempItem = Img("item");
		b.tempMessage = Label("itemMessage");
		b.items = S("item", 6);
		b.SEs = Clips("billingSE", 3);
		return b;
	}

	/// <summary>The older Song_List scene: the fading mask, the book with its two page meshes and Book_Usage, the
	/// difficulty row (three icons and their mirrors, each with a bar of three pieces) and a mesh with SongListBGM.</summary>
	static Song_List_Manager OlderSongList()
	{
		Scenes.MainCamera();
		Song_List_Manager list = new GameObject("Song_List_Manager").AddComponent<Song_List_Manager>();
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
		book.page16 = new GameObject("page16");
		book.page16.AddComponent<SkinnedMeshRenderer>();
		book.page17 = new GameObject("page17");
		book.page17.AddComponent<SkinnedMeshRenderer>();
		AudioClip[] se = Clips("oldBookSE", 6);
		book.pressSE = se[0]; book.diffSE = se[1]; book.backSE = se[2]; book.playSE = se[3]; book.pageChangingSE = se[4]; book.bookOpenSE = se[5];
		book.theSongs = new[] { Scenes.BlankClip("preview0", 10f), Scenes.BlankClip("preview1", 10f) };
		float[] x = { 1.177f, 3.689f, 5.67f };
		list.difficultyIcons = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			SpriteRenderer icon = SR("difficulty" + i);
			icon.transform.localPosition = new Vector3(x[i % 3], i < 3 ? 0.6f : -2f, 0f);
			SR("song_menu_rank_l", icon.transform).transform.localPosition = new Vector3(-0.72f, 0f, 0f);
			SR("song_menu_rank_r", icon.transform).transform.localPosition = new Vector3(0.76f, 0f, 0f);
			SR("song_menu_rank", icon.transform);
			list.difficultyIcons[i] = icon.gameObject;
		}
		list.tempTransSPD = 5f;
		list.difficultySprites = S("oldDifficulty", 6);
		GameObject mesh = new GameObject("bgmMesh");
		mesh.AddComponent<SkinnedMeshRenderer>().sharedMaterial = book.lastPage;
		mesh.AddComponent<AudioSource>().clip = Scenes.BlankClip("bgm", 10f);
		mesh.AddComponent<SongListBGM>();
		Engine.Step(1f / 60f);
		return list;
	}

	static string Shown(BillingManager b, int i) { return b.texts[i].GetComponent<Text>().text; }
	static Page_Info P(GameObject page) { return page.GetComponent<Page_Info>(); }
	static AudioSource Music(Book_Usage2 book) { return book.GetComponent<AudioSource>(); }
}
