/*
 * Switches a tile between wall and empty by setting its TileController type and showing or hiding
 * its sprite; it starts off unless the serialized on flag is set.
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
	TileController tc;
	SpriteRenderer sprite;

	[SerializeField]
	bool on;

    void Start()
    {
		tc = GetComponent<TileController>();
		sprite = GetComponent<SpriteRenderer>();
		if (!on)
		{
			TurnOff();
		}
    }

	public void TurnOff()
	{
		tc.Set(TileT.Empty);
		sprite.enabled = false;
	}

	public void TurnOn()
	{
		tc.Set(TileT.Wall);
		sprite.enabled = true;
	}
}
