// Stand-in for the engine's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement) and
// for DOTween's tweens (DG.Tweening), as far as the game scripts call them.
using System;

using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Color color = Color.white;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>
		/// The load takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(string name) => Engine.Pending = name;

		public static Scene GetActiveScene() => new Scene { name = Engine.Scene };
	}
}

namespace DG.Tweening
{
	/// <summary>
	/// Goes linearly from the value at its start to its target, then calls its callback.
	/// </summary>
	public class Tween
	{
		readonly float duration;
		readonly Action<float> apply;
		float elapsed;
		Action complete;

		internal Tween(float duration, Action<float> apply)
		{
			this.duration = duration;
			this.apply = apply;
			Engine.Tweens.Add(this);
		}

		public Tween OnComplete(Action action)
		{
			complete = action;
			return this;
		}

		internal void Advance(float seconds)
		{
			elapsed += seconds;
			float k = elapsed >= duration ? 1 : elapsed / duration;
			apply(k);

			if (k == 1)
			{
				Engine.Tweens.Remove(this);
				Engine.Run(() =>
				{
					complete?.Invoke();
					return true;
				});
			}
		}

		internal static float Lerp(float from, float to, float k) => from + (to - from) * k;

		internal static Vector3 Lerp(Vector3 from, Vector3 to, float k)
		{
			return new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k));
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform transform, Vector3 to, float duration)
		{
			Vector3 from = transform.position;
			return new Tween(duration, k => transform.position = Tween.Lerp(from, to, k));
		}

		public static Tween DORotate(this Transform transform, Vector3 to, float duration)
		{
			Vector3 from = transform.eulerAngles;
			return new Tween(duration, k => transform.eulerAngles = Tween.Lerp(from, to, k));
		}

		public static Tween DOColor(this Image image, Color to, float duration)
		{
			Color from = image.color;
			return new Tween(duration, k => image.color = new Color(Tween.Lerp(from.r, to.r, k), Tween.Lerp(from.g, to.g, k),
				Tween.Lerp(from.b, to.b, k), Tween.Lerp(from.a, to.a, k)));
		}
	}
}
