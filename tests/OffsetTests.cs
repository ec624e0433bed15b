using AndroidAudioBypass;
using Example;
using UnityEngine;
using Xunit;

public class OffsetTests : GameTest
{
	/// <summary>The objects of the Offset scene.</summary>
	class Offset
	{
		public PlayMetronome metronome;
		public AudioSource audio;
		public OffsetAdjust adjust;
		public TextMesh count, explain, offsetText;
		public GameObject manual, plus, minus, skip, skipLabel, back;
		public TestOffset test;
		public AudioSource perfectSE, goodSE;
	}

	static GameObject Button(string name, Vector3 position, float size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return go;
	}

	static AudioSource SoundEffect(string tag)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Scenes.BlankClip(tag, 0.3f);
		go.AddComponent<BypassAudioSource>();
		return source;
	}

	// TestOffset's hit ring, with the note and the four judges (perfect, great, good, miss) as prefabs.
	static TestOffset TestButton(Offset s)
	{
		s.perfectSE = SoundEffect("perfectSE");
		s.goodSE = SoundEffect("goodSE");
		TestOffset test = Button("TestButton", new Vector3(-5, -3, 0), 2).AddComponent<TestOffset>();
		test.note = Scenes.Prefab("note");
		test.judge = new GameObject[4];
		string[] judges = { "perfect", "great", "good", "miss" };
		for (int i = 0; i < 4; i++)
			test.judge[i] = Scenes.Prefab(judges[i]);
		return test;
	}

	static Offset Build()
	{
		// Left by playerData's Start in the first scene, before the Offset scene is built.
		Vars.offset = 0.15f;
		Vars.noteSpeed = 650;
		Offset s = new Offset();
		Scenes.MainCamera();
		GameObject words = new GameObject("Explain");
		s.explain = words.AddComponent<TextMesh>();
		GameObject adjust = Button("OffsetButton", Vector3.zero, 3);
		adjust.AddComponent<SpriteRenderer>();
		s.adjust = adjust.AddComponent<OffsetAdjust>();
		s.adjust.unpressed = Scenes.BlankSprite("unpressed");
		s.adjust.pressed = Scenes.BlankSprite("pressed");
		s.adjust.wave = new GameObject("Wave").AddComponent<SpriteRenderer>();
		s.adjust.hint = new GameObject("Hint").AddComponent<SpriteRenderer>();
		words.AddComponent<ExplainWord>()._offsetadjust = s.adjust;
		s.test = TestButton(s);

		s.manual = new GameObject("ManualControl");
		s.manual.SetActive(false);
		GameObject shown = new GameObject("OffsetText");
		shown.transform.SetParent(s.manual.transform);
		s.offsetText = shown.AddComponent<TextMesh>();
		s.plus = Arrow(s, "Up", new Vector3(6, -2, 0), 1);
		s.minus = Arrow(s, "Down", new Vector3(6, -4, 0), -1);

		GameObject metronome = new GameObject("Metronome");
		s.audio = metronome.AddComponent<AudioSource>();
		s.audio.clip = Scenes.BlankClip("metronome", 30f);
		s.metronome = metronome.AddComponent<PlayMetronome>();
		s.metronome._offsetadjust = s.adjust;
		s.metronome._explain = s.explain;
		s.metronome.manualcontrol = s.manual;
		s.metronome._testoffset = s.test;
		s.count = new GameObject("Count").AddComponent<TextMesh>();
		s.metronome.count = s.count;
		s.adjust._playaudio = s.metronome;

		s.skip = Button("Skip", new Vector3(6, 4, 0), 1);
		s.skipLabel = new GameObject("SkipLabel");
		SkipToTest skip = s.skip.AddComponent<SkipToTest>();
		skip._playaudio = s.metronome;
		skip.text = s.skipLabel;
		s.back = Button("Back", new Vector3(-7, 4, 0), 1);
		s.back.AddComponent<OffsetSceneRetrun>();
		return s;
	}

	static GameObject Arrow(Offset s, string name, Vector3 position, int num)
	{
		GameObject go = Button(name, position, 1);
		go.transform.SetParent(s.manual.transform);
		ManualOffset manual = go.AddComponent<ManualOffset>();
		manual.num = num;
		manual.offset = s.offsetText;
		return go;
	}

	/// <summary>Presses on the object's collider in the next frame and lets go in the one after.</summary>
	static void Click(GameObject go)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
		Engine.SetMouse(screen, true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(screen, false);
		Engine.Step(1f / 60f);
	}

	/// <summary>Clicks the button in the frame whose audio time reaches the given time.</summary>
	static void TapAt(Offset s, float audioTime)
	{
		RunUntil(() => s.audio.time + 1f / 60f > audioTime - 0.001f);
		Click(s.adjust.gameObject);
	}

	static bool Exists(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void EightTapsSetTheOffsetThatTestNotesAndTheArrowsThenUse()
	{
		Offset s = Build();
		Run(2.9f);
		Assert.False(s.audio.isPlaying);
		Assert.Contains("至少8次", s.explain.text);
		RunUntil(() => s.metronome.beatCount == 1);
		Assert.Equal("0", s.count.text);
		Assert.Equal(Color.red, s.adjust.hint.color);
		Assert.True(s.adjust.wave.color.a > 0.5f);

		// Each "0" beat comes 2 s after the last, from 1.2 s; every tap is 50 ms late.
		for (int c = 0; c < 8; c++)
		{
			TapAt(s, 1.25f + 2 * c);
			if (c == 0)
				Assert.Contains("至少7次", s.explain.text);
		}
		RunUntil(() => !s.audio.isPlaying);
		Assert.Equal("請等待校準計算結果", s.explain.text);
		Run(0.9f);
		Assert.Equal(0.15f, Vars.offset);
		Run(0.2f);
		Assert.Equal(0.05f, Vars.offset, 3);
		Assert.False(s.adjust.gameObject.activeSelf);
		Assert.Equal("0.05s", s.offsetText.text);
		Click(s.plus);
		Assert.Equal("0.06s", s.offsetText.text);
		Click(s.minus);
		Click(s.minus);
		Assert.Equal(0.04f, Vars.offset);

		// Test mode: the note of the beat at 3.2 s arrives at 3.2 s + the offset.
		Assert.True(s.audio.isPlaying);
		RunUntil(() => Exists("note(Clone)"));
		RunUntil(() => s.audio.time + 1f / 60f > 3.24f - 0.001f);
		Click(s.test.gameObject);
		Assert.True(Exists("perfect(Clone)"));
		Assert.True(s.perfectSE.isPlaying);

		Click(s.back);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(1, Loading_Manager.theSceneToLoad);
	}

	[Fact]
	public void TheOffsetAveragesOneEarlyOrLateTapPerCycle()
	{
		Offset s = Build();
		Run(3.1f);
		// Cycles 0-3: 50 ms late (after the "0" beat); a second tap in a cycle and a tap on the "3"
		// beat are not counted.
		for (int c = 0; c < 4; c++)
			TapAt(s, 1.25f + 2 * c);
		TapAt(s, 7.35f);
		TapAt(s, 7.8f);
		Assert.Equal(4, s.adjust.howmanyTimes);
		// Cycles 4-7: 150 ms early (on the "1" beat before the "0").
		for (int c = 4; c < 8; c++)
			TapAt(s, 1.05f + 2 * c);
		Assert.Equal(8, s.adjust.howmanyTimes);
		// The metronome waits out the cycle of the eighth tap and stops on the next "0" beat.
		Run(1.5f);
		Assert.True(s.audio.isPlaying);
		Assert.Equal("請等待校準計算結果", s.explain.text);
		RunUntil(() => !s.audio.isPlaying);
		Assert.Equal(33, s.metronome.beatCount);
		Run(1.1f);
		// The average, -0.05 s (the arrows' text rounds it to hundredths).
		Assert.Equal(-0.05f, Vars.offset, 3);
		Assert.Equal("-0.05s", s.offsetText.text);
	}

	[Fact]
	public void SkipKeepsTheOffsetAndGoesStraightToTestNotes()
	{
		Offset s = Build();
		Run(4f);
		Click(s.skip);
		Assert.False(s.skip);
		Assert.False(s.skipLabel);
		Assert.False(s.adjust.gameObject.activeSelf);
		Assert.True(s.manual.activeSelf);
		Assert.Equal("0.15s", s.offsetText.text);
		Assert.Contains("右下方秒數", s.explain.text);
		// The first note comes for the beat at 3.2 s: noteSpeed 0.65 s before it, plus the offset.
		RunUntil(() => s.audio.time > 2.6f);
		Assert.False(Exists("note(Clone)"));
		RunUntil(() => s.audio.time > 2.71f);
		Assert.True(Exists("note(Clone)"));
		Assert.Equal(0.15f, Vars.offset);
	}

	[Fact]
	public void ATapIsGradedByItsDistanceFromTheNotesArrival()
	{
		Vars.noteSpeed = 650;
		Offset s = new Offset();
		Scenes.MainCamera();
		s.test = TestButton(s);
		Engine.Step(1f / 60f);
		// Frames run from the spawn to the tap; the note arrives 39 frames (0.65 s) after it spawns.
		(int frames, string judge, AudioSource se)[] cases = {
			(40, "perfect", s.perfectSE), (33, "great", s.perfectSE), (52, "good", s.goodSE),
			(59, "miss", null), (15, null, null) };
		foreach (var c in cases)
		{
			s.test.SpawnNote();
			Run(c.frames / 60f);
			Click(s.test.gameObject);
			foreach (string j in new[] { "perfect", "great", "good", "miss" })
				Assert.Equal(j == c.judge, Exists(j + "(Clone)"));
			Assert.Equal(c.se == s.perfectSE, s.perfectSE.isPlaying);
			Assert.Equal(c.se == s.goodSE, s.goodSE.isPlaying);
			// A second tap on the same note is not graded again.
			if (c.judge != null)
			{
				s.perfectSE.Stop();
				s.goodSE.Stop();
				Click(s.test.gameObject);
				Assert.False(s.perfectSE.isPlaying || s.goodSE.isPlaying);
			}
			Run(1.2f);
		}
	}

	[Fact]
	public void TheOffsetIsShownWithTwoDecimalsAndItsSign()
	{
		Offset s = Build();
		s.manual.SetActive(true);
		Engine.Step(1f / 60f);
		Assert.Equal("0.15s", s.offsetText.text);
		(float from, GameObject arrow, string shown)[] cases = {
			(0.09f, s.plus, "0.10s"), (0.01f, s.minus, "0.00s"), (-0.09f, s.minus, "-0.10s"),
			(-0.06f, s.minus, "-0.07s"), (0.12f, s.plus, "0.13s") };
		foreach (var c in cases)
		{
			Vars.offset = c.from;
			Click(c.arrow);
			Assert.Equal(c.shown, s.offsetText.text);
		}
	}
}
