/*
 * Stores a tile's type for the board, swaps its sprite when the type changes and can tint it for a
 * short time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileController : MonoBehaviour
{
	[SerializeField]
	private TileT type;

	[SerializeField]
	private Sprite newSprite;

	public TileT Get()
	{
		return type;
	}

	public void Set(TileT type)
	{
		this.type = type;
	}

	/// <summary>
	/// Swaps the current sprite with the stored newSprite, so two changes in a row bring back the
	/// first sprite; if the type is unchanged, nothing happens.
	/// </summary>
	public void Change(TileT type)
	{
		if (type != this.type)
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			Sprite tmp = sr.sprite;
			sr.sprite = newSprite;
			newSprite = tmp;
			Set(type);
		}
	}

	/// <summary>
	/// Each call starts its own timer, so with overlapping calls the earliest timer to expire turns
	/// the tile white again.
	/// </summary>
	public void ChangeColorFor(Color c, float t = 0.1875f)
	{
		GetComponent<SpriteRenderer>().color = c;
		StartCoroutine(ReturnAfterT());

		IEnumerator ReturnAfterT()
		{
			yield return new WaitForSeconds(t);
			GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
}
