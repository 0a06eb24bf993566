/*
 * Marks a tile as a conveyor belt with a direction, an Active flag and a tube flag, and converts
 * the direction into a unit vector.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
	[SerializeField]
	public Direction dir;

	[SerializeField]
	public bool Active;

	[SerializeField]
	public bool IsTube;

	/// <summary>
	/// Any enum value not listed falls back to left.
	/// </summary>
	public Vector2 GetDir()
	{
		switch (dir)
		{
			case Direction.LEFT:
				return Vector2.left;
			case Direction.RIGHT:
				return Vector2.right;
			case Direction.UP:
				return Vector2.up;
			case Direction.DOWN:
				return Vector2.down;
			default:
				return Vector2.left;
		}
	}

	public enum Direction
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}
}
