/*
 * Drives one pooled traffic car along a shared waypoint array using its Rigidbody. Initiate resets
 * physics and per-life state, stores the route and player, recolours the body and sets go, which
 * FixedUpdate needs before it limits speed, steers toward the current waypoint and pushes the car
 * forward. Trigger callbacks record the traffic light, rail crossing, pedestrian crossing, lane
 * check, blinker and speed zones the car is inside, and NavigateTowardsWaypoint brakes while one
 * of them blocks. LateUpdate runs the forward raycasts, animates blinkers and periodically
 * despawns the car through KillMe, which also tells the owning AI_Traffic.
 */
using UnityEngine;

public class AI_Car : MonoBehaviour {
	
	public Transform wheel_fl;
	public Transform wheel_fr;
	public Transform wheel_rl;
	public Transform wheel_rr;
	public Transform wheel_rl2;
	public Transform wheel_rr2;
	
	public Renderer main_renderer;
	public GameObject shadow;
	
	public GameObject trailer;
	public Transform trailer_wheel0;
	public Transform trailer_wheel1;
	public Transform trailer_wheel2;
	public Transform trailer_wheel3;
	
	
	public Transform[] waypoints;
	/// <summary>
	/// Index into waypoints of the target; NavigateTowardsWaypoint advances it, wrapping to 0 on
	/// closed routes and despawning the car otherwise.
	/// </summary>
	private int currentWaypoint = 0;
	
	/// <summary>
	/// Yaw in degrees applied each physics step; NavigateTowardsWaypoint keeps it within -5 to 5,
	/// and it also lowers the speed cap in FixedUpdate.
	/// </summary>
	private float inputSteer;
	private float inputTorque;
	
	private int high_speed_adder = 0;
	
	/// <summary>
	/// Set by CheckInFront from the three forward rays; any of them being true withholds throttle
	/// and lights the brake lamps.
	/// </summary>
	private bool obstacleL = false;
	private bool obstacleR = false;
	private bool obstacle = false;
	
	[HideInInspector]
	public bool go = false;
	
	/// <summary>
	/// Time of the last off-screen despawn check; 0 means LateUpdate has not started timing yet.
	/// </summary>
	private float lastTime;
	
	public Transform player;
	public AI_Traffic trafficScript;
	
	private SemaforPart semafor;
	private CaleFerata caleferata;
	public GameObject trecere_pietoni;
	
	public LayerMask myLayerMask;
	
	public Transform ray_FL;
	public Transform ray_FR;
	public Transform ray_F;
	
	public bool avoidObs;
	public bool closed = true;
	
	private bool crashed;
	
	public MeshRenderer car_color;
	
	public bool lights;
	public GameObject farL;
	public GameObject farR;
	public GameObject poz_spate0, poz_spate1;
	public GameObject stop0, stop1;

	public GameObject[] blinkers_left;
	public GameObject[] blinkers_right;
	private bool blinking_left;
	private bool blinking_right;
	
	/// <summary>
	/// Hazard-light flag, set by a collision with a Car-tagged collider and cleared only by
	/// Initiate.
	/// </summary>
	private bool avarii;
	
	/// <summary>
	/// Start of the current 0.75 s blink cycle shared by hazard and turn signals.
	/// </summary>
	private float last_update_blinkers;
	
	private bool stop_lights;
	
	private bool checking_lane;
	private Lane lane;
	
	public bool highway;
	public bool hw_speed_set;
	/// <summary>
	/// Current speed cap: 12 by default, switched once to 17 on highway routes, then recomputed
	/// from steering whenever the car reaches it.
	/// </summary>
	private float maxSpeed_toSet = 12f;
	/// <summary>
	/// Keeps the centre-of-mass offset from being applied again when the pool reuses this car and
	/// Initiate runs again.
	/// </summary>
	private bool center_lowered;
	
	// Use this for initialization
	void Start () 
	{	
		if(Level.GetDeviceRange() == 0)
			if(shadow != null)
				Destroy(shadow);
	}
	
	public void Initiate(AI_Traffic m_trafficScript, bool m_closed, Transform[] m_waypoints, int m_currentWaypoint, Transform m_player, bool m_highway, bool m_lightsOn)
	{
		// Lowering the centre of mass by 0.4 makes the body harder to tip; without the flag every
		// reuse would lower it another 0.4.
		if(!center_lowered)
			rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, rigidbody.centerOfMass.y - 0.4f, rigidbody.centerOfMass.z);
		center_lowered = true;
		// Pooled cars come back with their old motion, so velocity and spin are zeroed before the
		// new route starts.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		crashed = false;
		avarii = false;
		
		trafficScript = m_trafficScript;
		closed = m_closed;
		waypoints = m_waypoints;
		currentWaypoint = m_currentWaypoint;
		this.player = m_player;
		highway = m_highway;
		lights = m_lightsOn;
		
		// The trailer leaves the car's hierarchy while driving; KillMe parents it back so it is
		// despawned with the car.
		if(trailer != null)
			trailer.transform.parent = null;
		
		if(car_color != null)
		{
			// The colour goes onto a new copy of the material, which is then assigned, so only
			// this renderer changes.
			Material m = new Material(car_color.material);
			m.color = GetRandomColor();
			car_color.material = m;
		}
		
		Lights(lights);
		// Indexes blinkers_right with blinkers_left's length, so both arrays must hold the same
		// number of entries.
		for(int i=0; i<blinkers_left.Length; i++)
		{
			blinkers_left[i].SetActive(false);
			blinkers_right[i].SetActive(false);
		}
		
		go = true;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.collider.tag == "Car")
			avarii = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The first matching tag wins; stored references last until OnTriggerExit or until
		// NavigateTowardsWaypoint sees the way clear.
		if(other.tag == "semaforOn" || other.tag == "semaforOff")
		{
			semafor = other.gameObject.GetComponent<SemaforPart>();
		}
		else if(other.tag == "caleferata_stop")
		{
			caleferata = other.transform.parent.gameObject.GetComponent<CaleFerata>();
		}
		else if(other.tag == "traffic_stop_trecere")
		{
			trecere_pietoni = other.gameObject;
		}
		else if(other.tag == "traffic_blinkL")
		{
			blinking_left = true;
			blinking_right = false;
		}
		else if(other.tag == "traffic_blinkL")
		{
			blinking_left = true;
			blinking_right = false;
		}
		else if(other.tag == "traffic_blinkR")
		{
			blinking_left = false;
			blinking_right = true;
		}
		else if(other.tag == "traffic_blinkStop")
		{
			blinking_left = false;
			blinking_right = false;
			for(int i=0; i<blinkers_left.Length; i++)
			{
				blinkers_left[i].SetActive(false);
				blinkers_right[i].SetActive(false);
			}
		}
		else if(other.tag == "low_speed")
		{
			high_speed_adder = 0;
		}
		else if(other.tag == "high_speed")
		{
			high_speed_adder = 7;
		}
		else if(other.tag == "start_lane_check")
		{
			// Lane checking starts with the Lane taken from the trigger's CheckLane; the car then
			// waits in NavigateTowardsWaypoint while that lane is occupied.
			lane = other.gameObject.GetComponent<CheckLane>().lane;
			checking_lane = true;
		}
		else if(other.tag == "lane_check")
		{
			// A lane_check trigger only ends a check that a start_lane_check began.
			if(checking_lane)
			{
				checking_lane = false;
				lane = null;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "semaforOn" || other.tag == "semaforOff")
		{
			semafor = null;
		}
		// This is an independent if, so a trigger is tested for both light and rail tags; leaving
		// a caleferata_go trigger also forgets the crossing.
		if(other.tag == "caleferata_stop" || other.tag == "caleferata_go")
		{
			caleferata = null;
		}
		if(other.tag == "traffic_stop_trecere")
		{
			trecere_pietoni = null;
		}
		else if(other.tag == "lane_check")
		{
			lane = null;
		}
	}
	
	private void CheckInFront()
	{
		Vector3 direction = ray_F.TransformDirection(Vector3.forward);
		// Each ray reaches 6 units against myLayerMask. A hit counts only while the car moves; at
		// exactly zero velocity the flag clears, so FixedUpdate may push the car again.
		if(Physics.Raycast(ray_F.position, direction, 6f, myLayerMask))
		{
			if(rigidbody.velocity.magnitude>0)
			{
				obstacle = true;
				// Eases velocity toward zero by Time.deltaTime*2.5 of itself; at a 0.02 s frame
				// that removes 5% of the speed per ray hit.
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized*(0f), Time.deltaTime*2.5f);
			}
			else
				obstacle = false;
		}
		else
		{
			obstacle = false;
		}
		Debug.DrawRay(ray_F.position, direction*6f, Color.green);
		
		Vector3 directionL = ray_FL.TransformDirection(Vector3.forward);
		if(Physics.Raycast(ray_FL.position, directionL, 6f, myLayerMask))
		{
			if(rigidbody.velocity.magnitude>0)
			{
				obstacleL = true;
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized*(0f), Time.deltaTime*2.5f);
			}
			else
				obstacleL = false;
		}
		else
		{
			obstacleL = false;
		}
		Debug.DrawRay(ray_FL.position, directionL*6f, Color.green);
		
		Vector3 directionR = ray_FR.TransformDirection(Vector3.forward);
		if(Physics.Raycast(ray_FR.position, directionR, 6f, myLayerMask))
		{
			if(rigidbody.velocity.magnitude>0)
			{
				obstacleR = true;
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized*(0f), Time.deltaTime*2.5f);
			}
			else
				obstacleR = false;
		}
		else
		{
			obstacleR = false;
		}
		Debug.DrawRay(ray_FR.position, directionR*6f, Color.green);
		
		// Brake lamps mirror the obstacle flags, not the braking done for lights or crossings.
		if(obstacle || obstacleL || obstacleR)
		{
			StopLights(true);
		}
		else
		{
			StopLights(false);
		}
	}
	
	public void Lights(bool on)
	{
		// Headlights and rear position lamps switch together, and the state is kept in lights.
		lights = on;
		farL.SetActive(on);
		farR.SetActive(on);
		poz_spate0.SetActive(on);
		poz_spate1.SetActive(on);
	}
	
	private void StopLights(bool on)
	{
		stop0.SetActive(on);
		stop1.SetActive(on);
	}
		
	void LateUpdate () 
	{
		if(!MainGameplay.paused)
		{
			CheckInFront();
			// Obstacle rays still run without a player, but blinking and despawning need one.
			if(player == null)
				return;
			
			
			// Starting the timer here makes the first despawn check wait 3 s after the first
			// update.
			if(lastTime == 0)
				lastTime = Time.time;
			
			// Hazards take precedence over turn signals. Each 0.75 s cycle keeps lamps off for its
			// first 0.35 s and on for the rest: with last_update_blinkers at 10.0, lamps are off
			// at 10.2, on at 10.5, and the cycle restarts at 10.75.
			if(avarii)//blink ambele
			{
				if(Time.time - last_update_blinkers > 0.35f)
				{
					for(int i=0; i<blinkers_left.Length; i++)
					{
						blinkers_left[i].SetActive(true);
						blinkers_right[i].SetActive(true);
					}
				}
				else
				{
					for(int i=0; i<blinkers_left.Length; i++)
					{
						blinkers_left[i].SetActive(false);
						blinkers_right[i].SetActive(false);
					}
				}
				
				if(Time.time - last_update_blinkers >= 0.75f)
					last_update_blinkers = Time.time;
			}
			else
				if(blinking_left)
				{
					if(Time.time - last_update_blinkers > 0.35f)
					{
						for(int i=0; i<blinkers_left.Length; i++)
						{
							blinkers_left[i].SetActive(true);
						}
					}
					else
					{
						for(int i=0; i<blinkers_left.Length; i++)
						{
							blinkers_left[i].SetActive(false);
						}
					}
					
					if(Time.time - last_update_blinkers >= 0.75f)
						last_update_blinkers = Time.time;
				}
				else
					if(blinking_right)
					{
						if(Time.time - last_update_blinkers > 0.35f)
						{
							for(int i=0; i<blinkers_right.Length; i++)
							{
								blinkers_right[i].SetActive(true);
							}
						}
						else
						{
							for(int i=0; i<blinkers_right.Length; i++)
							{
								blinkers_right[i].SetActive(false);
							}
						}
						
						if(Time.time - last_update_blinkers >= 0.75f)
							last_update_blinkers = Time.time;
					}
			
			if(Time.time - lastTime > 3f)
			{
				lastTime = Time.time;
				// A car is despawned only when no camera renders it and it is over 120 units from
				// the player.
				if(main_renderer.isVisible == false && Vector3.Distance(player.transform.position, transform.position) > 120f)
				{
					KillMe();
				}
			}
		}
	}
	
	void FixedUpdate () 
	{	
		if(go && !MainGameplay.paused)
		{
			if(highway)
			{
				if(!hw_speed_set)
				{
					maxSpeed_toSet = 17;
					hw_speed_set = true;
				}
			}
			
			// The clamp runs only at or above the cap, which is then recomputed as the base minus
			// 3 times |inputSteer|. On a highway with steer 2, the cap becomes 17-6=11, and a
			// speed of 14 becomes Lerp(14,11,0.5)=12.5. If the new cap is above the speed, t=5 is
			// clamped to 1 and the speed jumps to the cap. A cap of 0 or less, possible off
			// highway with |inputSteer| of 4 or more, leaves the unit direction, a speed of 1.
			if(rigidbody.velocity.magnitude >= maxSpeed_toSet)
			{
				Vector3 normalizedV = rigidbody.velocity.normalized;
				maxSpeed_toSet = (highway ? 17f : 12f) - Mathf.Abs(inputSteer * 12f / 10f * 2.5f);
				float lerpSpeed = 0.5f;
				if(maxSpeed_toSet > 0)
				{
					if(maxSpeed_toSet > rigidbody.velocity.magnitude)
						lerpSpeed = 5f;
					
					normalizedV *= (Mathf.Lerp(rigidbody.velocity.magnitude, maxSpeed_toSet, lerpSpeed));
				}
				rigidbody.velocity = normalizedV;
			}
			
			NavigateTowardsWaypoint();
			// Steering turns the transform directly by inputSteer degrees per physics step instead
			// of using forces.
			if(avoidObs == false)
				transform.Rotate(0,inputSteer,0);
			
			if(!crashed)
			{
				if(!obstacle && !obstacleL && !obstacleR)
				{
					// Adds inputTorque*4*cap*0.1 of speed per step: with cap 12 and full throttle
					// that is 4.8 units/s, which the clamp above then trims.
					Vector3 inputT = Vector3.forward * inputTorque * (4f);
					rigidbody.AddRelativeForce(inputT*(maxSpeed_toSet*0.1f), ForceMode.VelocityChange);
				}
			}
			
			if(!crashed)
			{
				// eulerAngles.z is read in the 0 to 360 range. A roll between 30 and 330 degrees
				// clears pitch; the later check also clears a roll between 30 and 300, so a roll
				// of 300 to 330 keeps its tilt.
				if(transform.eulerAngles.z > 30f)
				{
					if(transform.eulerAngles.z < 330f)
					{
						transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
					}
				}
				if(transform.eulerAngles.z < -30f)
				{
					if(transform.eulerAngles.z > -330f)
					{
						transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
					}
				}
				// The car is turned over, reset it
				
				if(transform.eulerAngles.z > 30f)
				{
					if(transform.eulerAngles.z < 300f)
					{
						transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0f); 
					}
				}
			}
			
			// Wheels are spun only within 40 units of the player, by 4.5 degrees per step per unit
			// of speed; wheel_rr2 must exist when wheel_rl2 does, and all four trailer wheels must
			// exist when a trailer does.
			if(Vector3.Distance(player.transform.position, transform.position) < 40f)
			{
				wheel_fl.Rotate(new Vector3(rigidbody.velocity.magnitude * (4.5f), 0, 0));
				wheel_fr.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
				wheel_rl.Rotate(new Vector3(rigidbody.velocity.magnitude * (4.5f), 0, 0));
				wheel_rr.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
				if(wheel_rl2 != null)
				{
					wheel_rl2.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
					wheel_rr2.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
				}
				if(trailer != null)
				{
					trailer_wheel0.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
					trailer_wheel1.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
					trailer_wheel2.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
					trailer_wheel3.Rotate(new Vector3(-rigidbody.velocity.magnitude * (4.5f), 0, 0));
				}
			}
		}
	}
	
	private void NavigateTowardsWaypoint()
	{
		Vector3 relativeWayPosition = new Vector3();
		
		// Without a valid target the method returns before touching inputSteer or inputTorque, so
		// the previous values stay in effect.
		if(waypoints != null && currentWaypoint < waypoints.Length)
		{
			// The target is flattened to the car's height and taken into local space, so x is its
			// sideways offset.
			relativeWayPosition = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
		}
		else
		{
			return;
		}
		
		
		// x divided by distance is the sine of the angle to the target, times 5: a target 45
		// degrees to the right gives about 3.54 degrees of yaw per step.
		inputSteer = relativeWayPosition.x / relativeWayPosition.magnitude*5f;
		
		// Only the first set reference is handled, in the order light, rail crossing, pedestrian
		// crossing, lane, obstacle rays. While blocked, steering and throttle drop to zero and
		// velocity eases toward a near-zero vector along its direction; once clear, throttle
		// resumes and the reference is dropped so the same trigger is not rechecked.
		if(semafor != null)
		{
			if(!semafor.isOn)
			{
				if(rigidbody.velocity.magnitude > 0f)
			{
				inputSteer = 0f;
				inputTorque = 0f;
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized * 0.0001f, Time.deltaTime*6.5f);
			}
			}
			else
			{
				inputTorque = 1f;
				semafor = null;
			}
		}
		else if(caleferata != null)
		{
			if(!caleferata.traffic_go)
			{
				if(rigidbody.velocity.magnitude > 0f)
				{
					inputSteer = 0f;
					inputTorque = 0f;
					rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized * 0.0001f, Time.deltaTime*6.5f);
				}
			}
			else
			{
				inputTorque = 1f;
				caleferata = null;
			}
		}
		else if(trecere_pietoni != null)
		{
			if(trecere_pietoni.activeInHierarchy)
			{
				if(rigidbody.velocity.magnitude > 0f)
				{
					inputSteer = 0f;
					inputTorque = 0f;
					rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized * 0.0001f, Time.deltaTime*6.5f);
				}
			}
			else
			{
				inputTorque = 1f;
				trecere_pietoni = null;
			}
		}
		else if(lane != null)
		{
			// Unlike the other stops, an occupied lane brakes even when the car is already still.
			if(lane.occupied)
			{
				inputSteer = 0f;
				inputTorque = 0f;
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity.normalized * 0.0001f, Time.deltaTime*6.5f);
			}
			else
			{
				inputTorque = 1f;
				lane = null;
			}
		}
		else if(obstacleL || obstacleR || obstacle)
		{	
			inputTorque = 0f;
		}
		else
		{	
			inputTorque = 1f;
		}
		
		
		// Reaching within 1 unit of the flattened target advances to the next waypoint.
		if(relativeWayPosition.magnitude < 1)
		{
			currentWaypoint++;
			if(currentWaypoint >= waypoints.Length)
			{
				if(closed)
					currentWaypoint = 0;
				else
					KillMe();
			}
		}
	}
	
	private void KillMe()
	{
		// Clears motion and every stored trigger reference so the next Initiate starts fresh; the
		// counter is decreased before the object returns to the Traffic pool.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		semafor = null;
		lane = null;
		trecere_pietoni = null;
		caleferata = null;
		if(trailer != null)
			trailer.transform.parent = transform;
		trafficScript.DecreaseCars();
		go = false;
		PathologicalGames.PoolManager.Pools["Traffic"].Despawn(this.transform);
	}
	
	private Color GetRandomColor()
	{
		// Random.Range with ints excludes the upper bound, so i is 0 to 9, every case sets a
		// colour, and the initial dark grey is never returned.
		int i = Random.Range(0, 10);
		Color color = new Color(0.1f, 0.1f, 0.1f);
		switch(i)
		{
			case 0: color = new Color(0.98f, 0.075f, 0.075f);//rosu
				break;
			case 1: color = new Color(0.275f, 0.486f, 0.98f);//albastru
				break;
			case 2: color = new Color(0.961f, 0.898f, 0.722f);//cream
				break;
			case 3: color = new Color(0.851f, 0.961f, 0.722f);//lime
				break;
			case 4: color = new Color(0.722f, 0.961f, 0.918f);//aqua
				break;
			case 5: color = new Color(0.541f, 0.486f, 0.431f);//maro
				break;
			case 6: color = new Color(0.941f, 0.941f, 0.941f);//alb
				break;
			case 7: color = new Color(0.09f, 0.09f, 0.09f);//negru
				break;
			case 8: color = new Color(0.859f, 0.059f, 0.029f);//chilly
				break;
			case 9: color = new Color(0.549f, 0.549f, 0.549f);//ugly grey
				break;
			default:
				break;
		}
		return color;
	}
	
}
