// A stand-in for the Unity engine: the scene's objects and the components that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public static void Destroy(Object o) => Engine.destroys.Add(o);
		/// <summary>
		/// Only the name is returned here; Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GameObject gameObject => this;
		public void SetActive(bool value) => active = value;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// A name containing '/' is matched whole here, while Unity reads it as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public Renderer renderer => GetComponent<Renderer>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public GUITexture guiTexture => gameObject.guiTexture;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		// itself and its active descendants
		public T[] GetComponentsInChildren<T>() where T : Component =>
			Tree(transform).Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		static IEnumerable<Transform> Tree(Transform t) => t.children.SelectMany(Tree).Prepend(t);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public static void print(object message) => Debug.Log(message);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		public void StartCoroutine(string methodName)
		{
			var c = new Engine.Coroutine { owner = this, name = methodName, body = (IEnumerator)Call(methodName) };
			Engine.coroutines.Add(c);
			c.Step();
		}

		public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		// the engine's messages (Awake, Start, Update, OnGUI) and Invoke find the method by name, private or not
		internal object Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
	}

	public class ScriptableObject : Object { }

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// as Unity's: the world position and rotation stay when the parent changes
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				// localScale is left as it was, while Unity also changes it to keep the world
				// scale.
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// The parents' scale is not applied, unlike Unity's world position, so a scaled parent
			// gives the same child position as an unscaled one.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void Translate(Vector3 v) => position = position + rotation * v;
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Renderer : Component
	{
		Material shared;
		public Material material => shared ??= new Material();
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Vector2 mainTextureOffset;
		public void SetFloat(string name, float value) => properties[name] = value;
		public float GetFloat(string name) => properties.TryGetValue(name, out var v) ? (float)v : 0;
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public Texture GetTexture(string name) => properties.TryGetValue(name, out var v) ? (Texture)v : null;
	}

	public class Texture : Object { }

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
		public int vertexCount => points.Length;
		public Bounds bounds;
	}

	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public enum LightType { Spot, Directional, Point }

	public class Light : Component
	{
		public LightType type = LightType.Point;
		public float range = 10;
		public Texture cookie;
	}

	public class Projector : Component
	{
		public Material material;
		public float nearClipPlane = 0.1f, farClipPlane = 100;
	}

	public class Camera : Component
	{
	}

	public class GUITexture : Component
	{
		public Texture texture;
		public Rect pixelInset;
		public Rect GetScreenRect() => new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
	}

	public class GUIText : Component
	{
		public string text;
		public int fontSize;
	}

	public class GUIStyle { }
	public class Rigidbody : Component { public bool freezeRotation; }

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menu) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
