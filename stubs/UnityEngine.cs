// Stand-in for the engine's UnityEngine types that the game scripts, the example host and the
// tests use: scene objects and components, maths, sprites, camera, audio, animation, input and
// time. The art and sound are missing, so sprites and clips are blank and carry only a name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public enum KeyCode
	{
		W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, R, Escape, Return
	}

	public class GameObject
	{
		public string name;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only the flag changes here, whereas Unity would also call OnEnable or OnDisable on
			// the object's scripts.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unlike Unity, adding a component calls no Awake or OnEnable here; the behaviour's
			// Start comes from the next Engine.Frame.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		public bool TryGetComponent<T>(out T component) where T : Component
		{
			component = GetComponent<T>();
			return component != null;
		}

		/// <summary>
		/// The first active object of the loaded scene with that name.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Looks in this object first, then in its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			return Engine.ActiveObjects(gameObject).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return new Coroutine(routine);
		}
	}

	/// <summary>
	/// Positions are world positions; a parent only groups its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent { get; private set; }

		public void SetParent(Transform parent)
		{
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 down => new Vector2(0, -1);
		public static Vector2 left => new Vector2(-1, 0);
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 positiveInfinity => new Vector2(float.PositiveInfinity, float.PositiveInfinity);

		public float sqrMagnitude => x * x + y * y;

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		/// <summary>
		/// Equality here is exact, whereas Unity's == on Vector2 also counts nearly equal vectors
		/// as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) => a.Equals(b);
		public static bool operator !=(Vector2 a, Vector2 b) => !a.Equals(b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public bool Equals(Vector2 other) => x == other.x && y == other.y;
		public override bool Equals(object other) => other is Vector2 v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(x, y);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f);
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1);
		public static Color cyan => new Color(0, 1, 1);
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	/// <summary>
	/// A blank sprite of a given size; its name tells what it would show.
	/// </summary>
	public class Sprite
	{
		public readonly string name;
		public readonly Bounds bounds;

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds.size = new Vector3(width, height);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The loaded scene's first active camera.
		/// </summary>
		public static Camera main => Engine.ActiveObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen here is a fixed 1920 by 1080, whereas Unity reports the real window size.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public class Canvas : Component
	{
	}

	public class AudioClip
	{
		public readonly string name;

		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Plays nothing: keeps the clips played and whether the music plays.
	/// </summary>
	public class AudioSource : Component
	{
		public readonly List<AudioClip> Played = new List<AudioClip>();
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void PlayOneShot(AudioClip clip) => Played.Add(clip);
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	/// <summary>
	/// Animates nothing: keeps each state played and each bool set, in order.
	/// </summary>
	public class Animator : Component
	{
		public readonly List<string> Log = new List<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void Play(string state) => Log.Add(state);

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			Log.Add($"{name} = {value}");
		}

		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.Down.Contains(key);
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public static class Application
	{
		public static bool QuitCalled;

		/// <summary>
		/// Only sets the flag that the example host checks, whereas Unity closes the player.
		/// </summary>
		public static void Quit() => QuitCalled = true;
	}
}
