using System.Collections.Generic;
using AndroidAudioBypass;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The host's part: builds the objects that the game's scenes hold, as the scene files would, with
	/// blank placeholder sprites and clips in place of the art and the music.
	/// </summary>
	public static class Scenes
	{
		/// <summary>The build list: scene names by the build index that Loading_Manager.theSceneToLoad names.</summary>
		public static readonly string[] BuildList = {
			"Frontpage", "Main_List", "Song_List", "Game_Play", "Loading", "Prologue",
			"Story", "Lobby", "Illustration", "Offset", "Tutorial" };

		/// <summary>Seconds of each song's blank placeholder clip.</summary>
		public const float SongLength = 10f;

		public static Sprite BlankSprite(string name) { return Sprite.Create(name); }

		public static Sprite[] BlankSprites(string name, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
				sprites[i] = BlankSprite(name + i);
			return sprites;
		}

		public static AudioClip BlankClip(string name, float seconds)
		{
			return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		}

		/// <summary>A UI element: a RectTransform of the given size with an Image, under a parent.</summary>
		public static GameObject UI(string name, Transform parent, float width, float height, Vector3 localPosition)
		{
			GameObject go = new GameObject(name);
			RectTransform rect = go.AddComponent<RectTransform>();
			if (parent != null)
				rect.SetParent(parent, false);
			rect.sizeDelta = new Vector2(width, height);
			rect.localPosition = localPosition;
			go.AddComponent<Image>().sprite = BlankSprite(name);
			return go;
		}

		/// <summary>An object out of the running scene, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = Engine.KeepOutOfScene(new GameObject(name));
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
			return go;
		}

		static AudioSource Sound(GameObject go, string clipName, float seconds)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = BlankClip(clipName, seconds);
			return source;
		}

		/// <summary>The object that keeps the song table across loads ("PlayerData"), with a clip per song.</summary>
		public static playerData PlayerData()
		{
			GameObject go = new GameObject("PlayerData");
			playerData data = go.AddComponent<playerData>();
			data.songsClip = new AudioClip[12];
			for (int i = 0; i < data.songsClip.Length; i++)
				data.songsClip[i] = BlankClip("song" + i, SongLength);
			return data;
		}

		public static Camera MainCamera()
		{
			GameObject go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 0, -10);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5f;
			return cam;
		}

		/// <summary>The objects of the Game_Play scene that a play of a chart runs through.</summary>
		public class Board
		{
			public board_Controller controller;
			public TimeOut timeOut;
			public GameObject canvas;
			public GameObject[] cells;
			public Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
		}

		// A grading effect: shown for a second, then gone.
		static GameObject[] Effects(string name)
		{
			GameObject[] effects = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				effects[i] = Prefab(name + i);
				effects[i].AddComponent<EffectSelfDestruct>();
			}
			return effects;
		}

		// A note that note_SelfCheck grades: child 0 "NoteLine" and child 1 "NoteMiddle", sized by NoteBehavior.
		static GameObject Note(string name, GameObject[] grade, GameObject[] gradeAside)
		{
			GameObject note = Prefab(name);
			UI("NoteLine", note.transform, 80, 80, Vector3.zero);
			UI("NoteMiddle", note.transform, 80, 80, Vector3.zero);
			note.AddComponent<NoteBehavior>();
			note_SelfCheck check = note.AddComponent<note_SelfCheck>();
			check.grade = grade;
			check.gradeAside = gradeAside;
			note.AddComponent<noteSelfDestruct>();
			return note;
		}

		/// <summary>Builds the board of the Game_Play scene: camera, canvas and cells, note prefabs, sounds and pause.</summary>
		public static Board GamePlay()
		{
			Board board = new Board();
			// The notes read touches 100 units in front of the camera, on the board's plane.
			MainCamera().transform.position = new Vector3(0, 0, -100);
			GameObject[] grade = Effects("grade");
			GameObject[] gradeAside = Effects("gradeAside");

			// A world-space canvas: 40 units to a world unit, so each cell is two units wide.
			board.canvas = new GameObject("boardCanvas");
			board.canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(480, 320);
			board.canvas.transform.localScale = new Vector3(0.025f, 0.025f, 0.025f);
			board.cells = new GameObject[24];
			for (int i = 0; i < 24; i++)
			{
				board.cells[i] = UI("button" + i, board.canvas.transform, 80, 80, new Vector3((i % 6 - 2.5f) * 80, (1.5f - i / 6) * 80, 0));
				board.cells[i].AddComponent<button_Transform>();
			}

			GameObject tap = Note("note01", grade, gradeAside);
			tap.AddComponent<resetBoard>().enabled = false;
			GameObject hold = Note("note02", grade, gradeAside);
			GameObject holdFrame = UI("HoldFrame", hold.transform, 80, 80, Vector3.zero);
			hold.GetComponent<NoteBehavior>().holdPrompt = UI("HoldFill", holdFrame.transform, 80, 80, Vector3.zero).GetComponent<Image>();
			UI("HoldBack", hold.transform, 80, 80, Vector3.zero);
			GameObject transformNote = Note("note03", grade, gradeAside);

			GameObject slidePrompt = Prefab("slidePrompt");
			UI("NoteLine", slidePrompt.transform, 80, 80, Vector3.zero);
			UI("NoteMiddle", slidePrompt.transform, 80, 80, Vector3.zero);
			slideNote_SelfCheck slideCheck = slidePrompt.AddComponent<slideNote_SelfCheck>();
			slideCheck.grade = grade;
			slideCheck.gradeAside = gradeAside;
			GameObject slide = Note("note04", grade, gradeAside);
			SlideNoteBehavior slideBehavior = slide.AddComponent<SlideNoteBehavior>();
			slideBehavior.myPrompt = slidePrompt;
			slideBehavior.mySubPrompt = UI("slideArrow", null, 40, 40, Vector3.zero);
			Engine.KeepOutOfScene(slideBehavior.mySubPrompt);

			GameObject multiPrompt = Prefab("multiPrompt");
			UI("NoteMiddle", multiPrompt.transform, 80, 80, Vector3.zero);
			UI("NoteLine", multiPrompt.transform, 80, 80, Vector3.zero);
			NoteBehavior multiNote = multiPrompt.AddComponent<NoteBehavior>();
			multiNote.isMultiTap = true;
			multiNote.multiHint = UI("MultiHint", multiPrompt.transform, 80, 80, Vector3.zero).GetComponent<RectTransform>();
			GameObject multi = Prefab("note05");
			multi.AddComponent<noteSelfDestruct>();
			multiTapNote_Behavior multiBehavior = multi.AddComponent<multiTapNote_Behavior>();
			multiBehavior.myPrompt = multiPrompt;
			multiBehavior.grade = grade;
			multiBehavior.gradeAside = gradeAside;

			GameObject hint = Prefab("transformHint");
			hint.AddComponent<Image>();
			hint.AddComponent<transformHintSelfCheck>();
			GameObject flip = Prefab("flip");
			flipEffect flipFx = flip.AddComponent<flipEffect>();
			flipFx.baseSPD = 1f;
			flipFx.SPDRate = 1f;
			GameObject flipBack = Prefab("flipBack");
			flipBackEffect flipBackFx = flipBack.AddComponent<flipBackEffect>();
			flipBackFx.SPDRate = 1f;

			foreach (string tag in new[] { "perfectSE", "goodSE", "longNote", "pull" })
			{
				GameObject se = new GameObject(tag);
				se.tag = tag;
				board.sounds[tag] = Sound(se, tag, 0.3f);
				se.AddComponent<BypassAudioSource>();
			}

			GameObject manager = new GameObject("button_Manager");
			Sound(manager, "none", 1f).clip = null;
			board_Controller bc = manager.AddComponent<board_Controller>();
			board.controller = bc;
			bc.testText = UI("testText", null, 200, 40, Vector3.zero).AddComponent<Text>();
			bc.myCanvas = board.canvas;
			bc.temp = board.cells;
			bc.noteSample01 = tap;
			bc.noteSample02 = hold;
			bc.noteSample03 = transformNote;
			bc.noteSample04 = slide;
			bc.noteSample05 = multi;
			bc.transformHintSample = hint;
			bc.flipSample = flip;
			bc.flipBackSample = flipBack;
			bc.rank = new GameObject("rank").AddComponent<SpriteRenderer>();
			bc.rankSprites = BlankSprites("rank", 4);
			bc.backgroundPic = new GameObject("background").AddComponent<SpriteRenderer>();
			bc.backPicList = BlankSprites("background", 9);
			bc.theSongs = new AudioClip[12];
			bc.endingAnims = new[] { Prefab("endingAllPerfect"), Prefab("endingFullCombo"), Prefab("endingClear") };
			bc.NMAnim = Prefab("nightmareIntro");

			GameObject pause = new GameObject("TimeOut");
			pause.tag = "timeOut";
			Sound(pause, "pauseSE", 0.3f);
			TimeOut timeOut = pause.AddComponent<TimeOut>();
			board.timeOut = timeOut;
			timeOut.bC = bc;
			timeOut.myMask = new GameObject("mask").AddComponent<SpriteRenderer>();
			timeOut.myTOButton = new GameObject("pauseButton").AddComponent<SpriteRenderer>();
			timeOut.timeOutSprite = BlankSprites("pauseButton", 2);
			timeOut.timeOutButtons = new GameObject("timeOutButtons");
			timeOut.myButtons = new GameObject[0];
			timeOut.resumeCDText = UI("resumeCountDown", null, 100, 100, Vector3.zero).AddComponent<Text>();
			timeOut.resumeCDPic = UI("resumeCountDownPic", null, 100, 100, Vector3.zero).GetComponent<Image>();
			timeOut.resumeCDPics = BlankSprites("countDown", 4);
			return board;
		}
	}
}
