/*
 * Static helpers shared by the level scripts. Extension methods load a Board from scene objects
 * and animate it after each step, and two move-list checks decide whether a move may be added.
 * Sound effects play as one-shots on the main camera's AudioSource, with clips taken by index from
 * its Sounds list. Background music cycles through tracks. SetObjects has to run before
 * MoveObjects. The music state lives in static fields that persist across scene loads.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

public static class G
{
	/// <summary>
	/// Drops z and rounds x and y to a grid cell; Mathf.Round sends halves to the even number, so
	/// 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public static Vector2 DNRound(this Vector3 v)
	{
		return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
	}

	/// <summary>
	/// Children without a TileController are skipped. Empty, ConveyorBelt and Lava tiles go to the
	/// floor layer, a Button is recorded only by its position, and every other type goes on the
	/// main layer.
	/// </summary>
	public static void SetObjects(this Board b, Transform tileParent)
	{
		foreach (Transform t in tileParent)
		{

			Vector2 pos = DNRound(t.position);

			if (t.gameObject.GetComponent<TileController>() != null)
			{
				TileC tile = new TileC(t.gameObject);

				if (tile.T == TileT.Empty || tile.T == TileT.ConveyorBelt || tile.T == TileT.Lava)
				{
					b.AddFloor(pos, tile);
				}
				else
				if (tile.T == TileT.Button)
				{
					b.AddButton(pos);
				}
				else
				{
					b.Set(pos, tile);
				}
			}

		}

		// Snaps each main-layer object to its rounded cell; for example, a child at (3.02, -0.97)
		// moves to (3, -1).
		foreach (Vector2 v in b.AllPos())
		{
			b.Get(v).G.transform.position = v;
		}
	}

	/// <summary>
	/// Clip indices: 0 button, 1 robot and crate moves, 2 start and machine destroy, 3 teleport, 4
	/// reset, 5 level complete; music tracks begin at TrackOffset.
	/// </summary>
	public static void ButtonS()
	{
		Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[0]);
	}

	public static void ConveyorBeltS()
	{
	}

    public static void RobotMoveS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[1]);
    }

    public static void MachineTeleportS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[3]);
    }

    public static void StartS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[2]);
    }

    public static void MachineDestroyS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[2]);
    }

    public static void ResetS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[4]);
    }

    public static void CrateMoveS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[1]);
    }

    public static void LevelCompleteS()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(Camera.main.GetComponent<Sounds>().sounds[5]);
    }

    public static void MoveObjects(this Board b, Controller c, List<MoveInfo> m)
	{
		// Each move lasts 1/8 s and is split into two 1/16 s legs, one per axis.
		float dotweenT = 1f / 8f;

		c.Active = true;
		b.MyC = c;
		// Ensures at most one crate sound per call, even when several boxes move.
		bool first = false;

		foreach (Vector2 item in b.AllPos())
		{
			TileC tile = b.Get(item);
			tile.G.SetActive(true);
			// Keeps the sprite in step with the board type; Change swaps sprites only when the
			// type differs.
			tile.C.Change(tile.T);
			// Parts turn to face an adjacent Machine: up gives 90°, down -90°, right 0° and left
			// 180°.
			if (tile.T == TileT.MovePart || tile.T == TileT.ControlPart)
			{
				if (b.Get(item + Vector2.up).T == TileT.Machine)
				{
					tile.G.transform.DORotate(new Vector3(0, 0, 90), dotweenT);
				}

				if (b.Get(item + Vector2.down).T == TileT.Machine)
				{
					tile.G.transform.DORotate(new Vector3(0, 0, -90), dotweenT);
				}

				if (b.Get(item + Vector2.right).T == TileT.Machine)
				{
					tile.G.transform.DORotate(new Vector3(0, 0, 0), dotweenT);
				}

				if (b.Get(item + Vector2.left).T == TileT.Machine)
				{
					tile.G.transform.DORotate(new Vector3(0, 0, 180), dotweenT);
				}
			}


			// By default a tile slides along y first and then along x.
			bool moveup = true;

			if (m.Any(x => x.T == item))
			{
				// The last move ending at this cell decides the order: a move from (2,1) to (2,2)
				// has an x difference of 0, so x is tweened first and y second.
				MoveInfo mi = m.Last(x => x.T == item);
				if ((mi.T - mi.F).x == 0)
				{
					moveup = false;
				}

				switch (tile.T)
				{
					case TileT.Robot:
						RobotMoveS();
						break;
					case TileT.Battery:
						break;
					case TileT.Machine:
						break;
					case TileT.Box:
						if (!first)
						{
							first = true;
							CrateMoveS();
						}
						break;
					case TileT.MovePart:
						break;
					default:
						break;
				}
			}

			if (b.GetAllFloors().Any(x => b.GetFloor(x).T == TileT.ConveyorBelt && b.GetFloor(x).Active))
			{
				ConveyorBeltS();
			}

			if (moveup)
			{
				tile.G.transform.DOMove(new Vector3(tile.G.transform.position.x, item.y), dotweenT / 2f).OnComplete(() =>
				{
					// The first tile to finish its second leg clears c.Active; every leg has the
					// same duration.
					tile.G.transform.DOMove(new Vector3(item.x, tile.G.transform.position.y), dotweenT / 2f).OnComplete(() => c.Active = false);
				});
				ConveyorBeltS();
			}
			else
			{
				tile.G.transform.DOMove(new Vector3(item.x, tile.G.transform.position.y), dotweenT / 2f).OnComplete(() =>
				{
					tile.G.transform.DOMove(new Vector3(tile.G.transform.position.x, item.y), dotweenT / 2f).OnComplete(() => c.Active = false);
				});
				ConveyorBeltS();
			}
		}
	}

	public static void End(this Board b, Controller c)
	{
			LevelCompleteS();
			c.ChangeLevel();
	}

	/// <summary>
	/// Appends a move from f to t only if no move in b or in c already starts at f or ends at t,
	/// and returns whether it was added, so each source cell and each target cell is used at most
	/// once.
	/// </summary>
	public static bool Add(this List<MoveInfo> b, List<MoveInfo> c, Vector2 f, Vector2 t)
	{
		bool test = !c.Any(x => x.F == f || x.T == t) && !b.Any(x => x.T == t || x.F == f);

		if (test)
		{
			b.Add(new MoveInfo(f, t));
		}

		return test;
	}

	/// <summary>
	/// Runs the same test as Add without appending anything.
	/// </summary>
	public static bool Check(this List<MoveInfo> b, List<MoveInfo> c, Vector2 f, Vector2 t)
	{
		return !c.Any(x => x.F == f || x.T == t) && !b.Any(x => x.T == t || x.F == f);
	}

	/// <summary>
	/// Sets the "dead" bool on the Animator of the object at the player position, if it has one,
	/// then lets Controller reload the scene after its one-second delay.
	/// </summary>
	internal static void Reset(this Board b, Controller c)
	{
		if (b.Get(b.PlayerPos).G.TryGetComponent<Animator>(out Animator a))
		{
			a.SetBool("dead", true);
		}
		c.ResetLevel();
	}

	/// <summary>
	/// Music tracks are sounds[6] through sounds[9]; TrackNum cycles through 0 to 3.
	/// </summary>
	public static int TrackNum = 0;
	public static int NumOfTracks = 4;
	public static int TrackOffset = 6;

	internal static void NextTrack()
	{
		// The counter advances before the clip is chosen, so the first level after launch plays
		// sounds[7]; from TrackNum 3 it wraps to 0, which is sounds[6].
		TrackNum = (TrackNum + 1) % NumOfTracks;
		Camera.main.GetComponent<AudioSource>().clip = Camera.main.GetComponent<Sounds>().sounds[TrackOffset + TrackNum];
	}

	internal static void Play()
	{
		Camera.main.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Pauses the music if it is playing and resumes it otherwise.
	/// </summary>
	internal static void ToggleMusic()
	{
		if (Camera.main.GetComponent<AudioSource>().isPlaying)
		{
			Camera.main.GetComponent<AudioSource>().Pause();
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().Play();
		}
	}
}
