// Stand-in for Unity's devices and assets: input (set by the host for the next frame), screen,
// application, PlayerPrefs, audio, rendering and Resources. Nothing is drawn or heard: sounds and
// opened addresses are printed, and assets are blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	/// <summary>The host sets the public fields for the next frame; they are cleared after it.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButtonDown, mouseButtonHeld, mouseButtonUp, escapeUp;
		public static Touch[] touches = new Touch[0];

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
		public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && escapeUp;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		internal static void Clear()
		{
			mouseButtonDown = mouseButtonHeld = mouseButtonUp = escapeUp = false;
			touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		public static string version => "1.0";
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);

		public static void Quit()
		{
			Console.WriteLine("quit");
			StandIn.quitCalled = true;
		}
	}

	/// <summary>Kept in memory, and written through to the file that the host names.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		private static string file;

		/// <summary>Stand-in-only: clears the prefs in memory, then loads them from this file (none: null).</summary>
		public static void UseFile(string path)
		{
			prefs.Clear();
			file = path;
			if(file == null || !File.Exists(file)) return;
			foreach(string[] line in File.ReadAllLines(file).Select(l => l.Split('\t')))
			{
				prefs[line[0]] = line[1] == "i" ? int.Parse(line[2]) : line[1] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
			}
		}

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		static void Set(string key, object value)
		{
			prefs[key] = value;
			Save();
		}

		static void Save()
		{
			if(file == null) return;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Resources
	{
		/// <summary>A blank placeholder named after the path's last part.</summary>
		public static T Load<T>(string path) where T : Object, new() => new T { name = path.Split('/').Last() };
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public static class RenderSettings
	{
		public static Color ambientEquatorColor;
		public static Color ambientGroundColor;
	}

	public class Camera : Behaviour
	{
		public Matrix4x4 projectionMatrix;
	}

	/// <summary>Prints "sound: NAME" for each sound; Play names its object, a one-shot its clip and ends at once.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + name);
		}

		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
	}
}
