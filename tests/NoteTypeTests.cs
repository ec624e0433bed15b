using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Slide, multi-tap and transform notes on the Game_Play board, and the mouse-driven stretch cell.</summary>
public class NoteTypeTests : GameTest
{
	const float Due = 0.65f; // a note is due Vars.noteSpeed (650 ms, as playerData sets it) after it spawns
	const float Dt = 1f / 60f;
	static Scenes.Board board;

	// Game_Play for serial 9, the normal chart that holds every note type.
	static void Play(bool chart = true)
	{
		board = Program.StartPlay(9);
		board.controller.enabled = chart;
	}

	static Vector3 Cell(int i) { return board.cells[i].transform.position; }
	static Touch At(Vector3 world, TouchPhase phase, int finger = 0) { return new Touch(finger, Camera.main.WorldToScreenPoint(world), phase); }
	static void Frame(params Touch[] touches) { Engine.SetTouches(touches); Engine.Step(Dt); }
	static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

	static GameObject StepUntil(string name)
	{
		GameObject go = null;
		StepUntil(() => go = GameObject.Find(name));
		return go;
	}

	static void StepUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 60 * 12; i++)
		{
			Frame();
			if (done())
				return;
		}
		throw new System.Exception("it never came");
	}

	// A note of the board's own prefab put on a cell, as board_Controller puts it.
	static GameObject OnCell(GameObject sample, int cell)
	{
		GameObject note = Object.Instantiate(sample);
		note.transform.SetParent(board.canvas.transform, false);
		note.transform.localPosition = board.cells[cell].transform.localPosition;
		return note;
	}

	static slideNote_SelfCheck SlidePrompt(int cell, float stay)
	{
		slideNote_SelfCheck prompt = OnCell(board.controller.noteSample04.GetComponent<SlideNoteBehavior>().myPrompt, cell).GetComponent<slideNote_SelfCheck>();
		prompt.targetTotalStayTime = stay;
		return prompt;
	}

	static multiTapNote_Behavior MultiTap(int cell, int taps, bool transformed)
	{
		multiTapNote_Behavior note = OnCell(board.controller.noteSample05, cell).GetComponent<multiTapNote_Behavior>();
		note.setNote(0.25f, taps, new Vector2(1, 1));
		note.transFormSuceeded = transformed;
		return note;
	}

	static float[] Grades() { return (float[])Score.grade.Clone(); }
	static float Gained(float[] before, int grade) { return Score.grade[grade] - before[grade]; }

	[Fact]
	public void SlideIsGradedStepByStepAlongItsPath()
	{
		Play();
		// "6,1,6000,16,3,3,4,1,0,0": from cell 1, three steps right then one down, a sixteenth apart.
		StepUntil("note04(Clone)");
		float[] before = Grades();
		float score = Score.score;
		List<slideNote_SelfCheck> prompts = new List<slideNote_SelfCheck>();
		List<float> arrows = new List<float>();
		bool down = false;
		for (int f = 0; f < 100; f++)
		{
			foreach (slideNote_SelfCheck p in Object.FindObjectsOfType<slideNote_SelfCheck>())
				if (!prompts.Contains(p))
				{
					prompts.Add(p);
					arrows.Add(p.transform.GetChild(2).eulerAngles.z);
				}
			// The finger comes down on the centre of the start cell and follows the path: on to the first prompt
			// not yet graded, once that one is nearly due.
			slideNote_SelfCheck next = prompts.FirstOrDefault(p => p && !p.pressed);
			if (next != null && next.timeCnt + Dt >= Due - 0.05f)
			{
				Frame(down ? At(next.transform.position, TouchPhase.Moved) : At(Cell(1), TouchPhase.Began));
				down = true;
			}
			else
				Frame();
		}

		Assert.Equal(4, prompts.Count);
		int[] path = { 1, 2, 3, 9 };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(board.cells[path[i]].transform.localPosition, prompts[i].transform.localPosition);
			Assert.Equal(i < 3 ? 270 : 180, arrows[i], 3);
			Assert.False(prompts[i]);
		}
		// The slide's own note is a tap on its first cell; each of the four prompts is a top grade.
		Assert.Equal(5, Gained(before, 0));
		Assert.Equal(0, Gained(before, 3));
		Assert.Equal(5000, Score.score - score);
	}

	[Fact]
	public void SlidePromptWantsAFingerStayingOnItNotATapNorAnEarlyTouch()
	{
		Play(false);
		float stay = 0.0125f; // a tenth of a sixteenth at 120 BPM
		slideNote_SelfCheck held = SlidePrompt(7, stay), tapped = SlidePrompt(10, stay), wide = SlidePrompt(20, stay),
			lying = SlidePrompt(22, stay), early = SlidePrompt(3, 0f);
		float[] before = Grades();
		for (int f = 1; f <= 60; f++)
		{
			Frame(At(Cell(7) + Vector3.right * (f < 10 ? 1.2f : 0.6f), f == 1 ? TouchPhase.Began : TouchPhase.Moved, 0), // slides on
				At(Cell(10) + Vector3.up * (f < 30 ? 1.2f : 0f), f == 30 ? TouchPhase.Began : TouchPhase.Moved, 1), // taps it
				At(Cell(20) + Vector3.right * 0.8f, TouchPhase.Stationary, 2), // stays 0.8 away
				At(Cell(22), TouchPhase.Stationary, 3), // lies on it as it comes
				At(Cell(3), TouchPhase.Stationary, 4)); // touches the first prompt of a slide long before due
			if (f == 1) // both fail at once; the first prompt goes at once too
			{
				Assert.Equal(2, Gained(before, 3));
				Assert.False(early);
			}
		}
		// The others are graded 0.1 s past due, and only the one slid on to is a top grade.
		Assert.Equal(4, Gained(before, 3));
		Assert.Equal(1, Gained(before, 0));
		Frames(20);
		Assert.False(held || tapped || wide || lying);

		// A stay short of the target gets the second grade only when grading comes 0.32 s past due (after a long frame).
		slideNote_SelfCheck brief = SlidePrompt(7, stay);
		Frames(40);
		Engine.SetTouches(At(Cell(7), TouchPhase.Stationary));
		Engine.Step(0.01f);
		float score = Score.score;
		Engine.Step(0.3f);
		Assert.Equal(1, Gained(before, 1));
		Assert.Equal(700, Score.score - score);
		Assert.False(brief);
	}

	[Fact]
	public void MultiTapIsGradedTapByTapOnItsBeat()
	{
		Play();
		// "8,16,7000,8,3": three taps on cell 16, an eighth apart (0.25 s at 120 BPM).
		GameObject note = StepUntil("note05(Clone)");
		float[] before = null;
		float score = 0;
		int most = 0;
		for (int f = 1; f <= 90; f++)
		{
			if (f == 30) // the slide before it is all graded by now
			{
				before = Grades();
				score = Score.score;
			}
			// Tap k is due 0.65 + 0.25 k s after the note came: frame 39 + 15 k of its clock.
			if (f == 39 || f == 54 || f == 69)
				Frame(At(Cell(16), TouchPhase.Began));
			else
				Frame();
			most = System.Math.Max(most, Object.FindObjectsOfType<NoteBehavior>().Count(n => n.isMultiTap));
		}
		Assert.Equal(3, most);
		Assert.DoesNotContain(Object.FindObjectsOfType<NoteBehavior>(), n => n.isMultiTap);
		Assert.False(note);
		Assert.Equal(3, Gained(before, 0));
		Assert.Equal(0, Gained(before, 3));
		Assert.Equal(3000, Score.score - score);
	}

	[Fact]
	public void MultiTapCountsTapsBegunInTheCellWithinHalfAStep()
	{
		Play(false);
		multiTapNote_Behavior untransformed = MultiTap(7, 2, false), note = MultiTap(10, 3, true);
		float[] before = Grades();
		float score = Score.score;
		for (int f = 1; f <= 90; f++)
		{
			if (f == 39) // on the beat, but the cell was not transformed as asked: second grade
				Frame(At(Cell(7), TouchPhase.Began));
			else if (f == 46) // 0.117 s late: second grade
				Frame(At(Cell(10), TouchPhase.Began));
			else if (f == 54) // on the beat, but not a new touch
				Frame(At(Cell(10), TouchPhase.Stationary));
			else if (f == 55) // begun 1.2 units off the cell's centre: outside it
				Frame(At(Cell(10) + Vector3.right * 1.2f, TouchPhase.Began));
			else if (f == 69)
				Frame(At(Cell(10), TouchPhase.Began));
			else
				Frame();
		}
		// Each note's second tap went by half a step after due unhit.
		Assert.Equal(1, Gained(before, 0));
		Assert.Equal(2, Gained(before, 1));
		Assert.Equal(2, Gained(before, 3));
		Assert.Equal(2400, Score.score - score);
		Assert.False(untransformed || note);
	}

	[Fact]
	public void MultiTapTakesTheNearestTouchOnABoardAwayFromDepthZero()
	{
		Play(false);
		Camera.main.transform.position = Vector3.zero; // the board 100 units before the camera, at z 100
		board.canvas.transform.position = new Vector3(0, 0, 100);
		MultiTap(10, 1, true);
		float[] before = Grades();
		Frames(38);
		Frame(At(Cell(10), TouchPhase.Began, 0), At(Cell(0), TouchPhase.Stationary, 1));
		Assert.Equal(1, Gained(before, 0));
	}

	[Fact]
	public void TransformBlockSettlesCountsForTheNextNoteThenResetsAndCellsFlip()
	{
		Play();
		// "2,14,1200,2200" before it, held on time on its corner towards the block, is let go before the block's note comes.
		GameObject hold = StepUntil("note02(Clone)");
		Vector3 grip = hold.transform.position + new Vector3(0.6f, 0.6f, 0);
		Frames(38);
		for (int i = 0; i <= 61; i++)
			Frame(At(grip, i == 0 ? TouchPhase.Began : i < 61 ? TouchPhase.Stationary : TouchPhase.Ended));
		float[] before = Grades();
		// "3,8,3000,1,2,2": cell 8 leads a 2 by 2 block that grows right and down.
		GameObject hint = StepUntil("transformHint(Clone)");
		button_Transform leader = board.cells[8].GetComponent<button_Transform>();
		Vector3 start = Cell(8);
		Assert.Equal(board.cells[8].transform.localPosition, hint.transform.localPosition);
		// The drag begins on the leader by the block's centre at the transform note's due time: a top grade on that note ...
		Frames(38);
		Frame(At(start + new Vector3(0.6f, -0.6f, 0), TouchPhase.Began));
		Assert.Equal(1, Gained(before, 0));
		Assert.False(hint);
		Assert.True(board.sounds["pull"].isPlaying);
		// ... and pulls past the block's far corner.
		Vector3 corner = start + new Vector3(3.2f, -3.2f, 0);
		for (int i = 0; i < 5; i++)
			Frame(At(corner, TouchPhase.Moved));
		Frame(At(corner, TouchPhase.Ended));
		Frames(2);
		Vector3 centre = leader.myStartPos + new Vector3(40, -40, 0);
		Assert.Equal(centre, leader.transform.localPosition);
		Assert.Equal(new Vector2(160, 160), leader.GetComponent<RectTransform>().sizeDelta);
		foreach (int follower in new[] { 9, 14, 15 })
			Assert.Equal(0f, board.cells[follower].GetComponent<Image>().color.a);
		Assert.False(GameObject.Find("note03(Clone)"));

		// "1,8,4200" on the leader comes on the block, its size, and counts as transformed: top grade on the beat.
		GameObject tap = StepUntil("note01(Clone)");
		Assert.Equal(centre, tap.transform.localPosition);
		Assert.Equal(new Vector2(160, 160), tap.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta);
		Assert.True(tap.GetComponent<note_SelfCheck>().transformSuceeded);
		before = Grades();
		Frames(38);
		Frame(At(tap.transform.position, TouchPhase.Began));
		Assert.Equal(1, Gained(before, 0));

		// "5,3,4800" resets the block; "7,20,5200" and "7,20,5600" flip cell 20 off and on again.
		StepUntil(() => Object.FindObjectsOfType<resetBoard>().Any(r => r.enabled));
		GameObject flip = StepUntil("flip(Clone)");
		Assert.False(board.cells[20].GetComponent<Image>().enabled);
		Assert.Equal(Cell(20), flip.transform.position);
		GameObject flipBack = StepUntil("flipBack(Clone)");
		Assert.True(board.cells[20].GetComponent<Image>().enabled);
		Assert.True(flip.transform.localScale.x > 1.5f);
		Frames(80);
		Assert.False(flip || flipBack);
		Assert.Null(leader.myLeader);
		Assert.Equal(leader.myStartPos, leader.transform.localPosition);
		Assert.Equal(new Vector2(80, 80), leader.GetComponent<RectTransform>().sizeDelta);
		Assert.Equal(1f, board.cells[15].GetComponent<Image>().color.a);
	}

	[Fact]
	public void TransformStretchesOnlyTheAllowedWayAndAnUnsettledBlockDoesNotCount()
	{
		Play();
		GameObject hint = StepUntil("transformHint(Clone)");
		button_Transform leader = board.cells[8].GetComponent<button_Transform>();
		RectTransform rect = leader.GetComponent<RectTransform>();
		Vector3 start = Cell(8);
		// A touch begun on another cell neither takes the hint nor grips the block.
		Frame(At(Cell(7), TouchPhase.Began));
		Frame(At(start, TouchPhase.Moved));
		Frame(At(start + new Vector3(3.2f, 0, 0), TouchPhase.Moved));
		Frame();
		Assert.True(hint);
		Assert.False(leader.isPressedForTransform);
		Assert.Equal(new Vector2(80, 80), rect.sizeDelta);

		Frame(At(start, TouchPhase.Began));
		Assert.False(hint);
		// A block growing right and down does not grow left or up.
		Frame(At(start + new Vector3(-3.2f, 3.2f, 0), TouchPhase.Moved));
		Assert.Equal(new Vector2(80, 80), rect.sizeDelta);
		// Right only: 160 by 80 of 160 by 160 is progress 0.75, short of 0.8, so letting go snaps it back.
		Frame(At(start + new Vector3(3.2f, 0, 0), TouchPhase.Moved));
		Assert.Equal(new Vector2(160, 80), rect.sizeDelta);
		Assert.Equal(0.75f, leader.enlargeProgress, 3);
		Frame(At(start + new Vector3(3.2f, 0, 0), TouchPhase.Ended));
		Frame();
		Assert.Equal(new Vector2(80, 80), rect.sizeDelta);
		Assert.Equal(leader.myStartPos, rect.localPosition);

		// The next note still comes on the block's place and size, but is not transformed: second grade on the beat.
		GameObject tap = StepUntil("note01(Clone)");
		Assert.Equal(leader.myStartPos + new Vector3(40, -40, 0), tap.transform.localPosition);
		Assert.Equal(new Vector2(2, 2), new Vector2(tap.GetComponent<NoteBehavior>().xSize, tap.GetComponent<NoteBehavior>().ySize));
		Assert.False(tap.GetComponent<note_SelfCheck>().transformSuceeded);
		Assert.Equal(-1, leader.allowToEnlarge);
		Assert.Null(board.cells[15].GetComponent<button_Transform>().myLeader);
		float[] before = Grades();
		Frames(38);
		Frame(At(tap.transform.position, TouchPhase.Began));
		Assert.Equal(1, Gained(before, 1));
	}

	[Fact]
	public void ResetNoteResetsOnlyTransformsBegunBeforeIt()
	{
		Play(false);
		button_Transform before = board.cells[13].GetComponent<button_Transform>(), after = board.cells[14].GetComponent<button_Transform>();
		Frame();
		foreach (button_Transform cell in new[] { before, after })
		{
			cell.myLeader = cell;
			cell.setMouseEndPos(cell.transform.localPosition, 1, 2, 1);
		}
		before.myTransAccessStartTime = 3000;
		after.myTransAccessStartTime = 9000;
		GameObject reset = OnCell(board.controller.noteSample01, 3);
		reset.GetComponent<resetBoard>().enabled = true;
		reset.GetComponent<resetBoard>().myStartTime = 4800;
		// Untouched, the reset note acts 1.35 s after it came.
		Frames(80);
		Assert.Equal(new Vector2(2, 1), before.getNoteSize());
		Frames(2);
		Assert.Equal(new Vector2(1, 1), before.getNoteSize());
		Assert.Null(before.myLeader);
		Assert.Equal(before.myStartPos, before.getTransformEndPos());
		Assert.Equal(new Vector2(2, 1), after.getNoteSize());
		Assert.Equal(after, after.myLeader);
	}

	static void Mouse(Vector3 world, bool held)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), held);
		Engine.Step(Dt);
	}

	[Fact]
	public void StretchCellFollowsTheMouseAndSnapsBackShortOfTheMark()
	{
		Scenes.MainCamera();
		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(240, 160);
		canvas.transform.localScale = new Vector3(0.0125f, 0.0125f, 0.0125f);
		button_Transform02[] cells = new button_Transform02[6];
		GameObject[] avatars = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			Vector3 at = new Vector3((i % 3 - 1) * 80, 40 - i / 3 * 80, 0);
			avatars[i] = Scenes.UI("avatar" + i, canvas.transform, 80, 80, at);
			avatars[i].SetActive(false);
			cells[i] = Scenes.UI("cell" + i, canvas.transform, 80, 80, at).AddComponent<button_Transform02>();
			cells[i].buttonAvatar = avatars[i];
		}
		Engine.Step(Dt);
		// Armed as a play scene arms it: the top left cell may stretch to a 2 by 2 block right and down.
		cells[0].setMouseEndPos(cells[0].transform.localPosition, 1, 2, 2);
		cells[0].allowToEnlarge = 1;
		RectTransform avatar = avatars[0].GetComponent<RectTransform>();
		Vector3 start = cells[0].transform.position;

		Mouse(start, true);
		Assert.True(avatars[0].activeSelf);
		Assert.False(cells[0].GetComponent<Image>().enabled);
		// The avatar's right edge follows the mouse: 100 by 80 of 160 by 160 is progress 0.56, short of 0.85 ...
		Mouse(start + Vector3.right * 0.75f, true);
		Assert.Equal(new Vector2(100, 80), avatar.sizeDelta);
		// ... so letting go snaps it back to its cell.
		Mouse(start + Vector3.right * 0.75f, false);
		Assert.Equal(new Vector2(80, 80), avatar.sizeDelta);
		Assert.Equal(cells[0].myStartPos, avatar.localPosition);

		// Pulled past the mark it is capped at the block, and stays there once let go.
		Vector3 corner = start + new Vector3(1.6f, -1.6f, 0);
		Mouse(start, true);
		Mouse(corner, true);
		Mouse(corner, false);
		Engine.Step(Dt);
		Assert.Equal(-1, cells[0].allowToEnlarge);
		Assert.Equal(new Vector2(160, 160), avatar.sizeDelta);
		Assert.Equal(new Vector3(-40, 0, 0), avatar.localPosition);
		Assert.Equal(button_Transform02.mousePosEnd, avatar.localPosition);
		// The cells under the block fade out; those beside it stay.
		foreach (int i in new[] { 1, 3, 4 })
			Assert.Equal(0f, cells[i].GetComponent<Image>().color.a);
		foreach (int i in new[] { 2, 5 })
			Assert.Equal(1f, cells[i].GetComponent<Image>().color.a);
	}
}
