using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The start: plays one chart through the board as the engine would, touching each tap and hold note and
	/// pulling each transform note's block at its due time plus an offset, and prints what the play came to.
	///   dotnet run --project example -- SERIAL [OFFSET_MS]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1 || !int.TryParse(args[0], out int serial) || serial < 0 || serial > 35
				|| Array.IndexOf(new[] { 3, 7, 11, 19, 23, 27, 31, 35 }, serial) >= 0) // the story slots: no chart
			{
				Console.Error.WriteLine("usage: dotnet run --project example -- SERIAL(0-35) [OFFSET_MS]");
				return 2;
			}
			float offsetMs = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 0f;
			Result r = Play(serial, offsetMs);
			Console.WriteLine("song {0}: {1}", serial, playerData.songs[serial].mName);
			Console.WriteLine("grades {0} {1} {2} {3}", r.grades[0], r.grades[1], r.grades[2], r.grades[3]);
			Console.WriteLine("max combo {0}", r.maxCombo);
			Console.WriteLine("score {0:0} of max {1:0}", r.score, r.maxScore);
			Console.WriteLine("scene asked {0}", r.sceneAsked);
			return 0;
		}

		public class Result
		{
			public int[] grades = new int[4];
			public int maxCombo;
			public float score, maxScore;
			public int sceneAsked = -1;
		}

		/// <summary>Starts the game with the song table, then loads Game_Play for the serial and returns its board;
		/// the scene that a load asks for next is kept in LoadedScene.</summary>
		public static Scenes.Board StartPlay(int serial)
		{
			Engine.Reset();
			Engine.BuildScenes.Clear();
			Engine.BuildScenes.AddRange(Scenes.BuildList);
			Scenes.Board board = null;
			LoadedScene = null;
			Engine.SceneLoaded = name =>
			{
				if (name == "Game_Play")
					board = Scenes.GamePlay();
				else
					LoadedScene = name;
			};
			Scenes.PlayerData();
			for (int i = 0; i < 600 && !playerData.songSetReady; i++)
				Engine.Step(1f / 60f);
			// A player who has seen the stories of chapter groups 3 and 6, as playerData marks them when it starts them.
			playerData.storyLoaded[1] = playerData.storyLoaded[2] = true;
			playerData.tempSerial = serial;
			Application.LoadLevel("Game_Play");
			Engine.Step(1f / 60f);
			return board;
		}

		public static string LoadedScene;

		/// <summary>Plays the serial's chart, touching at the notes' due time plus offsetMs, until a scene is asked for.</summary>
		public static Result Play(int serial, float offsetMs)
		{
			StartPlay(serial);
			Player player = new Player(offsetMs / 1000f);
			for (int frame = 0; frame < 60 * 120 && LoadedScene == null; frame++)
			{
				player.Touch();
				Engine.Step(1f / 60f);
			}
			if (Engine.Errors.Count > 0)
				Console.Error.WriteLine("a script threw: " + Engine.Errors[0]);
			Result r = new Result();
			for (int i = 0; i < 4; i++)
				r.grades[i] = (int)Score.grade[i];
			r.maxCombo = Score.combo;
			r.score = Score.score;
			r.maxScore = playerData.songs[serial].mMaxScore;
			if (LoadedScene == "Loading")
				r.sceneAsked = Loading_Manager.theSceneToLoad;
			return r;
		}

		/// <summary>Watches the board's tap, hold and transform notes and touches each one at its due time plus the offset.</summary>
		public class Player
		{
			readonly float offset;
			readonly Dictionary<note_SelfCheck, int> fingers = new Dictionary<note_SelfCheck, int>();
			readonly HashSet<note_SelfCheck> done = new HashSet<note_SelfCheck>();

			public Player(float offsetSeconds) { offset = offsetSeconds; }

			/// <summary>Sets the touches of the next frame.</summary>
			public void Touch()
			{
				List<UnityEngine.Touch> touches = new List<UnityEngine.Touch>();
				foreach (note_SelfCheck note in UnityEngine.Object.FindObjectsOfType<note_SelfCheck>())
				{
					if (note.buttonType != 0 && note.buttonType != 2 || done.Contains(note))
						continue;
					float due = Vars.noteSpeed / 1000f + offset;
					// timeCnt grows by a frame after these touches are read, so a touch is set a frame early.
					if (note.timeCnt + 1f / 60f < due - 1e-4f)
						continue;
					// A transform note sits on its block's centre: its block is pulled from the leader cell past the far corner.
					// A tap or hold has no leader, and its finger stays on the note.
					GameObject leader = note.name == "note03(Clone)" ? UnityEngine.Object.FindObjectOfType<board_Controller>().transformingButton : null;
					Vector3 toCentre = leader ? note.transform.position - leader.transform.position : Vector3.zero;
					if (!fingers.TryGetValue(note, out int finger))
					{
						// As on a device, a new finger takes the lowest id not held down.
						for (finger = 0; fingers.ContainsValue(finger); finger++) { }
						fingers[note] = finger;
						touches.Add(new UnityEngine.Touch(finger, Camera.main.WorldToScreenPoint(note.transform.position - toCentre * 0.6f), TouchPhase.Began));
						continue;
					}
					float holdEnd = due + (leader ? 0.1f : note.GetComponent<NoteBehavior>().holdMaxTime);
					bool last = note.timeCnt + 1f / 60f >= holdEnd;
					Vector2 at = Camera.main.WorldToScreenPoint(note.transform.position + toCentre * 3f);
					touches.Add(new UnityEngine.Touch(finger, at, last ? TouchPhase.Ended : leader ? TouchPhase.Moved : TouchPhase.Stationary));
					if (last)
					{
						done.Add(note);
						fingers.Remove(note);
					}
				}
				Engine.SetTouches(touches.ToArray());
			}
		}
	}
}
