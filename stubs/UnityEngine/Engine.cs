// A stand-in for the Unity engine: the host's part, the one thing here that is not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static string[] levels = new string[0];
		public static Action<string> sceneLoaded;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int frame;

		internal class Coroutine
		{
			internal MonoBehaviour owner;
			internal string name;
			internal IEnumerator body;
			float wake;
			int stepped;
			internal bool Due => owner && frame > stepped && Time.time >= wake;

			// runs to the next yield: null waits a frame, WaitForSeconds that long
			internal void Step()
			{
				stepped = frame;
				if (!body.MoveNext())
					coroutines.Remove(this);
				else
					wake = Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0);
			}
		}

		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var live = Behaviours();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in live)
				b.Call("Update");
			foreach (var i in invokes.ToArray())
				if (i.due <= Time.time && invokes.Remove(i) && i.owner)
					i.owner.Call(i.method);
			foreach (var c in coroutines.ToArray())
				if (c.Due)
					c.Step();
			// OnGUI is sent once per frame here, while Unity sends it several times a frame, once
			// for each GUI event such as layout and repaint.
			foreach (var b in Behaviours())
				b.Call("OnGUI");
			foreach (var o in destroys)
				if (o is GameObject g)
					Remove(g);
				else if (o is Component c && c.gameObject.components.Remove(c))
					c.destroyed = true;
			destroys.Clear();
			if (Application.pending is string level)
			{
				Application.pending = null;
				foreach (var g in scene.ToArray())
					Remove(g);
				invokes.Clear();
				coroutines.Clear();
				Application.loadedLevelName = level;
				sceneLoaded?.Invoke(level);
			}
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
		}

		static List<MonoBehaviour> Behaviours() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// Objects are only marked and dropped here, with no OnDisable or OnDestroy message; Unity
		/// sends those to a script whose object is destroyed.
		/// </summary>
		static void Remove(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
			foreach (var t in g.transform.children.ToArray())
				Remove(t.gameObject);
			g.transform.parent = null;
		}

		public static void Reset()
		{
			scene.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			Time.time = Time.deltaTime = 0;
			Input.mousePosition = Vector3.zero;
			Input.keysHeld.Clear();
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
			Input.axes.Clear();
			Application.loadedLevelName = "";
			Application.pending = null;
			sceneLoaded = null;
			PlayerPrefs.DeleteAll();
		}
	}
}
