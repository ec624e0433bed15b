using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Engine state and the game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: resets the stand-in engine and puts the game's statics back as they were before
/// any test ran; after the test, no script may have thrown.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<Tuple<FieldInfo, object>> initialStatics = new List<Tuple<FieldInfo, object>>();

	static GameTest()
	{
		foreach (Type t in typeof(playerData).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
					initialStatics.Add(Tuple.Create(f, Copy(f.GetValue(null))));
	}

	static object Copy(object value) { return value is Array a ? a.Clone() : value; }

	protected GameTest() { ResetGame(); }

	/// <summary>A fresh start: the engine reset and the game's statics as they were before any test.</summary>
	protected static void ResetGame()
	{
		Engine.Reset();
		foreach (Tuple<FieldInfo, object> s in initialStatics)
			s.Item1.SetValue(null, Copy(s.Item2));
		Engine.BuildScenes.Clear();
		Engine.BuildScenes.AddRange(Example.Scenes.BuildList);
	}

	public virtual void Dispose()
	{
		if (Engine.Errors.Count > 0)
			throw new Exception("a script threw: " + Engine.Errors[0], Engine.Errors[0]);
	}

	/// <summary>Runs frames of 1/60 s until the condition holds (at most a minute of frames).</summary>
	protected static void RunUntil(Func<bool> condition)
	{
		for (int i = 0; i < 3600 && !condition(); i++)
			Engine.Step(1f / 60f);
		Assert.True(condition());
	}

	/// <summary>Runs frames of 1/60 s for the given seconds.</summary>
	protected static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++)
			Engine.Step(1f / 60f);
	}
}
