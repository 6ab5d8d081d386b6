/*
 * Per-route settings; AI_Traffic reads AllowTrucks from the waypoint container.
 */
using UnityEngine;

public class DrawWaypoints : MonoBehaviour {
	
	public bool closed;
	public bool Highway;
	public bool AllowTrucks;
	public int max_cars = 3;
}
