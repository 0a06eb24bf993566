/*
 * Holds a single public static boolean flag that starts as true.
 */
using System.Numerics;

using UnityEngine;

namespace Assets.Dravobex
{
	static class Tester
	{
		public static bool test = true;
	}
}
