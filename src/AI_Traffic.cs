/*
 * Spawns pooled traffic cars on the child transforms of a waypoint container and keeps their count
 * at or below maxCars. Go reads the waypoints and limits, fills 15 to 50 units around the truck
 * through SpawnAroundPlayer, then starts MyUpdate, which every 2 seconds tries to spawn cars
 * between minimumDistance and maximumDistance from it. Spawn counts each car and hands it this
 * script, the route and the next index through AI_Car.Initiate; the car calls DecreaseCars when it
 * despawns. GoMenu sets the same state without spawning or starting the coroutine, and it reads
 * waypointContainer, which must already be assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class AI_Traffic : MonoBehaviour 
{	
	private bool go = false;
	
	public GameObject waypointContainer;
	public GameObject truck;
	public Transform[] waypoints;
	
	/// <summary>
	/// Live car count: raised in Spawn, lowered by each car's KillMe through DecreaseCars.
	/// </summary>
	int totalCars = 0;
	
	private Transform[] possibleWaypoints;
	private int[] pWNumber;
	private int pCounter = 0;
	
	private Transform[] lastWaypoints;
	private int lCounter = 0;
	
	private int maxCars = 2;
	
	private float minimumDistance = 200f;
	private float maximumDistance = 350f;
	
	private bool closedTrack = true;
	private bool highway = false;
	
	private bool main_menu;
	
	private bool headlights_on;
	
	private float last_update;
	
	public void Go(GameObject m_waypointContainer, GameObject m_truck, float minDist, float maxDist, bool closed, bool hw, int mcars, bool mm, bool lights_on)
	{
		waypointContainer = m_waypointContainer;
		this.truck = m_truck;
		closedTrack = closed;

		GetWaypoints();
		possibleWaypoints = new Transform[3];
		lastWaypoints = new Transform[3];
		pWNumber = new int[3];
		minimumDistance = minDist;
		maximumDistance = maxDist;
		maxCars = mcars;
		main_menu = mm;
		headlights_on = lights_on;
		
		// Highway routes ignore the passed distances and always use 200 to 350.
		if(hw)
		{
			minimumDistance = 200f;
			maximumDistance = 350f;
		}
		this.highway = hw;
		
		SpawnAroundPlayer();
		go = true;
		StartCoroutine(MyUpdate());
	}
	
	public void GoMenu(float minDist, float maxDist, bool closed, bool hw, int mcars, bool mm, bool lights_on)
	{
		closedTrack = closed;

		GetWaypoints();
		possibleWaypoints = new Transform[3];
		lastWaypoints = new Transform[3];
		pWNumber = new int[3];
		minimumDistance = minDist;
		maximumDistance = maxDist;
		maxCars = mcars;
		main_menu = mm;
		headlights_on = lights_on;

		if(hw)
		{
			minimumDistance = 200f;
			maximumDistance = 350f;
		}
		this.highway = hw;
		go = true;
	}
	
	/// <summary>
	/// Compares by position against the first pCounter entries of possibleWaypoints.
	/// </summary>
	private bool IsNotChoosen(Vector3 wayp)
	{
		bool ok = true;
		if(pCounter>0)
		{
			for(int i=0; i<pCounter; i++)
			{
				if(wayp == possibleWaypoints[i].position)
				{
					ok = false;
				}
			}
		}
		return ok;
	}
	
	private bool IsNotLast(Transform wayp)
	{
		bool ok = true;
		for(int i=0 ; i<lastWaypoints.Length; i++)
		{
			if(wayp == lastWaypoints[i])
			{
				ok = false;
			}
		}
		return ok;
	}
	
	private void SpawnAroundPlayer()
	{
		for(int i=0; i<waypoints.Length && totalCars < maxCars; i++)
		{
			Transform cWaypoint = waypoints[i];
			// The next index wraps: with 5 waypoints, waypoint 4 leads to waypoint 0.
			int cWaypoint_Next = i+1 <= waypoints.Length-1 ? i+1 : 0;
			
			if(cWaypoint != null && waypoints[cWaypoint_Next] != null)
			{
				float distance = Vector3.Distance(this.truck.transform.position, cWaypoint.position);
				float distance_Next = Vector3.Distance(this.truck.transform.position, waypoints[cWaypoint_Next].position);
				
				// The coin flip picks which test d1 > d2 applies: with 0 it passes when the next
				// waypoint is farther from the truck than this one, with 1 when it is nearer, so
				// cars appear heading either away from or toward the truck.
				int rnd = UnityEngine.Random.Range(0, 2);
				float d1;
				float d2;
				if(rnd == 0)
				{
					d1 = distance_Next;
					d2 = distance;
				}
				else
				{
					d1 = distance;
					d2 = distance_Next;
				}
				
				if(distance > 15 && distance < 50 && d1 > d2 && !CheckSomethingNear(cWaypoint))
				{
					Spawn(cWaypoint, cWaypoint_Next);
				}
			}
		}
	}
	
	IEnumerator MyUpdate () 
	{
		// The loop ends for good once go is false or the game is paused.
		while(go && !MainGameplay.paused)
		{
			if(totalCars<maxCars && go)
			{
				for(int i=0; i<waypoints.Length && totalCars<maxCars; i++)
				{
					Transform cWaypoint = waypoints[i];
					int cWaypoint_Next = i+1 <= waypoints.Length-1 ? i+1 : 0;
					
					if(cWaypoint != null && waypoints[cWaypoint_Next] != null)
					{
						float distance = Vector3.Distance(this.truck.transform.position, cWaypoint.position);
						float distance_Next = Vector3.Distance(this.truck.transform.position, waypoints[cWaypoint_Next].position);
						
						int rnd = UnityEngine.Random.Range(0, 2);
						float d1;
						float d2;
						if(rnd == 0)
						{
							d1 = distance_Next;
							d2 = distance;
						}
						else
						{
							d1 = distance;
							d2 = distance_Next;
						}
						
						if(distance > minimumDistance && distance < maximumDistance && d1 > d2 && !CheckSomethingNear(cWaypoint))
						{
							Spawn(cWaypoint, cWaypoint_Next);
						}
					}
				}
			}
			yield return new WaitForSeconds(2);
		}
	}
	
	private bool CheckSomethingNear(Transform w)
	{
		bool res = false;
		
		// True when any collider tagged Traffic lies within 15 units of the waypoint, so cars are
		// not spawned on top of each other.
		Collider[] hitColliders = Physics.OverlapSphere(w.position, 15f);
		for(int i=0; i<hitColliders.Length; i++)
		{
			if(hitColliders[i].tag == "Traffic")
			{
				res = true;
			}
		}
		return res;
	}
	
	public void DecreaseCars()
	{
		totalCars--;
	}
	
	
	private void Spawn(Transform pos, int next_waypoint) 
	{
		if(pos == null)
			return;
		
		totalCars++;
		GameObject go;
		
		// Turns the waypoint itself toward the next one and spawns with that rotation, so the car
		// starts facing along its route.
		pos.LookAt(waypoints[next_waypoint]);
		
		int waysnum = 11;
		if(waypointContainer.GetComponent<DrawWaypoints>().AllowTrucks == true)
		{
			waysnum = 11;
		}

		// Random.Range with ints excludes 11, so one of the prefabs traffic0 to traffic10 is
		// spawned.
		int rnd = UnityEngine.Random.Range(0, waysnum);
	 	go = PoolManager.Pools["Traffic"].Spawn("traffic" + rnd, pos.position, pos.rotation).gameObject;
	 	AI_Car c_script = go.GetComponent<AI_Car>();
	 	c_script.Initiate(this, closedTrack, waypoints, next_waypoint, truck.transform, highway, headlights_on);
	}
	
	public Transform[] InvertWaypoints(Transform[] w)
	{
		// Returns a reversed copy; the input array is left unchanged.
		Transform[] newW = new Transform[w.Length];
		int count = 0;
		for(int i=w.Length-1; i>=0; i--)
		{
			newW[count] = w[i];
			count++;
		}
		
		return newW;
	}
	
	private void GetWaypoints()
	{
		waypoints = GetAllChildren(waypointContainer.transform);
	}
	
	private Transform[] GetAllChildren (Transform t) 
	{
	    // Only direct children, in hierarchy order, become waypoints.
	    Transform[] children = new Transform[t.childCount];
	    int childCount = 0;
	    foreach (Transform child in t)
	    {
	     	children[childCount++] = child;
	    }
	    return children;
	}
}
