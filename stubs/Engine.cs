// Stand-in for the engine's player loop, which the real engine runs and which here the example
// host and the tests drive: the loaded scene, its frames, coroutines, tweens and key presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DG.Tweening;

namespace UnityEngine
{
	/// <summary>
	/// Holds the loaded scene and runs it one frame at a time.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Builds the named scene's objects; called by every load.
		/// </summary>
		public static Action<string> Loader;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Tween> Tweens = new List<Tween>();
		internal static string Scene = "";
		internal static string Pending;
		internal static HashSet<KeyCode> Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/// <summary>
		/// Drops the scene's objects, coroutines and tweens, then builds the named scene.
		/// </summary>
		public static void Load(string name)
		{
			Objects.Clear();
			Coroutines.Clear();
			Tweens.Clear();
			Scene = name;
			Pending = null;
			Loader?.Invoke(name);
		}

		/// <summary>
		/// Input.GetKeyDown(key) is true during the next frame.
		/// </summary>
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		/// <summary>
		/// The scene's active objects, parents before their children.
		/// </summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			return Objects.Where(g => g.transform.parent == null).ToList().SelectMany(ActiveObjects);
		}

		internal static IEnumerable<GameObject> ActiveObjects(GameObject g)
		{
			return g.activeSelf
				? g.transform.Cast<Transform>().SelectMany(t => ActiveObjects(t.gameObject)).Prepend(g)
				: Enumerable.Empty<GameObject>();
		}

		/// <summary>
		/// Starts and updates the active behaviours, then moves the coroutines' waits and the tweens
		/// on by the frame's length times Time.timeScale, then applies a scene load.
		/// </summary>
		public static void Frame(float seconds)
		{
			(Down, pressed) = (pressed, Down);
			pressed.Clear();
			List<MonoBehaviour> behaviours = ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}

			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
			{
				Call(b, "Update");
			}

			float scaled = seconds * Time.timeScale;

			foreach (Coroutine co in Coroutines.ToList())
			{
				co.Wait -= scaled;

				if (co.Wait <= 1e-4f)
				{
					co.Step();
				}
			}

			foreach (Tween tween in Tweens.ToList())
			{
				tween.Advance(scaled);
			}

			Down.Clear();

			if (Pending != null)
			{
				Load(Pending);
			}
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			if (method != null)
			{
				Run(() =>
				{
					method.Invoke(b, null);
					return true;
				});
			}
		}

		/// <summary>
		/// Runs a script's code; an exception is printed and the frame goes on, as in the engine.
		/// </summary>
		internal static bool Run(Func<bool> code)
		{
			try
			{
				return code();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
				return false;
			}
		}
	}

	/// <summary>
	/// A routine that StartCoroutine runs up to each yield; WaitForSeconds holds it that long.
	/// </summary>
	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		internal float Wait;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
			Engine.Coroutines.Add(this);
			Step();
		}

		/// <summary>
		/// Runs to the next yield; time that the last wait ran over counts toward the next one.
		/// </summary>
		internal void Step()
		{
			if (Engine.Run(routine.MoveNext))
			{
				Wait = routine.Current is WaitForSeconds w ? Wait + w.Seconds : 0;
			}
			else
			{
				Engine.Coroutines.Remove(this);
			}
		}
	}
}
