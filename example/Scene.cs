// Helpers the level and prefab builders share: what a scene's inspector sets up by hand.
using System.Collections.Generic;
using UnityEngine;

static class Scene
{
	// The layer of the bus, the traffic and the patrol cars: the one the cars' front rays look at.
	public const int Cars = 8;
	public const int CarMask = 1 << Cars;

	// A named object under parent (a root if null) at a local position, turned rotY degrees.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float rotY = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localEulerAngles = new Vector3(0, rotY, 0);
		return go;
	}

	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// A light that starts switched off.
	public static GameObject Lamp(string name, GameObject parent)
	{
		return Off(Obj(name, parent));
	}

	public static Vector3 P(float x, float z)
	{
		return new Vector3(x, 0, z);
	}

	// A box collider standing on the object's ground.
	public static Collider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(sx, sy, sz);
		c.center = new Vector3(0, sy / 2, 0);
		c.isTrigger = trigger;
		return c;
	}

	// A tagged trigger volume, as the map's markers are.
	public static GameObject Trigger(string name, GameObject parent, Vector3 pos, float sx, float sz, string tag)
	{
		GameObject go = Obj(name, parent, pos.x, pos.y, pos.z);
		go.tag = tag;
		Box(go, sx, 3, sz, true);
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A menu button wired with UIButton.onClick.
	public static GameObject Button(string name, GameObject parent, EventDelegate.Callback onClick)
	{
		GameObject go = Obj(name, parent);
		EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
		return go;
	}

	// HUD buttons given as "name:flag": each an InputController with that one flag set.
	public static List<InputController> Hud(MainGameplay main, GameObject parent, params string[] buttons)
	{
		List<InputController> made = new List<InputController>();
		foreach (string b in buttons)
		{
			string[] p = b.Split(':');
			InputController ic = Obj(p[0], parent).AddComponent<InputController>();
			ic.main = main;
			typeof(InputController).GetField(p[1]).SetValue(ic, true);
			made.Add(ic);
		}
		return made;
	}

	public static Material Mat(string name)
	{
		Material m = new Material();
		m.name = name;
		return m;
	}

	public static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(256, 256);
		t.name = name;
		return t;
	}

	// A renderer with no mesh, only its material.
	public static MeshRenderer Look(GameObject go, Material m)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = m;
		return r;
	}

	// Links the script's GameObject and Transform fields to the children of the same name.
	public static void Wire(Component script)
	{
		foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
		{
			Transform t = script.transform.Find(f.Name);
			if (t == null)
				continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue(script, t.gameObject);
			else if (f.FieldType == typeof(Transform))
				f.SetValue(script, t);
		}
	}

	// Points every step metres along the corners' lines; a closed line goes back to the first corner.
	public static List<Vector3> Line(float step, bool closed, params Vector3[] corners)
	{
		List<Vector3> pts = new List<Vector3>();
		int n = corners.Length;
		for (int i = 0; i < (closed ? n : n - 1); i++)
		{
			Vector3 a = corners[i], b = corners[(i + 1) % n];
			int k = Mathf.Max(1, (int)Mathf.Round(Vector3.Distance(a, b) / step));
			for (int j = 0; j < k; j++)
				pts.Add(Vector3.Lerp(a, b, (float)j / k));
		}
		if (!closed)
			pts.Add(corners[n - 1]);
		return pts;
	}

	// A container whose children, in order, are the points of a path.
	public static GameObject Path(string name, GameObject parent, List<Vector3> points)
	{
		GameObject go = Obj(name, parent);
		for (int i = 0; i < points.Count; i++)
			Obj(name + "_" + i, go, points[i].x, points[i].y, points[i].z);
		return go;
	}
}
