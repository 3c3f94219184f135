// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform) in 2D, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>
		/// The rotation argument is ignored in this stub, whereas Unity applies it to the new
		/// object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position); }
		public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent, prefab;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Awake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Awake(this);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Engine.Tree(this).Where(g => g.activeInHierarchy || g == this).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value); }

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public AudioSource audio { get { return owner.audio; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Camera camera { get { return owner.camera; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, startCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		Vector3 local, angles, scale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local; } set { local = value; } }
		/// <summary>
		/// Only z is wrapped into the range 0 to 360 here; x and y come back exactly as set,
		/// whereas Unity derives all three from a rotation quaternion.
		/// </summary>
		public Vector3 localEulerAngles { get { return new Vector3(angles.x, angles.y, Wrap(angles.z)); } set { angles = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }
		/// <summary>
		/// Only the z angle builds world rotation in this stub, so x and y angles never affect
		/// position or up, unlike Unity's full 3D rotation.
		/// </summary>
		float angle { get { return (parentTransform != null ? parentTransform.angle : 0) + angles.z; } }
		public Vector3 lossyScale { get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, scale) : scale; } }

		static Vector3 Rotate(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + Rotate(Vector3.Scale(lossyScale, p), angle); }
		internal Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 d = Rotate(w - position, -angle), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}
		internal Vector3 Extents(Vector2 size)
		{
			Vector3 s = lossyScale;
			double r = angle * Math.PI / 180, c = Math.Abs(Math.Cos(r)), n = Math.Abs(Math.Sin(r));
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			return new Vector3((float)(c * hx + n * hy), (float)(n * hx + c * hy), 0);
		}

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.TransformPoint(local) : local; }
			set { local = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}
		public Vector3 eulerAngles
		{
			// Here x and y are the local values, not combined with the parents' rotation as in
			// Unity.
			get { return new Vector3(angles.x, angles.y, Wrap(angle)); }
			set { angles = new Vector3(value.x, value.y, value.z - (parentTransform != null ? parentTransform.angle : 0)); }
		}
		public Vector3 up
		{
			get { double r = angle * Math.PI / 180; return new Vector3((float)-Math.Sin(r), (float)Math.Cos(r), 0); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position, lossy = lossyScale;
				float worldAngle = angle;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				angles.z = worldAngle - (value != null ? value.angle : 0);
				Vector3 p = value != null ? value.lossyScale : Vector3.one;
				scale = new Vector3(p.x == 0 ? scale.x : lossy.x / p.x, p.y == 0 ? scale.y : lossy.y / p.y, p.z == 0 ? scale.z : lossy.z / p.z);
			}
		}

		internal void Attach(Transform p) { parentTransform = p; if (p != null) p.children.Add(this); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
