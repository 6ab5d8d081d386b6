/*
 * Replaces placeholder bus stop markers under this route with prefab instances from the scene's
 * MainLoader. Awake finds MainLoader first, so it is set when Start swaps each marker named
 * Bus_Stop, Bus_Stop_Finish or Bus_Stop_MP for the matching prefab. Each replacement keeps the
 * marker's parent, position, rotation, local scale and name.
 */
using UnityEngine;

public class Route: MonoBehaviour {

	[HideInInspector]
	public MainLoader mainLoader;

	public bool last_route_on_map;

	public bool AI_Traffic_Lights_On;

	public enum Weather{day_sunny, day_rainy, day_snow, day_foggy, nigh_starry, night_rainy, night_snow, night_fog};

	public Weather weather;

	public int[] stations_time;

	void Awake(){

		mainLoader = GameObject.Find("MainLoader").GetComponent<MainLoader>();


	}

	void Start(){

		// The list includes this object itself and is taken before any marker is destroyed, so new
		// instances are never revisited.
		Transform[] all_t = gameObject.GetComponentsInChildren<Transform>();
		GameObject bs_go;
		
		foreach(Transform t in all_t){

			// Unity reports destroyed objects as null, so entries under a marker already destroyed
			// in this loop are skipped.
			if(t != null){

				if(t.gameObject.name == "Bus_Stop"){
			
					bs_go = (GameObject)Instantiate(mainLoader.bus_stop, t.position, t.rotation);
					bs_go.transform.parent = t.parent;
					bs_go.transform.localScale = t.localScale;
					bs_go.name = t.gameObject.name;
					DestroyImmediate(t.gameObject);

				}else if(t.gameObject.name == "Bus_Stop_Finish"){

					bs_go = (GameObject)Instantiate(mainLoader.bus_stop_finish, t.position, t.rotation);
					bs_go.transform.parent = t.parent;
					bs_go.transform.localScale = t.localScale;
					bs_go.name = t.gameObject.name;
					DestroyImmediate(t.gameObject);

				}else if(t.gameObject.name == "Bus_Stop_MP"){

					bs_go = (GameObject)Instantiate(mainLoader.bus_stop_mp, t.position, t.rotation);
					bs_go.transform.parent = t.parent;
					bs_go.transform.localScale = t.localScale;
					bs_go.name = t.gameObject.name;
					DestroyImmediate(t.gameObject);

				}
			}

	    }

	}

}
