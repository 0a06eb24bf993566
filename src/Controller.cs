/*
 * Drives one puzzle level. On start it begins the music, builds a Board from the children of
 * "TileParent", types out the title and fades the overlay image in. Each frame it calls
 * board.UpdateStatic and, until the level ends, turns a key press into one board step, animates
 * the resulting moves and saves a board snapshot in History. Movement keys wait while Active is
 * true; MoveObjects sets it, and a tile's finished tweens clear it. Once the board reports Over,
 * End runs a single time, fading to black and loading the serialized next scene.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
	private Board board;
	/// <summary>
	/// True while move tweens run; MoveObjects sets it and the completion callback of a tile's
	/// second tween clears it.
	/// </summary>
	public bool Active = false;

	[SerializeField]
	private string scene;

	private string title;

	private Text text;
	private Image im;
	/// <summary>
	/// Latches when the board reports Over, so End runs only once and no later input is read.
	/// </summary>
	private bool levelOver;

	/// <summary>
	/// Board snapshots, starting with the initial state and gaining one after each directional key
	/// press.
	/// </summary>
	private List<Board> History;

	private void Start()
	{
		levelOver = false;
		G.NextTrack();
		G.Play();
		G.StartS();
		board = new Board();
		board.SetObjects(GameObject.Find("TileParent").transform);
		// An empty move list still shows every tile, gives it the sprite for its type and tweens
		// it onto its grid cell.
		board.MoveObjects(this, new List<MoveInfo>());
		text = GetComponentInChildren<Canvas>().GetComponentInChildren<Text>();
		im = GetComponentInChildren<Canvas>().GetComponentInChildren<Image>();
		StartCoroutine(DoText());
		im.DOColor(new Color(0, 0, 0, 0), 1);
		History = new List<Board>();
		History.Add(board.Clone());
	}

	/// <summary>
	/// Types the label's existing text back out one character every 0.1 s, so a 10-character title
	/// takes about 1 s.
	/// </summary>
	IEnumerator DoText()
	{
		title = text.text;
		text.text = "";

		for (int i = 0; i < title.Length; i++)
		{
			text.text += title[i];
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void Update()
	{
		board.UpdateStatic();

		if (!levelOver)
		{
			GetInput();
		}
	}

	void GetInput()
	{
		// R is checked before the Active test, so a reset can start even while a move is
		// animating.
		if (Input.GetKeyDown(KeyCode.R))
		{
			G.Reset(board, this);
		}

		bool addToHistory = false;

        // Only the first matching key, checked in W, A, S, D order, is handled in a frame.
        if (!Active)
        {
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                addToHistory = true;

                List <MoveInfo> m = board.Update(Vector2.up);

                board.MoveObjects(this, m);
            }
            else
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                addToHistory = true;

                List<MoveInfo> m = board.Update(Vector2.left);

                board.MoveObjects(this, m);
            }
            else
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                addToHistory = true;

                List<MoveInfo> m = board.Update(Vector2.down);

                board.MoveObjects(this, m);
            }
            else
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                addToHistory = true;

                List<MoveInfo> m = board.Update(Vector2.right);

                board.MoveObjects(this, m);
            }
            else
            if (Input.GetKeyDown(KeyCode.R))
            {
                board.Reset(this);
            }
        }

        // The snapshot is taken after the step, so the last entry in History matches the current
        // board.
        if (addToHistory)
        {
            History.Add(board.Clone());
        }

        if (board.Over && !levelOver)
		{
			levelOver = true;
			board.End(this);
		}
	}

	public void ChangeLevel()
	{
		im.DOColor(new Color(0, 0, 0, 1), 1)
			.OnComplete(() => SceneManager.LoadScene(scene));
	}

	internal void ResetLevel()
	{
		StartCoroutine(DoRestart());
	}

	/// <summary>
	/// Waits one second, giving the "dead" animator state set in G.Reset time to play, then reloads
	/// the active scene.
	/// </summary>
	IEnumerator DoRestart()
	{
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
