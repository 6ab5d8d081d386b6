/*
 * Stores per-city settings as public inspector fields: sky, fog, ambient light, headlights,
 * traffic routes and spawn distances, weather and finish points; Start is empty, so nothing here
 * applies them itself.
 */
using UnityEngine;

public class City : MonoBehaviour 
{
	//sky settigns
	public int sky_id = 0;
	
	//FOG settings
	public bool fog_enabled = false;
	public float fog_density = 0.001f;
	public Color fog_color = new Color(0.8f, 0.8f, 0.8f);
	
	//ambient
	public bool ambient_enabled = false;
	public Color ambient_light = new Color(0.22f, 0.184f, 0.106f);
	public float light_intensity = 0.5f;
	
	//Headlights setting
	public bool headlights_on = false;
	
	//EXTERNAL SETTINGS
	public DrawWaypoints[] waypoints;
	public float spawn_minDist = 100f;
	public float spawn_maxDist = 250f;
	
	//Effects
	public bool rain;
	public bool snow;
	
	//Finish point
	public bool finish_point_reverse = false;
	public GameObject finish_point_car;
	public GameObject finish_point_truck;
	
	void Start () 
	{
	}
}
