using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene built as the example host builds it: keys, clicks and frames in, what the player
/// would see out.
/// </summary>
public abstract class Play
{
	/// <summary>
	/// The scenes loaded since the scene was built.
	/// </summary>
	protected readonly List<string> Loads = new List<string>();
	protected AudioSource Audio;

	/// <summary>
	/// Builds the scene "Test" from its lines, without running a frame.
	/// </summary>
	protected void Build(params string[] lines)
	{
		Time.timeScale = 1;
		PauseMenuController.gameIsPaused = false;
		Application.QuitCalled = false;
		Loads.Clear();
		Engine.Loader = null;
		Engine.Load("Test");
		Scenes.Build(lines);
		Engine.Loader = Loads.Add;
		Audio = Camera.main?.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Builds a level whose next scene is "Next", from its rows split at '/', and runs it for a
	/// quarter of a second.
	/// </summary>
	protected void Level(string rows)
	{
		Build(rows.Split('/').Prepend("level Next Title").ToArray());
		Run(0.25f);
	}

	protected static void Run(float seconds)
	{
		for (int i = 0; i < seconds * 60 - 0.5f; i++)
		{
			Engine.Frame(1f / 60f);
		}
	}

	/// <summary>
	/// Presses each key for a frame, a quarter of a second apart.
	/// </summary>
	protected static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Engine.Press(key);
			Run(0.25f);
		}
	}

	/// <summary>
	/// Presses letter keys, such as "dwa".
	/// </summary>
	protected static void Press(string keys)
	{
		Press(keys.Select(k => Enum.Parse<KeyCode>(char.ToUpper(k).ToString())).ToArray());
	}

	/// <summary>
	/// The grid as the host draws it, rows split at '/'.
	/// </summary>
	protected static string Shown => string.Join("/", Program.Grid());

	protected IEnumerable<string> Sounds => Audio.Played.Select(c => c.name);

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
