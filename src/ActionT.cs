/*
 * Declares the two action kinds, Push and Activate.
 */
using UnityEngine;

public enum ActionT
{
	Push, Activate
}
