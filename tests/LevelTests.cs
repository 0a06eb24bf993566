/*
 * Plays small level grids through the inherited Play helpers and checks what a player would see:
 * the drawn grid, sounds, music, title and fade, animator bools, scene loads, pause state and the
 * background's scale. Grids are written as rows joined by slashes, using the tile letters that
 * Scenes.Tile reads. Key strings such as "dwa" give one move per letter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Xunit;

/// <summary>
/// The level's jobs, played through its Controller.
/// </summary>
public class LevelTests : Play
{
	[Fact]
	public void StartSnapsTurnsPlaysAndTypes()
	{
		G.TrackNum = 0;
		Build("level Next Title", "Mp", "x");
		Transform part = Find<Transform>("p");
		// The part starts off the grid; after the run it must sit on the nearest cell, (1.3, 0.4)
		// rounding to (1, 0).
		part.position = new Vector3(1.3f, 0.4f);
		Run(0.25f);

		Assert.Equal(new Vector2(1, 0), (Vector2)part.position);
		Assert.Equal(180, part.eulerAngles.z);
		Assert.Equal("track2", Audio.clip.name);
		Assert.True(Audio.isPlaying);
		Assert.Equal(new[] { "start" }, Sounds);
		// A quarter second in, only three letters of the title show and the fade is still over
		// half opaque; 0.8 s later both have finished.
		Assert.Equal("Tit", Find<Text>("Title").text);
		Assert.True(Find<Image>("Fade").color.a > 0.5f);
		Run(0.8f);
		Assert.Equal("Title", Find<Text>("Title").text);
		Assert.Equal(0, Find<Image>("Fade").color.a);
	}

	[Fact]
	public void DPushesTheBoxAndWaitsForTheTweens()
	{
		Level("#RB.x#");
		Engine.Press(KeyCode.D);
		Run(0.05f);
		// The second press comes while the first step's tween still runs: the grid shows a single
		// step, but each press plays a move sound.
		Press("d");

		Assert.Equal("# RBx#", Shown);
		Assert.Equal(new[] { "start", "move", "move" }, Sounds);
	}

	[Fact]
	public void ChainsMoveAsOneAndStopAtAnUnpushableHead()
	{
		Level("#RBB.x");
		Press("d");
		Assert.Equal("# RBBx", Shown);

		// The button row stays apart from the row being played, so none of these grids can be won;
		// the head of the chain meets a wall, a machine or a dummy.
		foreach (string blocked in new[] { "x/RBB#", "x/RBBM", "x/RBBD" })
		{
			Level(blocked);
			Press("d");
			Assert.Equal(blocked, Shown);
		}
	}

	[Fact]
	public void AWonLevelEndsOnce()
	{
		Level("#RBx#");
		Press("d");
		Run(0.5f);
		Assert.Empty(Loads);
		Run(1);

		Assert.Single(Sounds, "complete");
		Assert.Equal(new[] { "Next" }, Loads);
	}

	[Fact]
	public void RRestartsAfterASecond()
	{
		Level("#R.x");
		Press("r");
		Assert.True(Find<Animator>("R").GetBool("dead"));
		Assert.Empty(Loads);
		Run(1);

		Assert.Equal(new[] { "Test" }, Loads);
	}

	[Fact]
	public void LavaRestartsUnlessInsulated()
	{
		// D meets two control parts and a move part, which insulate the board.
		string lava = "#####/#.c.#/#RMp#/#~c.#/#x###";
		Level(lava);
		Press("ds");
		Run(1);
		Assert.Empty(Loads);

		Level(lava);
		Press("s");
		Run(1);
		Assert.Equal(new[] { "Test" }, Loads);
	}

	[Fact]
	public void TubesCarryAlongTheirRunAndBlockTheirWayBack()
	{
		Level("#RB666.x");
		Press("d");
		// '6' is a tube running right, so the pushed box travels to the last tube cell and hides
		// it, while the robot moves only one cell.
		Assert.Equal("# R66B.x", Shown);

		Level("#x.6BR");
		Press("a");
		Assert.Equal("#x.6BR", Shown);

		StringWriter errors = new StringWriter();
		System.Console.SetError(errors);
		Level("#RB68x");
		Press("d");
		// '6' runs right and '8' runs up, so the run cannot join; an error is printed and nothing
		// moves.
		Assert.Equal("#RB68x", Shown);
		Assert.Contains("Can't connect pipes", errors.ToString());
	}

	/// <summary>
	/// Walks into a machine with parts above, right and below it, steps onto the belt above the
	/// robot, and bumps into a wall: the height where the robot ends, 0 where the belt carried it.
	/// </summary>
	float Ride(string belt, string up, string right, string down)
	{
		Level($"#.###/#{belt}{up}##/#RM{right}#/#.{down}##/#x###");
		// Rows count down from y 0, so the robot starts at y -2 and the belt is at y -1. An upward
		// belt that carries it ends at y 0.
		Press("dwa");
		return Find<Transform>("R").position.y;
	}

	[Fact]
	public void BeltsCarryWhileOnAndTwoControlPartsStopTheFarSide()
	{
		// '^' is an upward belt that is on, and 'u' is the same belt off; control parts to the
		// right and below keep the robot at -1.
		Assert.Equal(0, Ride("^", ".", ".", "."));
		Assert.Equal(-1, Ride("u", ".", ".", "."));
		Assert.Equal(-1, Ride("^", ".", "c", "c"));
		Assert.Equal(0, Ride("^", "c", "c", "."));
	}

	[Fact]
	public void MachinesFollowTheirRecipes()
	{
		StringWriter errors = new StringWriter();
		System.Console.SetError(errors);

		foreach (string[] recipe in new[]
		{
			// The grid, the keys, and the grid after them.
			new[] { "x/#.RMp#", "d", "x/#RM  #" },
			new[] { "x/#RMp#", "d", "x/#RMp#" },
			new[] { "x/.s/RMs", "d", "x/./RMp" },
			new[] { "xp/RMp/.../...", "d", "xp/R p/.../.M." },
			new[] { "xp/RMc../.p", "d", "xp/ Mc.R/.p" },
			new[] { "xp/RMc..../.b", "d", "xp/ Mc...R/.b" },
			new[] { "xp/RMp/.p/./.", "ds", "xp/ Mp/.p/R/." },
			// No dummy on the control part's side, and no empty side for two parts: nothing happens.
			new[] { "x/RMc", "d", "x/RMc" },
			new[] { "xp/RM#/.p", "d", "xp/RM#/.p" },
			new[] { "xc/RM#/.c", "d", "xc/RM#/.c" },
			new[] { "xc/RMB/.b", "d", "xc/RMB/.b" },
		})
		{
			Level(recipe[0]);
			Press(recipe[1]);
			Assert.Equal(recipe[2], Shown);
		}

		// With a battery below, even the off belt 'u' lifts the robot, while three control parts
		// keep the running belt still.
		Assert.Equal(0, Ride("u", ".", "c", "b"));
		Assert.Equal(-1, Ride("^", "c", "c", "c"));
		Assert.Equal(0, Ride("u", "c", "c", "b"));

		foreach (string batteries in new[] { "x/RMb", "xb/RMb", "xb/RMb/.b" })
		{
			Level(batteries);
			Press("d");
			Run(1);
			Assert.Equal(new[] { "Test" }, Loads);
		}

		// The robot's tint 0.1 s after the press depends on the parts beside the machine, and it
		// is white again 0.1 s later.
		foreach ((string parts, Color flash) in new[]
		{
			("x/RMs", Color.cyan), ("xs/RMb", new Color(0.5f, 0, 0)), ("xs/RMb/.p", new Color(1f / 3, 1f / 3, 0)),
			("xs/RM/.s", new Color(0, 0, 0))
		})
		{
			Level(parts);
			Engine.Press(KeyCode.D);
			Run(0.1f);
			Assert.Equal(flash, Find<SpriteRenderer>("R").color);
			Run(0.1f);
			Assert.Equal(Color.white, Find<SpriteRenderer>("R").color);
		}

		Assert.Empty(errors.ToString());
	}

	[Fact]
	public void OneControlPartWakesTheNearestDummy()
	{
		Level("x.....D/RMc.D");
		Press("d");

		// The dummy at (4, -1) is 2 cells from the control part at (2, -1) and the one at (6, 0)
		// is about 4.1, so only the nearer one steps left.
		Assert.Equal("x.....D/RMcD", Shown);
	}

	[Fact]
	public void ADummyBlockedTwiceTurnsRound()
	{
		Level("x/#RMc#D.");
		Press("daa");

		// The dummy starts facing left against the wall at column 4; after the presses it has
		// turned and stands at column 6.
		Assert.Equal("x/#RMc# D", Shown);
	}

	[Fact]
	public void ABoxOnTheButtonOpensTheForceField()
	{
		Level("####/#R.#/#BF.#/#o.#/#..#/#x##");
		Press("s");
		// The box pushed onto the button switches off the field beside the robot, and with no
		// floor under it that cell shows blank.
		Assert.Equal("####/# .#/#R .#/#B.#/#..#/#x##", Shown);
		Press("da");
		Assert.Equal("####/# .#/#R .#/#B.#/#..#/#x##", Shown);

		Press("s");
		Assert.Equal("####/# .#/# F.#/#R.#/#B.#/#x##", Shown);
		Press("wd");
		// A robot standing on the button does not hold the field open, so the field is back and
		// blocks the step right.
		Assert.Equal("####/# .#/#RF.#/#o.#/#B.#/#x##", Shown);

		// A box pushed off the button into the field stays; the field turns on once its cell is free.
		Level("#RBoF.#/x");
		Press("dd");
		Assert.Equal("#  RB.#/x", Shown);
		Press("da");
		Assert.Equal("#  RFB#/x", Shown);
	}

	[Fact]
	public void EscapePausesAndTheMenuButtonRestoresTime()
	{
		Level("#R.x");
		Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PauseMenu"));
		Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseMenu"));

		PauseMenuController pause = Find<PauseMenuController>("Pause");
		pause.PauseOnClick();
		Assert.Equal(0, Time.timeScale);
		pause.LoadStartMenu();
		// SceneManager.LoadScene only takes effect at the end of a frame, hence the short run
		// before Loads is checked.
		Run(0.02f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "Menu" }, Loads);
	}

	[Fact]
	public void PausingFreezesTweensAndWaits()
	{
		Level("#RB.x#");
		Engine.Press(KeyCode.D);
		Run(0.05f);
		Press(KeyCode.Escape);
		Vector3 robot = Find<Transform>("R").position;
		string title = Find<Text>("Title").text;
		// With timeScale 0, Engine.Frame moves waits and tweens on by zero, so the half-done step
		// and the typing title stay where they were.
		Run(1);
		Assert.Equal(robot, Find<Transform>("R").position);
		Assert.Equal(title, Find<Text>("Title").text);

		Press(KeyCode.Escape);
		Assert.Equal("# RBx#", Shown);
		Assert.Equal("Title", Find<Text>("Title").text);
	}

	[Fact]
	public void TheBackgroundFillsTheView()
	{
		Level("R.x");

		Vector3 scale = Find<Transform>("Background").localScale;
		// The view is 10 units high (orthographic size 5) and 10 × 1920 / 1080 ≈ 17.78 wide, and
		// the background sprite is 4 by 3, giving scales ≈ 4.44 and ≈ 3.33.
		Assert.Equal(10f / 1080 * 1920 / 4, scale.x, 4);
		Assert.Equal(10f / 3, scale.y, 4);
	}

	[Fact]
	public void AnActivatorSwitchesItsBelts()
	{
		Level("R>l.x");
		List<ConveyorBelt> belts = new[] { ">", "l" }.Select(Find<ConveyorBelt>).ToList();
		Activator activator = new GameObject("Activator").AddComponent<Activator>();
		// '>' starts on and 'l' starts off, so each call below has one belt to change.
		Scenes.Set(activator, "belts", belts);

		activator.Activate(false);
		Assert.All(belts, b => Assert.False(b.Active));
		activator.Activate();
		Assert.All(belts, b => Assert.True(b.Active));
	}
}
