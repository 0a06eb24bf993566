/*
 * Holds the AudioClip list that G reads its sound effects and music tracks from by index.
 */
using System.Collections.Generic;

using UnityEngine;

public class Sounds : MonoBehaviour
{
	public List<AudioClip> sounds;
}
