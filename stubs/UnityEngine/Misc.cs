// Stand-in for the Unity engine (UnityEngine): renderers, assets, animation, audio, Time, Input, Screen, Debug, GUI, PlayerPrefs, Resources, Application.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
		/// <summary>
		/// Here this is the same object as material. In Unity, reading material gives the renderer
		/// its own copy of the shared material.
		/// </summary>
		public Material sharedMaterial { get => material; set => material = value; }
		public bool enabled { get; set; } = true;
		/// <summary>
		/// This is always false here. Unity reports true while any camera renders the object.
		/// </summary>
		public bool isVisible => false;
	}
	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
	public class TextAsset : Object
	{
		public string text { get; set; } = "";
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	public class Animation : Component
	{
		public string playingClip;
		public bool isPlaying => playingClip != null;
		public bool IsPlaying(string name) => playingClip == name;
		public void Play() => playingClip ??= "";
		public void Play(string name) => playingClip = name;
		/// <summary>
		/// The clip switches at once with no blending, unlike Unity's timed crossfade.
		/// </summary>
		public void CrossFade(string name) => playingClip = name;
		public void Stop() => playingClip = null;
	}

	public class AudioSource : Component
	{
		public bool loop { get; set; }
		/// <summary>
		/// This stays true until Stop is called, even with no clip. In Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Time
	{
		internal static bool inFixed;
		static float dt;
		public static float time { get; internal set; }
		public static float deltaTime { get => inFixed ? fixedDeltaTime : dt; internal set => dt = value; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
		public static Vector3 acceleration { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		internal static int DefaultMemory => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static int systemMemorySize { get; set; } = DefaultMemory;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		/// <summary>
		/// Nothing is drawn, while Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public static class GUIUtility
	{
		/// <summary>
		/// GUI.matrix is left unchanged, whereas Unity rotates it around the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int def = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : def;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static float GetFloat(string key, float def = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : def;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static string GetString(string key, string def = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : def;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) => prefs.Remove(key);
		public static void DeleteAll() => prefs.Clear();
		public static void Save() { }
	}

	public static class Resources
	{
		// A host-registered asset, else a text file under the output folder Resources/ as a TextAsset.
		public static Object Load(string path)
		{
			if (Host.resources.TryGetValue(path, out var o)) return o;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
			return null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => false;
		public static bool CanStreamedLevelBeLoaded(string name) => Host.HasLevel(name);
		public static void LoadLevel(string name) => Host.loads.Add((name, false));
		public static void LoadLevelAdditive(string name) => Host.loads.Add((name, true));
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}
}
