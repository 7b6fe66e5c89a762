// A stand-in for the Unity engine: its static services, kept in memory and on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end) => Log("DrawLine " + start + " " + end);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that the host may assign; Unity's Screen.width and height are
		/// read-only and follow the real window.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, B, C, E, I, J, K, L, M, N, Q, V, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow }

	// The host sets the input before a frame; the presses of a frame are cleared after it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> buttonsDown = new HashSet<int>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		internal static string pending;
		/// <summary>
		/// Any name is accepted and loaded as an empty scene; Unity loads only scenes in the build
		/// settings and logs an error for others.
		/// </summary>
		public static void LoadLevel(string name) => pending = name;
		public static void LoadLevel(int index) => pending = Engine.levels[index];
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Physics
	{
		// every active object with a MeshFilter is a box: its position ± localScale / 2
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (var g in Engine.scene)
				if (g.activeInHierarchy && g.GetComponent<MeshFilter>() && Enter(ray, g.transform.position, g.transform.localScale * 0.5f) is float d && d < nearest)
					nearest = d;
			if (nearest > maxDistance)
				return false;
			// Only the distance is filled in; the point, normal and collider of Unity's RaycastHit
			// stay unset.
			hit.distance = nearest;
			return true;
		}

		// slab test: the distance at which the ray enters the box, or null when it misses it or starts inside
		static float? Enter(Ray r, Vector3 centre, Vector3 half)
		{
			float[] o = { r.origin.x - centre.x, r.origin.y - centre.y, r.origin.z - centre.z }, d = { r.direction.x, r.direction.y, r.direction.z }, e = { half.x, half.y, half.z };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (Math.Abs(o[i]) > e[i]) return null;
					continue;
				}
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > 0 && near <= far ? near : null;
		}
	}
}
