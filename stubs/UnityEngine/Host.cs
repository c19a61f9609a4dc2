// Stand-in for the Unity engine's player loop: the host part. Scenes are registered by name as code
// that builds them; the host advances frames of virtual time, sets input and reads state. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 1f / 30f;
		public static Action<string> Log = Console.WriteLine;
		public static bool quit;
		public static string CurrentScene;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static int frameCount;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static GameObject pressed;
		static bool pressNext, releaseNext;
		static KeyCode keyNext;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

		public static void Register(string name, Action build) { scenes[name] = build; }

		// Prefabs are objects outside the scene: not found, not updated, only cloned.
		public static GameObject Prefab(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name, false);
			if (parent != null) { go.transform.SetParent(parent.transform, false); }
			return go;
		}

		public static void Load(string name)
		{
			foreach (GameObject go in objects) { go.destroyed = true; }
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			pressed = null;
			pendingScene = null;
			CurrentScene = name;
			scenes[name]();
		}

		public static void Reset()
		{
			PlayerPrefs.DeleteAll();
			Time.time = 0f;
			quit = false;
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
		}

		// Input for the next frame: the pointer in world units, pressed or released, or a key.
		public static void Pointer(Vector3 world, bool press = false, bool release = false)
		{
			Camera cam = Camera.main;
			Input.mousePosition = cam == null ? world : cam.WorldToScreenPoint(world);
			pressNext |= press;
			releaseNext |= release;
		}

		public static void Key(KeyCode key) { keyNext = key; }

		public static void Wait(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f && !quit; t += FrameTime) { Frame(); }
		}

		public static void Frame()
		{
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			frameCount++;
			Input.mouseDown = pressNext;
			Input.mouseUp = releaseNext;
			Input.keyDown = keyNext;
			pressNext = releaseNext = false;
			keyNext = KeyCode.None;

			RunStarts();
			Triggers();
			if (Input.mouseDown) {
				pressed = Pick();
				if (pressed) { pressed.SendMessage("OnMouseDown"); }
			}
			if (Input.mouseUp && pressed) {
				pressed.SendMessage("OnMouseUp");
				pressed = null;
			}
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.started && mb.enabled && go.activeInHierarchy) { Call(mb, "Update", null); }
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.frame == frameCount) { continue; }
				// Coroutines end here only when their owner is destroyed; Unity also stops them
				// when the object is deactivated.
				if (!co.owner || !Step(co)) { coroutines.Remove(co); }
			}
			Animate();
			EndOfFrame();
		}

		static void RunStarts()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (GameObject go in objects.ToArray()) {
					foreach (Component c in go.components.ToArray()) {
						if (c is MonoBehaviour mb && !mb.started && mb.enabled && go.activeInHierarchy) {
							mb.started = any = true;
							Call(mb, "Start", null);
						}
					}
				}
			}
		}

		static void Animate()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToArray()) {
					if (c is Animation a && a.enabled) {
						if (!a.started && a.playAutomatically) { a.Play(); }
						a.started = true;
						a.player.Advance(go, Time.deltaTime);
					} else if (c is Animator an && an.enabled) {
						if (!an.started && an.defaultState != null) { an.Play(an.defaultState); }
						an.started = true;
						an.player.Advance(go, Time.deltaTime * an.speed);
					}
				}
			}
		}

		static void EndOfFrame()
		{
			foreach (GameObject go in destroyQueue.ToArray()) { Remove(go); }
			destroyQueue.Clear();
			if (pendingScene != null) { Load(pendingScene); }
		}

		/// <summary>
		/// Removed scripts get no OnDestroy message, unlike Unity.
		/// </summary>
		static void Remove(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) { Remove(child.gameObject); }
			if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
		}

		static IEnumerable<Collider2D> Colliders()
		{
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Collider2D c in go.GetComponents<Collider2D>()) {
					if (c.enabled) { yield return c; }
				}
			}
		}

		static bool Contains(Bounds b, Vector3 p)
		{
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		// The nearest enabled collider under the pointer (smallest z; the later object on a tie).
		static GameObject Pick()
		{
			Camera cam = Camera.main;
			Vector3 p = cam == null ? Input.mousePosition : cam.ScreenToWorldPoint(Input.mousePosition);
			GameObject best = null;
			foreach (Collider2D c in Colliders()) {
				if (Contains(c.Area(), p) && (best == null || c.transform.position.z <= best.transform.position.z)) { best = c.gameObject; }
			}
			return best;
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
		/// </summary>
		static void Triggers()
		{
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<Collider2D> all = new List<Collider2D>(Colliders());
			foreach (Collider2D a in all) {
				if (a.GetComponent<Rigidbody2D>() == null) { continue; }
				foreach (Collider2D b in all) {
					if (b.gameObject == a.gameObject || !Overlap(a.Area(), b.Area())) { continue; }
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
				}
			}
			touching = now;
		}

		// Message methods are found by name, public or private, on the most derived class first.
		// A script's exception is logged and the frame goes on.
		internal static void Call(Component c, string name, object arg)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
					}
				}
				methods[(type, name)] = m;
			}
			if (m == null) { return; }
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			}
		}

		static void LogException(Exception e)
		{
			Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Resumes a coroutine; a yielded WWW is waited for. False when it has ended.
		internal static bool Step(Coroutine co)
		{
			try {
				// A yielded WWW is waited for synchronously, stalling the whole frame, whereas
				// Unity resumes the coroutine in a later frame once the download is done; any
				// other yielded value only waits one frame.
				if (co.routine.Current is WWW www) { www.Wait(); }
				return co.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				return false;
			}
		}

		// Public List and array fields that the scene leaves unset start empty, as Unity's serializer leaves them.
		internal static void SetEmptyCollections(Component c)
		{
			// Only public fields are filled, and only by AddComponent; Unity's serializer also
			// handles fields marked SerializeField.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null) { continue; }
				if (f.FieldType.IsArray) {
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				} else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		// Instantiate: the object with its children and components, field values copied; references
		// into the copied tree point at the copies.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Object o in map.Values) {
				if (o is Component c && !(c is Transform)) { Remap(c, map); }
			}
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true) { activeSelf = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.SetParent(parent, false); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			foreach (Component c in src.components) {
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) { mb.started = false; }
				if (copy is Animation a) { a.player = new ClipPlayer(); a.started = false; }
				if (copy is Animator an) { an.player = new ClipPlayer(); an.started = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) { CloneTree(child.gameObject, go.transform, map); }
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) {
						f.SetValue(c, mapped);
					} else if (v is Array arr && !(v is string)) {
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++) {
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) { copy.SetValue(me, i); }
						}
						f.SetValue(c, copy);
					} else if (v is IList list && v.GetType().IsGenericType) {
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) { copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e); }
						f.SetValue(c, copy);
					}
				}
			}
		}
	}
}
