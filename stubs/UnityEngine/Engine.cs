// Stand-in for the Unity player loop: scenes, prefabs, Instantiate/Destroy, messages, coroutines, 2D physics and the
// host's side (register scenes and prefabs, set folders, load a scene, give the next frame's input, run a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, int> sceneNames = new Dictionary<string, int>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
		static int? nextLevel;
		static bool building;
		static double fixedTime;
		internal static int frameCount;

		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static TextWriter Output = Console.Out;
		public static string DataPath = ".", ResourcesFolder = "Resources";
		public static string PrefsFolder { set { PlayerPrefs.Open(value); } }

		public static void Scene(int index, string name, Action build) { scenes[index] = build; sceneNames[name] = index; }
		internal static int SceneIndex(string name) { return sceneNames[name]; }

		public static void Prefab(string path, Func<GameObject> build)
		{
			building = true;
			GameObject go = build();
			building = false;
			foreach (GameObject g in Tree(go)) { g.prefab = true; objects.Remove(g); }
			prefabs[path] = go;
		}

		public static void Load(int index) { LoadNow(index, false); }

		// Tests: drops every object (those kept across scenes too), coroutine, pending destroy and level load, and the logs.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) Kill(g);
			coroutines.Clear();
			doomed.Clear();
			nextLevel = null;
			fixedTime = 0;
			Input.nextPressed = Input.pressed = false;
			Input.nextOver = null;
			Exceptions.Clear();
			Log.Clear();
			OpenedURLs.Clear();
		}

		static void LoadNow(int index, bool message)
		{
			foreach (GameObject g in objects.ToList()) if (!Root(g).persistent) Kill(g);
			Application.loadedLevel = index;
			int first = objects.Count;
			building = true;
			scenes[index]();
			building = false;
			foreach (GameObject g in objects.Skip(first).ToList()) Awake(g);
			if (message) foreach (GameObject g in Live().ToList()) Send(g, "OnLevelWasLoaded", index, false);
		}

		internal static void LoadLevel(int index) { nextLevel = index; }

		public static void Mouse(Vector3 position, bool pressed, GameObject over) { Input.next = position; Input.nextPressed = pressed; Input.nextOver = over; }
		public static void Key(KeyCode key) { Input.nextKeys.Add(key); }

		static GameObject Root(GameObject g) { while (g.transform.parent != null) g = g.transform.parent.gameObject; return g; }
		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}
		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }
		public static IEnumerable<GameObject> Objects(string name) { return Live().Where(g => g.name == name); }

		internal static void Awake(GameObject go)
		{
			if (building || go.prefab) return;
			foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToList())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
					if (!m.awoken && !m.destroyed) { m.awoken = true; Call(m, "Awake", null); }
		}

		// Instantiate: a copy with its children and components; references into its own tree point at the copy.
		internal static Object Instantiate(Object original, Vector3 position)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localEulerAngles = Vector3.zero;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Awake(copy);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			if (!source.activeSelf) copy.SetActive(false);
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children.Where(t => !t.destroyed)) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A script's private fields are skipped, even one marked SerializeField, which
					// Unity copies to the clone.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(engine || f.IsPublic) && t != typeof(Behaviour)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in (IList)value) l.Add(Remap(e, map));
				return l;
			}
			// Any other object, such as a plain class instance, is shared with the original, where
			// Unity gives the clone its own copy of a serializable class.
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void Kill(Object obj)
		{
			Component c = obj as Component;
			if (c != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) return;
			foreach (GameObject g in Tree(go).ToList())
			{
				g.destroyed = true;
				foreach (Component k in g.components) k.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Messages, found by reflection at any visibility; an exception is logged and the frame goes on.
		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		static bool Call(MonoBehaviour c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			try
			{
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, pt);
					args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				object r = m.Invoke(c, args);
				if (r is IEnumerator) StartCoroutine(c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.Write(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		static void Send(GameObject go, string name, object value, bool enabledOnly)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				if (!m.destroyed && (m.enabled || !enabledOnly)) Call(m, name, value);
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) if (!m.destroyed && Call(m, name, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Coroutines: WaitForSeconds waits scaled time, anything else (null, a WWW, loaded at once) a frame.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try { c.done = !c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); c.done = true; }
			if (c.done) return;
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.frame = frameCount + 1;
			c.until = w != null ? Time.now + w.seconds - 1e-6 : 0;
		}

		// One frame of 1/60 s: Start, FixedUpdate steps with physics and triggers, mouse messages, Update, coroutines,
		// then the end of the frame (destroys due, a level load).
		public static void Frame()
		{
			frameCount++;
			Time.Advance(1f / 60);
			Input.Advance();
			foreach (MonoBehaviour m in Running().Where(m => !m.startCalled).ToList())
				if (Runs(m) && !m.startCalled) { m.startCalled = true; Call(m, "Start", null); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour m in Running().ToList()) if (Runs(m)) Call(m, "FixedUpdate", null);
				Physics();
			}
			MouseMessages();
			foreach (MonoBehaviour m in Running().ToList()) if (Runs(m) && m.startCalled) Call(m, "Update", null);
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed) c.done = true;
				else if (frameCount >= c.frame && Time.now >= c.until) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, double> d in doomed.ToList())
				if (d.Value <= Time.now + 1e-6) { doomed.Remove(d); Kill(d.Key); }
			if (nextLevel.HasValue)
			{
				int level = nextLevel.Value;
				nextLevel = null;
				LoadNow(level, true);
			}
		}

		static IEnumerable<MonoBehaviour> Running() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()); }
		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		// As in Unity, only an object active in the hierarchy, with an enabled collider (here not scaled to nothing), gets
		// mouse messages.
		public static bool Clickable(GameObject go)
		{
			return go != null && go.activeInHierarchy && go.GetComponents().Any(c => (c is BoxCollider || c is BoxCollider2D) && ((Behaviour)c).enabled)
				&& go.transform.lossyScale.x != 0 && go.transform.lossyScale.y != 0;
		}

		static GameObject hover, pressed;
		/// <summary>
		/// Only OnMouseEnter, OnMouseExit, OnMouseDown and OnMouseUp are sent; Unity also sends
		/// OnMouseOver, OnMouseDrag and OnMouseUpAsButton.
		/// </summary>
		static void MouseMessages()
		{
			GameObject over = Clickable(Input.nextOver) ? Input.nextOver : null;
			if (hover != over)
			{
				if (hover != null) Send(hover, "OnMouseExit", null, true);
				hover = over;
				if (hover != null) Send(hover, "OnMouseEnter", null, true);
			}
			if (Input.GetMouseButtonDown(0) && hover != null) { pressed = hover; Send(hover, "OnMouseDown", null, true); }
			if (Input.GetMouseButtonUp(0) && pressed != null) { Send(pressed, "OnMouseUp", null, true); pressed = null; }
		}

		static IEnumerable<Component> GetComponents(this GameObject go) { return go.components.Where(c => !c.destroyed); }

		// Plain 2D physics: gravity and forces move the bodies that are not kinematic (a kinematic one stands still), and
		// trigger boxes.
		static void Physics()
		{
			float dt = Time.fixedDeltaTime;
			List<Rigidbody2D> bodies = Live().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
			foreach (Rigidbody2D b in bodies)
			{
				if (!b.isKinematic)
				{
					b.velocity = b.velocity + (b.force / b.mass + Physics2D.gravity * b.gravityScale) * dt;
					b.transform.position = b.transform.position + (Vector3)(b.velocity * dt);
				}
				else b.velocity = Vector2.zero;
				b.force = Vector2.zero;
			}
			List<BoxCollider2D> boxes = Live().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			foreach (Rigidbody2D b in bodies)
				foreach (BoxCollider2D body in b.gameObject.components.OfType<BoxCollider2D>().Where(c => c.enabled))
					foreach (BoxCollider2D trigger in boxes)
						if (trigger.isTrigger && trigger.gameObject != body.gameObject && Overlap(body, trigger))
						{
							KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(body, trigger);
							now.Add(pair);
							// A pair still touching is skipped, and a pair that parts gets no
							// message: OnTriggerStay2D and OnTriggerExit2D are never sent, where
							// Unity sends both.
							if (touching.Contains(pair)) continue;
							Send(trigger.gameObject, "OnTriggerEnter2D", body, false);
							if (!body.destroyed) Send(body.gameObject, "OnTriggerEnter2D", trigger, false);
						}
			touching = now;
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 ca = a.transform.TransformPoint(a.center), cb = b.transform.TransformPoint(b.center);
			Vector3 ea = a.transform.Extents(a.size), eb = b.transform.Extents(b.size);
			// Boxes are compared as upright rectangles on world x and y, so rotation never turns
			// them as it turns a Unity BoxCollider2D.
			return Math.Abs(ca.x - cb.x) <= ea.x + eb.x && Math.Abs(ca.y - cb.y) <= ea.y + eb.y;
		}
	}
}
