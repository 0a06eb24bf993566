// Stand-in for the engine's scene loading: builds a scene's objects from a text file, as the
// engine would from a saved scene, and sets the behaviours' serialized fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of a folder of scene files; see the README for their format.
/// </summary>
public static class Scenes
{
	public static string Folder = "example/scenes";

	/// <summary>
	/// The panels of the scene built last, and the animators of every scene built, which the host
	/// prints.
	/// </summary>
	public static readonly List<GameObject> Panels = new List<GameObject>();
	public static readonly List<Animator> Animators = new List<Animator>();

	/// <summary>
	/// The engine's loader: builds Folder/name.txt, or exits when there is no such file.
	/// </summary>
	public static void Load(string name)
	{
		string path = Path.Combine(Folder, name + ".txt");

		if (!File.Exists(path))
		{
			Console.WriteLine($"no scene {name} in {Folder}");
			Environment.Exit(1);
		}

		Build(File.ReadAllLines(path));
	}

	/// <summary>
	/// Builds a scene from its lines: the kind and its strings, then for a level its grid.
	/// </summary>
	public static void Build(string[] lines)
	{
		string[] head = lines[0].Split(' ', 3);
		Panels.Clear();

		switch (head[0])
		{
			case "menu":
				UILogic menu = new GameObject("Menu").AddComponent<UILogic>();
				Set(menu, "controlsPanel", Panel("Controls", menu.gameObject, false));
				Set(menu, "chooseLevelPanel", Panel("ChooseLevel", menu.gameObject, false));
				break;
			case "intro":
				Set(Animated<StartCutsceneControl>(), "nextScene", head[1]);
				break;
			case "transition":
				Set(Animated<TransitionControl>(), "nextScene", head[1]);
				break;
			case "end":
				EndControl end = Animated<EndControl>();
				Set(end, "textCanvas", Panel("EndText", end.gameObject, true));
				Set(end, "startMenu", head[1]);
				break;
			case "level":
				Level(head[1], head[2], lines.Skip(1).ToArray());
				break;
		}
	}

	static void Level(string next, string title, string[] grid)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<Sounds>().sounds = "button move start teleport reset complete track1 track2 track3 track4"
			.Split(' ').Select(n => new AudioClip(n)).ToList();

		GameObject background = new GameObject("Background");
		background.AddComponent<SpriteRenderer>().sprite = new Sprite("background", 4, 3);
		background.AddComponent<SpriteScalor>();

		GameObject tiles = new GameObject("TileParent");

		for (int row = 0; row < grid.Length; row++)
		{
			for (int column = 0; column < grid[row].Length; column++)
			{
				Tile(grid[row][column], new Vector3(column, -row), tiles);
			}
		}

		// Each force-field button is linked to the nearest field.
		List<ForceField> fields = tiles.GetComponentsInChildren<ForceField>();

		foreach (ButtonFF button in tiles.GetComponentsInChildren<ButtonFF>())
		{
			Vector2 at = button.transform.position;
			button.ForceField = fields.OrderBy(f => (at - (Vector2)f.transform.position).sqrMagnitude).FirstOrDefault();
		}

		GameObject controller = new GameObject("Controller");
		Set(controller.AddComponent<Controller>(), "scene", next);
		GameObject canvas = Child("Canvas", controller);
		canvas.AddComponent<Canvas>();
		Child("Title", canvas).AddComponent<Text>().text = title;
		Child("Fade", canvas).AddComponent<Image>().color = new Color(0, 0, 0);

		PauseMenuController pause = new GameObject("Pause").AddComponent<PauseMenuController>();
		Set(pause, "pauseMenu", Panel("PauseMenu", pause.gameObject, true));
		Set(pause, "startMenu", "Menu");
	}

	/// <summary>
	/// One cell of the grid; the legend is in the README.
	/// </summary>
	static void Tile(char c, Vector3 position, GameObject tiles)
	{
		GameObject tile = Child(c.ToString(), tiles);
		tile.transform.position = position;
		tile.AddComponent<SpriteRenderer>().sprite = new Sprite(c.ToString(), 1, 1);
		TileController controller = tile.AddComponent<TileController>();
		// Belts on, belts off, tubes on, each left, right, up, down; then the dummy, walking left.
		int belt = "<>^vlrud4682D".IndexOf(c);
		Set(controller, "type", c switch
		{
			'#' or 'F' => TileT.Wall,
			'R' => TileT.Robot,
			'B' => TileT.Box,
			'x' => TileT.Button,
			'M' => TileT.Machine,
			'p' => TileT.MovePart,
			'c' => TileT.ControlPart,
			's' => TileT.Scrap,
			'b' => TileT.Battery,
			'~' => TileT.Lava,
			'D' => TileT.Dummy,
			_ => belt >= 0 ? TileT.ConveyorBelt : TileT.Empty
		});

		if (belt >= 0)
		{
			ConveyorBelt conveyor = tile.AddComponent<ConveyorBelt>();
			conveyor.dir = (ConveyorBelt.Direction)(belt % 4);
			conveyor.Active = belt < 12 && belt / 4 != 1;
			conveyor.IsTube = belt / 4 == 2;
		}

		switch (c)
		{
			case 'R':
				Animators.Add(tile.AddComponent<Animator>());
				break;
			case 's':
				Set(controller, "newSprite", new Sprite("p", 1, 1));
				break;
			case 'F':
				Set(tile.AddComponent<ForceField>(), "on", true);
				break;
			case 'o':
				tile.AddComponent<ButtonFF>();
				break;
		}
	}

	static T Animated<T>() where T : MonoBehaviour, new()
	{
		T behaviour = new GameObject(typeof(T).Name).AddComponent<T>();
		Animator animator = behaviour.gameObject.AddComponent<Animator>();
		Animators.Add(animator);
		Set(behaviour, "animator", animator);
		return behaviour;
	}

	static GameObject Panel(string name, GameObject parent, bool active)
	{
		GameObject panel = Child(name, parent);
		panel.SetActive(active);
		Panels.Add(panel);
		return panel;
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static List<T> GetComponentsInChildren<T>(this GameObject parent) where T : Component
	{
		return parent.transform.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c != null).ToList();
	}

	/// <summary>
	/// Sets a serialized field, private or not, as the engine does when it loads a scene.
	/// </summary>
	public static void Set(object behaviour, string field, object value)
	{
		behaviour.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.SetValue(behaviour, value);
	}
}
