// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, MonoBehaviour, Transform, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		[NonSerialized] internal int id = ++count;
		[NonSerialized] internal bool destroyed;
		string m_name = "";
		public virtual string name { get => m_name; set => m_name = value; }

		public static Object Instantiate(Object original) => Host.Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, true, position, rotation);
		public static void Destroy(Object o) { if ((object)o != null) Host.destroys.Add((o, -1)); }
		public static void Destroy(Object o, float t) { if ((object)o != null) Host.destroys.Add((o, Time.time + t)); }
		public static void DestroyImmediate(Object o) => Host.DestroyNow(o);
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			// This marks the root even when called on a child, so the whole hierarchy is kept.
			// Unity acts only on root objects and warns otherwise.
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool asset, keep;
		[NonSerialized] Transform t;
		/// <summary>
		/// Any string is accepted here. Unity throws when a tag is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; private set; } = true;
		public Transform transform => t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			asset = Host.assetMode > 0;
			t = new Transform();
			Attach(t);
			if (!asset) Host.roots.Add(this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && ((object)t.p == null || t.p.gameObject.activeInHierarchy);
		/// <summary>
		/// Turning an object off runs no OnDisable here, and only turning it on reaches Host.Wake.
		/// Unity calls OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) Host.Wake(this);
		}
		internal void SetActiveRaw(bool value) => activeSelf = value;

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			Host.Added(c);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in comps) if (c is T x) l.Add(x);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, l, includeInactive);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> l, bool inactive)
		{
			if (!inactive && !g.activeSelf) return;
			foreach (var c in g.comps) if (c is T x) l.Add(x);
			foreach (var k in g.t.kids) Collect(k.gameObject, l, inactive);
		}

		public void SendMessage(string method) => SendMessage(method, null);
		public void SendMessage(string method, object value)
		{
			if (destroyed) return;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call(c, method, value);
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public static GameObject Find(string name) => Host.Find(name, false);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go?.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string method) => go.SendMessage(method, null);
		public void SendMessage(string method, object value) => go.SendMessage(method, value);
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public Animation animation => go.animation;
		public AudioSource audio => go.audio;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain flag. Toggling it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, e = routine };
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}
		public void StopAllCoroutines()
		{
			foreach (var co in Host.coroutines) if (co.owner == this) co.done = true;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator e;
		internal object wait;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => (object)p == null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = (object)p == null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => (object)p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = (object)p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => (object)p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

		// Setting a parent keeps the world pose, like Unity 4.
		public Transform parent
		{
			get => p;
			set
			{
				if (ReferenceEquals(value, p)) return;
				Vector3 pos = position, sc = lossyScale;
				Quaternion rot = rotation;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				localScale = (object)p == null ? sc : Div(sc, p.lossyScale);
				Host.Wake(gameObject);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if ((object)p != null) p.kids.Remove(this);
			else Host.roots.Remove(gameObject);
			p = value;
			if ((object)p != null) p.kids.Add(this);
			else if (!gameObject.asset && !destroyed) Host.roots.Add(gameObject);
		}
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (var k in cur.kids) if (k.name == part) { next = k; break; }
				if ((object)next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform root => (object)p == null ? this : p.root;
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformPoint(Vector3 v) => position + rotation * Vector3.Scale(lossyScale, v);
		public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(rotation) * (v - position), lossyScale);
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
