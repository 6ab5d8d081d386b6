// Shared steps for the tests: the game started and played through the example's commands, as a player would.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// Runs the commands in turn and returns what they printed.
	public static string Do(params string[] lines)
	{
		string printed = "";
		foreach (string line in lines)
			printed += Game.Execute(line);
		return printed;
	}

	// An object by name, or by a path such as "route_0_0/locked", active or not.
	public static GameObject Obj(string path)
	{
		int slash = path.IndexOf('/');
		if(slash < 0)
			return Host.FindAny(path);
		return Host.FindAny(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
	}

	public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	public static bool Active(string name) { return Obj(name).activeInHierarchy; }

	// A map level started on a route with a bus, as the menu starts it.
	public static MainGameplay Drive(int map = 0, int route = 0, int bus = 0)
	{
		Game.Start();
		Level.SetVehicle(bus);
		Level.map = map;
		Level.route = route;
		MainMenu.StartGame();
		Do("wait 0.2");
		return Get<MainGameplay>("MainGameplay");
	}
}
