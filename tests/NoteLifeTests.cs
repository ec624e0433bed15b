/*
 * Starts a play on song 0 and checks that a noteSelfDestruct object is still there at 1.3 s with a
 * life of 1 and gone by 1.6 s. It then checks that a note made after the pause box is clicked
 * stays through 3 s of pause.
 */
using Example;
using UnityEngine;
using Xunit;

public class NoteLifeTests : GameTest
{
	static void ClickAt(Vector3 world)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), true);
		Engine.Step(1f / 60f);
		Engine.SetMouse(Camera.main.WorldToScreenPoint(world), false);
		Engine.Step(1f / 60f);
	}

	[Fact]
	public void NoteIsGoneHalfASecondAfterItsLifeAndStaysWhilePaused()
	{
		Scenes.Board board = Program.StartPlay(0);
		GameObject note = new GameObject("note");
		note.AddComponent<noteSelfDestruct>().life = 1f;

		// 1.3 s is past the 1 s life but short of 1.5; the next 0.3 s passes that.
		Run(1.3f);
		Assert.True(note);
		Run(0.3f);
		Assert.False(note);

		GameObject paused = new GameObject("pausedNote");
		paused.AddComponent<noteSelfDestruct>().life = 0.5f;
		ClickAt(new Vector3(8.5f, 4.4f, 0f));
		Assert.Equal(1, board.timeOut.paused);
		Run(3f);
		Assert.True(paused);
	}
}
