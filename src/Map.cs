/*
 * Holds inspector-set waypoint sets and the distance range for spawning traffic.
 */
using UnityEngine;

public class Map : MonoBehaviour {

	public DrawWaypoints[] waypoints;
	
	public float min_traffic_spawn_dist = 100.0f;
	public float max_traffic_spawn_dist = 250.0f;

}
