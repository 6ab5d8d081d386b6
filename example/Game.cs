// The way in for the console and for tests: starts the game as the engine does and turns lines of
// text into the player's touches, taps and waits, returning what the game printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Game
{
	static bool registered;
	static bool touching;
	static Touch touch;

	// A fresh game: a clean scene, every level and resource registered, "LoadGameplay" loaded and run
	// until the menu it loads has started (3 frames).
	public static string Start()
	{
		return Capture(() =>
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Host.Reset();
			if (!registered)
				Levels.Register();
			registered = true;
			Level.map = Level.route = Level.multiplayer = Level.loadGame = 0;
			MainGameplay.paused = false;
			touching = false;
			Host.LoadLevelNow("LoadGameplay");
			Frames(3);
		});
	}

	// Runs one command and returns what it printed.
	public static string Execute(string line)
	{
		return Capture(() => Run(line.Trim()));
	}

	static string Capture(Action a)
	{
		TextWriter output = Console.Out, errors = Console.Error;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		Console.SetError(sw);
		try
		{
			a();
		}
		catch (Exception e)
		{
			sw.WriteLine("error: " + e);
		}
		finally
		{
			Console.SetOut(output);
			Console.SetError(errors);
		}
		return sw.ToString();
	}

	static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || line.StartsWith("#"))
			return;
		string rest = line.Substring(w[0].Length).Trim();
		// For "slide NAME VALUE" and "choose NAME VALUE": the name before the last word.
		string name = w.Length > 2 ? rest.Substring(0, rest.LastIndexOf(' ')).TrimEnd() : "";
		float f;
		bool num = float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		GameObject go;
		switch (w[0] + " " + w.Length)
		{
			case "list 1":
				foreach (GameObject g in Host.All(false))
				{
					int depth = 0;
					for (Transform p = g.transform.parent; p != null; p = p.parent)
						depth++;
					Console.WriteLine(new string(' ', 2 * depth) + g.name);
				}
				return;
			case "level 1":
				Console.WriteLine("map " + Level.map + "; route " + Level.route + "; multiplayer " + Level.multiplayer + "; loadGame " + Level.loadGame
					+ "; vehicle " + Level.GetVehicle() + "; total XP " + Level.GetTotalXP() + "; driving mode " + Level.GetDrivingMode()
					+ "; speed " + Level.GetSpeed() + "; gear " + Level.GetGear() + "; auto start " + Level.GetAutoStartEngine()
					+ "; sensitivity " + N(Level.GetSensitivity()) + "; language " + Localization.language);
				return;
			case "multiplayer 1":
				// What the online lobby, outside this code, does before a game: a room joined for a multiplayer game.
				if (Host.FindAny("MainGameplay") != null)
				{
					Console.WriteLine("multiplayer: join from the menu");
					return;
				}
				Level.multiplayer = 1;
				GoogleGPGS.Instance().room = "room1";
				Console.WriteLine("multiplayer: joined room room1");
				return;
			case "quit 1":
				return;
			case "wait 2":
				if (!num || f < 0)
					break;
				Frames((int)Math.Round(f * 60));
				return;
			case "tilt 2":
				if (!num)
					break;
				Input.acceleration = new Vector3(f, 0, 0);
				return;
			case "touch 4":
				float x;
				if (!num || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !Finger(w[1], new Vector2(x, f)))
					break;
				return;
		}
		if (w.Length < 2)
		{
			Console.WriteLine("can't read: " + line);
			return;
		}
		switch (w[0])
		{
			case "show":
				if ((go = Find(rest, false)) != null)
					Console.WriteLine(Describe(go));
				return;
			case "tap":
				// NGUI presses on one frame and clicks and releases on a later one.
				if ((go = Find(rest, true)) == null)
					return;
				go.SendMessage("OnPress", true);
				Frames(1);
				if (go != null)
				{
					go.SendMessage("OnClick");
					go.SendMessage("OnPress", false);
				}
				return;
			case "hold":
			case "release":
				if ((go = Find(rest, true)) == null)
					return;
				go.SendMessage("OnPress", w[0] == "hold");
				// A press and a later release never fall in one frame.
				if (w[0] == "hold")
					Frames(1);
				return;
			case "slide":
				if (!num || name == "")
					break;
				if ((go = Find(name, true)) == null)
					return;
				UISlider slider = go.GetComponent<UISlider>();
				if (slider == null)
				{
					Console.WriteLine(name + " has no UISlider");
					return;
				}
				slider.value = f;
				go.SendMessage("OnPress", false);
				return;
			case "choose":
				if (name == "")
					break;
				if ((go = Find(name, true)) == null)
					return;
				UIPopupList list = go.GetComponent<UIPopupList>();
				if (list == null)
					Console.WriteLine(name + " has no UIPopupList");
				else if (!list.items.Contains(w[w.Length - 1]))
					Console.WriteLine(name + " offers no " + w[w.Length - 1]);
				else
					list.value = w[w.Length - 1];
				return;
		}
		Console.WriteLine("can't read: " + line);
	}

	// One finger (id 0): began and moved last one frame, then it stays; ended lasts one frame.
	static bool Finger(string phase, Vector2 pos)
	{
		if (phase == "began")
			touch.phase = TouchPhase.Began;
		else if (phase == "moved")
			touch.phase = TouchPhase.Moved;
		else if (phase == "ended")
			touch.phase = TouchPhase.Ended;
		else
			return false;
		touch.deltaPosition = touch.phase == TouchPhase.Began ? Vector2.zero : pos - touch.position;
		touch.position = pos;
		touching = true;
		Frames(1);
		return true;
	}

	// Frames at 60 a second, with the finger on the screen if it is.
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Input.touches = touching ? new[] { touch } : new Touch[0];
			Host.Frame(1 / 60f);
			if (touch.phase == TouchPhase.Ended)
				touching = false;
			touch.phase = TouchPhase.Stationary;
			touch.deltaPosition = Vector2.zero;
		}
	}

	// An object by name, or by a path of child names ("route_0_0/locked"); active ones only if asked.
	static GameObject Find(string path, bool activeOnly)
	{
		string[] names = path.Split('/');
		GameObject go = activeOnly ? GameObject.Find(names[0]) : Host.FindAny(names[0]);
		for (int i = 1; i < names.Length && go != null; i++)
		{
			Transform t = go.transform.Find(names[i]);
			go = t == null ? null : t.gameObject;
		}
		if (go != null && activeOnly && !go.activeInHierarchy)
			go = null;
		if (go == null)
			Console.WriteLine((activeOnly ? "no active object " : "no object ") + path);
		return go;
	}

	static string Describe(GameObject go)
	{
		Transform t = go.transform;
		StringBuilder s = new StringBuilder(go.name);
		s.Append(go.activeInHierarchy ? ": active" : go.activeSelf ? ": inactive (a parent is off)" : ": inactive");
		s.Append("; position " + V(t.position) + "; rotation " + V(t.eulerAngles));
		List<string> scripts = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is UILabel l)
				s.Append("; text \"" + l.text.Replace("\n", "\\n") + "\" color " + l.color);
			else if (c is UISlider sl)
				s.Append("; value " + N(sl.value));
			else if (c is UIPopupList pl)
				s.Append("; value " + pl.value + " of " + string.Join(", ", pl.items));
			else if (c is VehicleController vc)
				s.Append("; " + N(vc.vehicleSpeed) + " km/h, gear " + vc.gear + ", engine " + (vc.engine_on ? "on" : "off")
					+ ", gas " + N(vc.gas) + ", brake " + N(vc.brakeValue) + ", steer " + N(vc.steer));
			else if (c is MainGameplay mg)
				s.Append("; xp " + mg.xp_points + ", mistakes " + mg.tot_mistakes + (MainGameplay.paused ? ", paused" : "") + (mg.win_or_fail ? ", ended" : ""));
			else if (c is Rigidbody rb)
				s.Append("; speed " + N(rb.velocity.magnitude) + " m/s");
			else if (c is Renderer r && r.material != null)
				s.Append("; material " + r.material.name + (r.material.mainTexture != null ? " (" + r.material.mainTexture.name + ")" : ""));
			else if (c is AudioSource a)
				s.Append(a.isPlaying ? "; sound playing" : "; sound off");
			else if (c is Animation an)
				s.Append(an.isPlaying ? "; animation playing" : "; animation stopped");
			if (c is MonoBehaviour b)
				scripts.Add(c.GetType().Name + (b.enabled ? "" : " (off)"));
		}
		if (scripts.Count > 0)
			s.Append("; scripts " + string.Join(", ", scripts));
		return s.ToString();
	}

	static string N(float f)
	{
		double d = Math.Round(f, 2);
		return (d == 0 ? 0 : d).ToString("0.00", CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v)
	{
		return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")";
	}
}
