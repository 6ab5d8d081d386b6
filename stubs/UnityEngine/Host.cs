// Stand-in for the Unity engine (UnityEngine): the player loop, scene bookkeeping, Instantiate and contacts; the host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object o, float t)> destroys = new List<(Object, float)>();
		internal static readonly List<(string name, bool additive)> loads = new List<(string, bool)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo m, Type arg)> methods = new Dictionary<(Type, string), (MethodInfo, Type)>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		static List<Component> pending = new List<Component>();
		internal static int assetMode, building;
		static float acc;

		// A clean scene; registered levels and resources are kept.
		public static void Reset()
		{
			foreach (var g in roots) Kill(g);
			roots.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear();
			coroutines.Clear(); destroys.Clear(); loads.Clear(); pending.Clear(); contacts.Clear();
			assetMode = building = 0;
			acc = 0;
			PlayerPrefs.DeleteAll();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
			Time.inFixed = false;
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Screen.width = 1280;
			Screen.height = 720;
			SystemInfo.systemMemorySize = SystemInfo.DefaultMemory;
			Random.seed = 0;
			Application.loadedLevelName = "";
			UIPopupList.current = null;
			UICamera.currentTouchID = -1;
			PathologicalGames.PoolManager.Pools.Clear();
		}

		public static void RegisterLevel(string name, Action build) => levels[name] = build;
		internal static bool HasLevel(string name) => levels.ContainsKey(name);
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;

		// GameObjects made inside build are assets: not in the scene, never updated or awoken.
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetMode++;
			try { return build(); }
			finally { assetMode--; }
		}

		public static void LoadLevelNow(string name) => Load(name, false);

		public static void Frame(float dt)
		{
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(r => r.destroyed);
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (var b in behaviours.ToArray())
				if (Ready(b) && !b.started) { b.started = true; Call(b, "Start", null); }
			acc += Time.deltaTime;
			while (acc >= Time.fixedDeltaTime - 1e-6f)
			{
				acc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Pass("FixedUpdate");
				Simulate();
				Time.inFixed = false;
			}
			Pass("Update");
			RunCoroutines();
			Pass("LateUpdate");
			Pass("OnGUI");
			var due = destroys.FindAll(d => d.t <= Time.time);
			destroys.RemoveAll(d => d.t <= Time.time);
			foreach (var d in due) DestroyNow(d.o);
			while (loads.Count > 0)
			{
				var l = loads[0];
				loads.RemoveAt(0);
				Load(l.name, l.additive);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds * 60 - 1e-3); i > 0; i--) Frame(1 / 60f);
		}

		public static IEnumerable<GameObject> All(bool includeInactive)
		{
			var l = new List<GameObject>();
			foreach (var r in roots) Tree(r, l, includeInactive);
			return l;
		}
		static void Tree(GameObject g, List<GameObject> l, bool inactive)
		{
			if (!inactive && !g.activeSelf) return;
			l.Add(g);
			foreach (var k in g.transform.kids) Tree(k.gameObject, l, inactive);
		}
		public static GameObject FindAny(string name) => Find(name, true);
		internal static GameObject Find(string name, bool inactive)
		{
			foreach (var g in All(inactive)) if (g.name == name) return g;
			return null;
		}

		static void Load(string name, bool additive)
		{
			if (!levels.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			if (!additive)
			{
				foreach (var g in roots) if (!g.keep) Kill(g);
				roots.RemoveAll(g => g.destroyed);
				Application.loadedLevelName = name;
			}
			Build(build);
			Console.WriteLine("Loaded level " + name);
		}

		// Objects made inside a build get Awake after it, in creation order.
		static void Build(Action a)
		{
			var saved = pending;
			List<Component> mine;
			pending = new List<Component>();
			building++;
			try { a(); }
			finally { building--; mine = pending; pending = saved; }
			if (building > 0) saved.AddRange(mine);
			else foreach (var c in mine) TryAwake(c);
		}

		internal static void Added(Component c)
		{
			if (c.go.asset) return;
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Collider k) colliders.Add(k);
			else if (c is Rigidbody r) bodies.Add(r);
			Queue(c);
		}
		static void Queue(Component c)
		{
			if (building > 0) pending.Add(c);
			else TryAwake(c);
		}
		static void TryAwake(Component c)
		{
			if (c.awoken || c.destroyed || !c.go.activeInHierarchy) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake", null);
		}
		// Awakes what became active in hierarchy for the first time.
		internal static void Wake(GameObject g)
		{
			if (g.asset || !g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray()) if (!c.awoken) Queue(c);
			foreach (var k in g.transform.kids.ToArray()) Wake(k.gameObject);
		}

		static bool Ready(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;
		static void Pass(string name)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (!Ready(b)) continue;
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start", null);
					if (!Ready(b)) continue;
				}
				Call(b, name, null);
			}
		}

		// Calls a method by name (any visibility, no parameter or one) if the component has one.
		internal static void Call(Component c, string name, object arg)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m)) methods[key] = m = Lookup(c.GetType(), name);
			if (m.m == null) return;
			try
			{
				object r = m.m.Invoke(c, m.arg == null ? null : new[] { arg ?? (m.arg.IsValueType ? Activator.CreateInstance(m.arg) : null) });
				if (r is IEnumerator e && c is MonoBehaviour b) b.StartCoroutine(e);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + ((ex as TargetInvocationException)?.InnerException ?? ex));
			}
		}
		static (MethodInfo, Type) Lookup(Type t, string name)
		{
			for (; t != null && t != typeof(Component); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					var ps = mi.GetParameters();
					if (ps.Length <= 1) return (mi, ps.Length == 1 ? ps[0].ParameterType : null);
				}
			return (null, null);
		}

		internal static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			try
			{
				if (!co.e.MoveNext()) { co.done = true; return; }
				object cur = co.e.Current;
				// Every yielded value other than WaitForSeconds or a Coroutine waits one frame
				// here. Unity gives other yield instructions, such as WaitForFixedUpdate, their
				// own timing.
				co.wait = cur is WaitForSeconds w ? Time.time + w.seconds : cur as Coroutine;
			}
			catch (Exception ex)
			{
				co.done = true;
				Console.Error.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex);
			}
		}
		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.frame != Time.frameCount && (co.wait is float until ? Time.time >= until : co.wait is Coroutine w ? w.done : true))
					Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Physics step: move the bodies, then report trigger and collision contacts between boxes.
		static void Simulate()
		{
			// Contacts come only from lo/hi bounds overlapping on all three axes, and overlapping
			// bodies are never pushed apart. Unity's physics tests the real collider shapes and
			// resolves the overlap.
			float h = Time.fixedDeltaTime;
			foreach (var r in bodies.ToArray())
			{
				// Bodies move only by their velocity here, with no gravity or drag. Unity applies
				// gravity to a rigidbody by default.
				if (r.destroyed || r.isKinematic || !r.go.activeInHierarchy) continue;
				Transform t = r.transform;
				t.position += r.velocity * h;
				Vector3 w = r.angularVelocity;
				if (w.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(w.magnitude * h * Mathf.Rad2Deg, w) * t.rotation;
			}
			var cs = colliders.FindAll(c => c.Live);
			int n = cs.Count;
			var rb = new Rigidbody[n];
			var lo = new Vector3[n];
			var hi = new Vector3[n];
			for (int i = 0; i < n; i++) { rb[i] = cs[i].attachedRigidbody; cs[i].Box(out lo[i], out hi[i]); }
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < n; i++)
			{
				if ((object)rb[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || ((object)rb[j] != null && j < i) || ReferenceEquals(rb[i], rb[j])) continue;
					if (lo[i].x < hi[j].x && lo[j].x < hi[i].x && lo[i].y < hi[j].y && lo[j].y < hi[i].y && lo[i].z < hi[j].z && lo[j].z < hi[i].z)
						now[cs[i].id < cs[j].id ? (cs[i], cs[j]) : (cs[j], cs[i])] = cs[i].isTrigger || cs[j].isTrigger;
				}
			}
			var old = contacts;
			contacts = now;
			foreach (var kv in now)
			{
				var (a, b) = kv.Key;
				if (old.ContainsKey(kv.Key) || !a.Live || !b.Live) continue;
				// Only OnCollisionEnter is sent for solid contacts; no OnCollisionStay,
				// OnCollisionExit or OnTriggerStay ever follows. Unity sends all of these.
				if (kv.Value) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
				else { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
			}
			foreach (var kv in old)
			{
				var (a, b) = kv.Key;
				if (kv.Value && !now.ContainsKey(kv.Key) && a.Live && b.Live) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
			}
		}
		static void Send(Collider c, string msg, object arg)
		{
			c.go.SendMessage(msg, arg);
			var r = c.attachedRigidbody;
			if (r != null && r.go != c.go) r.go.SendMessage(msg, arg);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject g)
			{
				Transform t = g.transform;
				if ((object)t.p != null) t.p.kids.Remove(t);
				else roots.Remove(g);
				Kill(g);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored silently here. Unity also refuses it, but logs
				// an error.
				if (c is Transform) return;
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			foreach (var k in g.transform.kids) Kill(k.gameObject);
		}

		// Deep-clones a hierarchy; references into it are remapped to the clone.
		internal static Object Clone(Object original, bool pose, Vector3 pos, Quaternion rot)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object o = original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			Build(() =>
			{
				root = CloneTree(src, null, map);
				foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value, map);
				root.name = src.name + "(Clone)";
				if (pose) { root.transform.localPosition = pos; root.transform.localRotation = rot; }
			});
			return original is Component ? (Object)map[original] : root;
		}
		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g.SetActiveRaw(s.activeSelf);
			map[s] = g;
			map[s.transform] = g.transform;
			if ((object)parent != null) g.transform.SetParentRaw(parent);
			foreach (var c in s.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (var k in s.transform.kids) CloneTree(k.gameObject, g.transform, map);
			return g;
		}
		// Stub types: every field not [NonSerialized]; game scripts: public and [SerializeField] ones.
		static void CopyFields(Component s, object d, Dictionary<object, object> map)
		{
			Type type = s.GetType();
			if (!fields.TryGetValue(type, out var fs))
			{
				var l = new List<FieldInfo>();
				for (Type t = type; t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
							l.Add(f);
				fields[type] = fs = l.ToArray();
			}
			foreach (var f in fs) f.SetValue(d, Remap(f.GetValue(s), map));
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out var r) ? r : o;
				case Array a when a.Rank == 1:
					var b = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
					return b;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) n.Add(Remap(e, map));
					return n;
				// NGUI event targets follow the clone, as Unity's serialized target/method pairs do.
				case EventDelegate ed:
					var cb = ed.callback;
					return cb?.Target != null && map.TryGetValue(cb.Target, out var t) ? new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(cb.GetType(), t, cb.Method)) : ed;
				// Dictionaries and plain class instances in copied fields are shared with the
				// original by reference. Unity deep-copies serializable classes and leaves
				// dictionaries out of a clone.
				default: return v;
			}
		}
	}
}
