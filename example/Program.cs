// Stand-in for the engine's input and screen: types the user's commands into the loaded scene as
// key presses and button clicks, runs its frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// dotnet run --project example [-- SCENE [FOLDER]]; the commands are in the README.
/// </summary>
public static class Program
{
	const float FrameLength = 1f / 60f;

	/// <summary>
	/// Floor tiles, which a tile standing on them hides.
	/// </summary>
	const string Floors = ".~xo<>^vlrud4682";

	static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
	{
		["w"] = KeyCode.W, ["a"] = KeyCode.A, ["s"] = KeyCode.S, ["d"] = KeyCode.D,
		["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow,
		["right"] = KeyCode.RightArrow, ["r"] = KeyCode.R, ["esc"] = KeyCode.Escape, ["enter"] = KeyCode.Return
	};

	public static int Main(string[] args)
	{
		Scenes.Folder = args.Length > 1 ? args[1] : Scenes.Folder;
		Engine.Loader = Scenes.Load;
		Engine.Load(args.Length > 0 ? args[0] : "Menu");
		Run(0.25f);
		string line;

		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds = 0.25f;

			if (words.Length == 0)
			{
				continue;
			}
			else if (Keys.TryGetValue(words[0], out KeyCode key) && words.Length == 1)
			{
				Engine.Press(key);
			}
			else if (!(words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				&& !(words[0] == "click" && words.Length > 1 && Click(words[1], words.Skip(2).ToArray())))
			{
				Console.WriteLine("unknown command: " + line);
				continue;
			}

			Run(seconds);

			if (Application.QuitCalled)
			{
				Console.WriteLine("quit");
				return 0;
			}
		}

		return 0;
	}

	/// <summary>
	/// A UI button: calls the public method of that name, with the given string arguments, on the
	/// first active behaviour that has it.
	/// </summary>
	static bool Click(string name, string[] args)
	{
		Type[] types = args.Select(a => typeof(string)).ToArray();
		var click = Engine.ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>())
			.Select(b => (b, method: b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public, types)))
			.FirstOrDefault(c => c.method != null);
		click.method?.Invoke(click.b, args);
		return click.method != null;
	}

	/// <summary>
	/// Runs frames for that long, then prints the screen.
	/// </summary>
	static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FrameLength); i++)
		{
			Engine.Frame(FrameLength);
		}

		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (string row in Grid())
		{
			Console.WriteLine(row);
		}

		foreach (GameObject g in Engine.ActiveObjects())
		{
			if (g.TryGetComponent(out Text text))
			{
				Console.WriteLine("title: " + text.text);
			}

			if (g.TryGetComponent(out AudioSource audio))
			{
				Print("sounds", audio.Played.Select(c => c.name));
				audio.Played.Clear();
				Console.WriteLine($"music: {audio.clip?.name} {(audio.isPlaying ? "playing" : "paused")}");
			}
		}

		Print("shows", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name));

		if (Time.timeScale == 0)
		{
			Console.WriteLine("time stopped");
		}

		Print("animations", Scenes.Animators.SelectMany(a => a.Log));
		Scenes.Animators.ForEach(a => a.Log.Clear());
	}

	static void Print(string what, IEnumerable<string> items)
	{
		if (items.Any())
		{
			Console.WriteLine($"{what}: {string.Join(", ", items)}");
		}
	}

	/// <summary>
	/// The level's tiles that show, drawn where they now stand, top row first; a tile hides the
	/// floor under it, and a cell where nothing shows is blank.
	/// </summary>
	public static IEnumerable<string> Grid()
	{
		GameObject tiles = GameObject.Find("TileParent");
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();

		if (tiles == null)
		{
			yield break;
		}

		foreach (Transform t in tiles.transform)
		{
			SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();

			if (t.gameObject.activeSelf && sprite.enabled)
			{
				(int, int) cell = ((int)Mathf.Round(t.position.x), (int)Mathf.Round(t.position.y));
				char shown = sprite.sprite.name[0];

				if (!cells.TryGetValue(cell, out char under) || Floors.Contains(under))
				{
					cells[cell] = shown;
				}
			}
		}

		int width = cells.Keys.Max(c => c.Item1) + 1;
		int bottom = cells.Keys.Min(c => c.Item2);

		for (int y = cells.Keys.Max(c => c.Item2); y >= bottom; y--)
		{
			yield return string.Concat(Enumerable.Range(0, width).Select(x => cells.GetValueOrDefault((x, y), ' '))).TrimEnd();
		}
	}
}
