// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and messages.
// Unity can't be had here and is not rebuilt: this is a plain, non-rendering replacement with only
// the members that the game's scripts and the example call, keeping Unity's behaviour where the
// scripts rely on it. What would be on screen is object state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Alive { get { return !destroyed; } }

		// A destroyed or missing object is false, as in Unity.
		public static implicit operator bool(Object o) { return o is not null && o.Alive; }

		/// <summary>
		/// Only a GameObject can be cloned here: passing a component throws InvalidCastException,
		/// whereas Unity clones the component's object and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)Host.Clone((GameObject)(Object)original);
		}

		// Destroy acts at the end of the frame.
		public static void Destroy(Object obj) { Host.destroyQueue.Add((GameObject)obj); }
		/// <summary>
		/// Like Destroy, this takes only a GameObject; Unity can also destroy a single component.
		/// </summary>
		public static void DestroyObject(Object obj) { Destroy(obj); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = new Transform { gameObject = this };
			if (inScene) { Host.objects.Add(this); }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable message is sent, as Unity would send.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects) {
				if (go.name == name && go.activeInHierarchy) { return go; }
			}
			return null;
		}

		/// <summary>
		/// Unlike Unity, Awake and OnEnable are not called when the component is added.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			if (c is MonoBehaviour) { Host.SetEmptyCollections(c); }
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T t) { return t; }
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T t) { list.Add(t); }
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) { return; }
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) { Collect(child.gameObject, list); }
		}

		/// <summary>
		/// A missing receiver is silently ignored, while Unity's default logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) { Host.Call(c, methodName, value); }
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Alive { get { return gameObject.Alive; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		// Runs to the first yield at once, then resumes each frame while the object lives.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine, frame = Host.frameCount };
			if (Host.Step(co)) { Host.coroutines.Add(co); }
			return co;
		}
	}

	public class Transform : Component
	{
		Vector3 local;
		Vector3 scale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		// Rotation is kept as state; it is not applied to positions or bounds.
		public Vector3 eulerAngles { get; set; }
		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
			set { local = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPos = position;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null) { parentTransform.children.Remove(this); }
			parentTransform = parent;
			if (parent != null) { parent.children.Add(this); }
			if (worldPositionStays) {
				position = worldPos;
				scale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}
	}
}
