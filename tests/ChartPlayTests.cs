using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChartPlayTests : GameTest
{
	[Fact]
	public void ExamplePlaysChartsToTheResultsScreen()
	{
		Program.Result perfect = Program.Play(0, 0);
		Assert.Equal(new[] { 8, 0, 0, 0 }, perfect.grades);
		Assert.Equal(8, perfect.maxCombo);
		Assert.True(perfect.score >= perfect.maxScore);
		Assert.Equal(8000f, perfect.maxScore);
		Assert.Equal(2, perfect.sceneAsked);

		ResetGame();
		Program.Result late = Program.Play(0, 400);
		Assert.Equal(new[] { 0, 0, 0, 8 }, late.grades);
		Assert.Equal(0f, late.score);

		// The nightmare chart, past its chapter group's story: each tap, hold and pulled block on time is a top grade;
		// the slides and multi-taps that the example leaves are misses.
		ResetGame();
		Program.Result rich = Program.Play(15, 0);
		Assert.Equal(new[] { 9, 0, 0, 8 }, rich.grades);
		Assert.Equal(13000f, rich.maxScore);
		Assert.Equal(2, rich.sceneAsked);
		Assert.Empty(Engine.Errors);
		Assert.Equal(2, Program.Main(new[] { "3" })); // a story slot, with no chart
	}

	[Fact]
	public void SongTableReadsEveryChartHeaderAndStartsEachStoryOnce()
	{
		Engine.SceneLoaded = name => { if (name == "Loading") Scenes.MainCamera(); };
		Scenes.PlayerData();
		Run(1f);
		Assert.True(playerData.songSetReady);
		Vars.music caramel = playerData.songs[9];
		Assert.Equal("03-Caramel Koubou", caramel.mName);
		Assert.Equal("Mugi Sato", caramel.mArtist.TrimEnd('\r'));
		Assert.Equal(120f, caramel.mBPM);
		Assert.Equal(2, caramel.mDiff);
		Assert.Equal(5, caramel.mLevel);
		Assert.StartsWith("011110111111111111011110", caramel.mBoardSet);
		Assert.Equal(13, caramel.mNoteLength);
		Assert.Equal(4, playerData.songs[15].mDiff);
		foreach (int story in new[] { 3, 7, 11, 19, 23, 27, 31, 35 })
			Assert.Equal(4, playerData.songs[story].mDiff);

		playerData.tempSerial = 13;
		Run(0.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(6, Loading_Manager.theSceneToLoad);
		Assert.Equal(1, Story_controller_ver2.currentChapter);
		Assert.True(GameObject.Find("PlayerData"));

		Application.LoadLevel("Song_List");
		Run(1f);
		Assert.Equal("Song_List", Application.loadedLevelName);
		playerData.tempSerial = 25;
		Run(0.5f);
		Assert.Equal(2, Story_controller_ver2.currentChapter);

		playerData.save();
		Assert.Equal(1, PlayerPrefs.GetInt("storyLoaded1"));
		Assert.Equal(1, PlayerPrefs.GetInt("storyLoaded2"));
		Assert.False(PlayerPrefs.HasKey("storyLoaded0"));
	}

	[Fact]
	public void BoardPlaysTheChartOnTheSongClockAndEndsOnTheResults()
	{
		Scenes.Board board = Program.StartPlay(15);
		AudioSource song = board.controller.GetComponent<AudioSource>();
		Run(0.2f);
		Assert.True(GameObject.Find("nightmareIntro(Clone)"));
		Assert.Equal(13000f, playerData.songs[15].mMaxScore);
		foreach (int hidden in new[] { 0, 5, 18, 23 })
			Assert.False(board.cells[hidden].GetComponent<Image>().enabled);
		Assert.True(board.cells[7].GetComponent<Image>().enabled);

		// Lead-in: the intro goes at 2 s, the song starts after 3 s.
		RunUntil(() => !GameObject.Find("nightmareIntro(Clone)"));
		Assert.False(song.isPlaying);
		RunUntil(() => song.isPlaying);
		Assert.InRange(board.controller.timeSinceSongStart, -0.05f, 0.05f);
		// The first note (1000 ms) spawns noteSpeed 650 ms less the offset 150 ms before: at song time 0.5 s.
		RunUntil(() => GameObject.Find("note01(Clone)"));
		Assert.InRange(song.time, 0.5f, 0.52f);
		Assert.InRange(board.controller.timeSinceSongStart, song.time - 0.001f, song.time + 0.001f);

		Run(Scenes.SongLength + 2.5f);
		Assert.Null(Program.LoadedScene);
		Run(0.7f);
		Assert.Equal("Loading", Program.LoadedScene);
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
		Assert.True(Book_Usage2.billing);
	}

	[Theory]
	[InlineData(0f, 0f, 0, "endingAllPerfect")]
	[InlineData(2f, 0f, 0, "endingFullCombo")]
	[InlineData(1f, 1f, 9000, "endingClear")]
	[InlineData(1f, 1f, 5000, null)]
	public void EndingAnimationFollowsTheGrades(float grade1, float grade3, int score, string ending)
	{
		Program.StartPlay(0);
		Run(Scenes.SongLength + 2f);
		Score.grade = new[] { 5f, grade1, 0f, grade3 };
		Score.score = score;
		Run(1.2f);
		foreach (string name in new[] { "endingAllPerfect", "endingFullCombo", "endingClear" })
			Assert.Equal(name == ending, (bool)GameObject.Find(name + "(Clone)"));
	}

	[Fact]
	public void TapsAreGradedByTheirTimingWindow()
	{
		int[] Grades(float offsetMs)
		{
			ResetGame();
			return Program.Play(0, offsetMs).grades;
		}
		// A touch lands within a frame after its time: each offset sits just inside its window.
		Assert.Equal(new[] { 8, 0, 0, 0 }, Grades(-75));
		Assert.Equal(new[] { 8, 0, 0, 0 }, Grades(60));
		Assert.Equal(new[] { 0, 8, 0, 0 }, Grades(90));
		Assert.Equal(new[] { 0, 8, 0, 0 }, Grades(-170));
		Assert.Equal(new[] { 0, 0, 8, 0 }, Grades(190));
		Assert.Equal(new[] { 0, 0, 8, 0 }, Grades(260));
		Assert.Equal(new[] { 0, 0, 0, 8 }, Grades(290));
		// A late tap within the windows scores by grade, and hold notes add their hold on top.
		ResetGame();
		Program.Result good = Program.Play(0, 250);
		Assert.InRange(good.score, 8 * 400 + 1, 8 * 400 + 600);
		Assert.Equal(8, good.maxCombo);
	}

	// Waits for the first note of that name and touches it as it falls due (noteSpeed 650 ms after it spawns).
	static GameObject TouchAtDue(string name)
	{
		RunUntil(() => GameObject.Find(name));
		GameObject note = GameObject.Find(name);
		note_SelfCheck check = note.GetComponent<note_SelfCheck>();
		while (check.timeCnt < 0.64f)
			Engine.Step(1f / 60f);
		Engine.SetTouches(new UnityEngine.Touch(0, Camera.main.WorldToScreenPoint(note.transform.position), TouchPhase.Began));
		Engine.Step(1f / 60f);
		return note;
	}

	[Fact]
	public void TapScoresPlaysItsSoundAndAMissBreaksTheCombo()
	{
		Scenes.Board board = Program.StartPlay(0);
		note_SelfCheck check = TouchAtDue("note01(Clone)").GetComponent<note_SelfCheck>();
		Assert.Equal(1f, Score.grade[0]);
		Assert.Equal(1000f, Score.score);
		Assert.Equal(1, Score.tempCombo);
		Assert.True(board.sounds["perfectSE"].isPlaying);
		Assert.True(GameObject.Find("grade0(Clone)"));

		// The second note passes untouched: a miss at 0.35 s past due.
		note_SelfCheck second = Object.FindObjectsOfType<note_SelfCheck>().First(n => n != check);
		while (second.timeCnt < 0.65f + 0.34f)
			Engine.Step(1f / 60f);
		Assert.Equal(0f, Score.grade[3]);
		Run(0.05f);
		Assert.Equal(1f, Score.grade[3]);
		Assert.Equal(0, Score.tempCombo);
		Assert.Equal(1, Score.combo);
	}

	[Fact]
	public void HoldAddsUpToThreeHundredWhileTouchedAndDrainsItsPrompt()
	{
		Scenes.Board board = Program.StartPlay(0);
		GameObject hold = TouchAtDue("note02(Clone)");
		NoteBehavior behavior = hold.GetComponent<NoteBehavior>();
		Assert.Equal(1f, behavior.holdMaxTime);
		UnityEngine.Touch held = new UnityEngine.Touch(0, Camera.main.WorldToScreenPoint(hold.transform.position), TouchPhase.Stationary);
		// Another finger rests on the board as touch 0; the hold's finger is touch 1.
		UnityEngine.Touch other = new UnityEngine.Touch(1, Camera.main.WorldToScreenPoint(board.cells[0].transform.position), TouchPhase.Stationary);
		Assert.Equal(1000f, Score.score);
		float fill = 1f;
		for (int i = 0; i < 30; i++)
		{
			Engine.SetTouches(other, held);
			Engine.Step(1f / 60f);
			Assert.True(behavior.holdPrompt.fillAmount < fill);
			fill = behavior.holdPrompt.fillAmount;
			if (i == 0)
				Assert.True(board.sounds["longNote"].isPlaying);
		}
		Assert.InRange(Score.score, 1140f, 1160f);
		for (int i = 0; i < 60; i++)
		{
			// The other finger has lifted: the hold's finger is the one touch left, and the hold goes on scoring.
			Engine.SetTouches(held);
			Engine.Step(1f / 60f);
		}
		Assert.InRange(Score.score, 1299f, 1305f);
		Assert.Equal(0f, behavior.holdPrompt.fillAmount);
		Engine.Step(1f / 60f);
		Assert.Equal(0f, behavior.holdPrompt.fillAmount);
	}
}
