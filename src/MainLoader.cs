using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lives in "LoadGameplay": brings in the chosen map, or the menu, and holds the prefabs that the map's
/// placeholders are swapped for.
/// </summary>
public class MainLoader : MonoBehaviour {

	public bool done;
	public List<GameObject> prefabs;
	public List<GameObject> prefabs2;
	public GameObject bus_stop;
	public GameObject bus_stop_finish;
	public GameObject bus_stop_mp;

	void Start () {
		if(Level.loadGame == 1)
			StartCoroutine(LoadMap());
		else
			Application.LoadLevel("MainMenu");
	}

	IEnumerator LoadMap () {
		// Kept in the scene so the map's loaders can find this object.
		Application.LoadLevelAdditive("Map" + Level.map);
		yield return null;
		done = true;
	}
}
