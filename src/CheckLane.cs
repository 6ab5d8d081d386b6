/*
 * Holds the Lane that AI_Car reads on entering a start_lane_check trigger.
 */
using UnityEngine;

public class CheckLane : MonoBehaviour 
{
	public Lane lane;
	
}
