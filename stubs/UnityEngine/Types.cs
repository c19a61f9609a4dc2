// Stand-in for the Unity engine (UnityEngine): value types, assets and the engine's static services
// (time, input, random, preferences, application, console). Plain replacements, not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + F(x) + ", " + F(y) + ")"; }
		internal static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString() { return "(" + Vector2.F(x) + ", " + Vector2.F(y) + ", " + Vector2.F(z) + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		/// <summary>
		/// Unity's Color.ToString gives RGBA(...) text; this stub gives hex digits instead.
		/// </summary>
		public override string ToString()
		{
			return "#" + ((int)Math.Round(r * 255)).ToString("X2") + ((int)Math.Round(g * 255)).ToString("X2")
				+ ((int)Math.Round(b * 255)).ToString("X2") + ((int)Math.Round(a * 255)).ToString("X2");
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
		public void Encapsulate(Bounds b)
		{
			Vector3 lo = new Vector3(Math.Min(min.x, b.min.x), Math.Min(min.y, b.min.y), Math.Min(min.z, b.min.z));
			Vector3 hi = new Vector3(Math.Max(max.x, b.max.x), Math.Max(max.y, b.max.y), Math.Max(max.z, b.max.z));
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum KeyCode { None, Escape }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		// int: max exclusive, and min when min equals max; float: both ends inclusive.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Input
	{
		internal static bool mouseDown, mouseUp;
		internal static KeyCode keyDown;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only the left button (0) is ever reported here; Unity also reports the other buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Host.pendingScene = name; }
		public static void Quit() { Host.quit = true; }
	}

	// A named placeholder picture: its size in world units and its pivot (0..1 of the size).
	public class Sprite : Object
	{
		public Vector2 size, pivot;
		public Sprite(string name, float width = 1f, float height = 1f, float pivotX = 0.5f, float pivotY = 0.5f)
		{
			this.name = name;
			size = new Vector2(width, height);
			pivot = new Vector2(pivotX, pivotY);
		}
	}

	// A named placeholder sound of some length in seconds.
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public struct CharacterInfo
	{
		public int advance;
	}

	// A placeholder font: each character advances by its width (em fraction, 0.5 unless set) times the size.
	public class Font : Object
	{
		public Dictionary<char, float> widths = new Dictionary<char, float>();
		public Font(string name) { this.name = name; }
		/// <summary>
		/// Every character is reported as available, while Unity returns false for characters not
		/// yet in the font texture.
		/// </summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			float w = widths.TryGetValue(ch, out float f) ? f : 0.5f;
			info = new CharacterInfo { advance = (int)Math.Round(w * size) };
			return true;
		}
	}
}
