/*
 * Keeps a random three of this stop's passenger objects on Start, or destroys all of them at a
 * final stop. When PassengersGo is called, the remaining passengers are routed to the given
 * vehicle's boarding steps. In multiplayer (Level.multiplayer == 1) the stop replaces itself 30
 * seconds later with a fresh copy of mainLoader.bus_stop_mp. mainLoader is looked up only in
 * multiplayer, and need_to_respawn is set only in that branch, so LateUpdate reads mainLoader only
 * when it was found.
 */
using UnityEngine;

public class BusStop : MonoBehaviour
{
	public bool final_stop;
	public int sec_to_next = 60;
	public Pasager[] pasageri;
	public GameObject glow;
	private float last_update_respawn;
	private bool need_to_respawn;
	private MainLoader mainLoader;
	
	void Awake()
	{
		if(Level.multiplayer == 1)
			mainLoader = GameObject.Find("MainLoader").GetComponent<MainLoader>();
	}

	// Use this for initialization
	void Start ()
	{
		if(!final_stop)
		{
			// Random.Range with int bounds excludes the maximum, so rng is 0 to 9.
			int rng = Random.Range(0,10);
			// Every pattern from RandomSequence holds exactly three 1s, so three slots fit the
			// survivors. For example, rng 0 gives {0,1,1,1,0,0,0}, which keeps passengers 1, 2 and
			// 3 and destroys 0, 4, 5 and 6.
			Pasager[] temp	= new Pasager[3];
			int t = 0;
			int[] result = RandomSequence(rng);
			// result has seven entries, so pasageri may hold at most seven passengers here.
			for(int i=0; i<pasageri.Length; i++)
			{					
				if(result[i] == 0)
					Destroy(pasageri[i].gameObject);
				else
				{
					temp[t] = pasageri[i];
					t++;
				}
			}
			
			pasageri = temp;
		}
		else
		{
			for(int i=0; i<pasageri.Length; i++)
				Destroy(pasageri[i].gameObject);
		}
	}
	
	public void PassengersGo(Vehicle veh)
	{
		for(int i=0; i<pasageri.Length; i++)
		{
			// Path points 1 to 4 are moved onto the vehicle's four passenger steps; point 0 keeps
			// its placed position.
			pasageri[i].path_points[1].position = veh.passenger_steps[0].position;
			pasageri[i].path_points[2].position = veh.passenger_steps[1].position;
			pasageri[i].path_points[3].position = veh.passenger_steps[2].position;
			pasageri[i].path_points[4].position = veh.passenger_steps[3].position;
			pasageri[i].GoToBus(veh);
		}
		glow.SetActive(false);
		
		if(Level.multiplayer == 1)
		{
			last_update_respawn = Time.time;
			need_to_respawn = true;
		}
	}
	
	void LateUpdate()
	{
		if(need_to_respawn)
		{
			// Respawn fires once, more than 30 seconds after the passengers boarded.
			if(Time.time - last_update_respawn > 30)
			{
				need_to_respawn = false;
				Instantiate(mainLoader.bus_stop_mp, transform.position, transform.rotation);
				Destroy(gameObject);
			}
		}
	}	
	
	int[] RandomSequence(int seed)
	{
		int[] res = new int[7];
	
		switch(seed)
		{
		case 0:
			res = new int[]{0,1,1,1,0,0,0};
			break;
		case 1:
			res = new int[]{0,0,1,0,1,1,0};
			break;
		case 2:
			res = new int[]{1,0,1,0,0,0,1};
			break;
		case 3:
			res = new int[]{0,1,0,1,1,0,0};
			break;
		case 4:
			res = new int[]{1,0,0,0,0,1,1};
			break;
		case 5:
			res = new int[]{0,0,0,0,1,1,1};
			break;
		case 6:
			res = new int[]{0,1,0,1,0,0,1};
			break;
		case 7:
			res = new int[]{0,0,0,1,1,1,0};
			break;
		case 8:
			res = new int[]{0,1,0,1,0,1,0};
			break;
		case 9:
			res = new int[]{0,0,0,1,0,1,1};
			break;			
		// Reached only by seeds outside 0 to 9, which Start never passes.
		default:	
			res = new int[]{0,1,1,0,0,1,0};
			break;
		}
		
		return res;
	}
}
