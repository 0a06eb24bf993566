/*
 * Holds a pair of 2D vectors, F and T, set together by the constructor.
 */
using UnityEngine;

// move info structure
public class MoveInfo
{
    public Vector2 F;
    public Vector2 T;
    public MoveInfo(Vector2 f, Vector2 t)
    {
        F = f;
        T = t;
    }
}
