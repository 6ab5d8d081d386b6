using UnityEngine;

/// <summary>
/// Drives along a waypoint route, caps its speed by how hard it is steering, and switches its head,
/// tail and stop lights.
/// </summary>
public class EscortCar : MonoBehaviour {

	public MainGameplay main;
	public PoliceCarController carController;
	public Transform[] waypoints; //waypoints for navigation
	private int currentWaypoint;
	private bool avoid_Left, avoid_Right;
	private float avoid_steer;
	private bool obstacle_Front;
	public LayerMask myLayerMask; //Layer for the Front sight Raycast
	public Transform ray_FL; //Axis at the front left corner of the body
	public Transform ray_FR; //Axis at the front right corner
	public Transform ray_F; //Axis in the front for the Front sight Raycast
	[HideInInspector]
	public bool go;
	public Transform player;
	public GameObject coll;
	//The stopping lights
	private bool near_player;
	public bool lights;
	public GameObject farL, farR;
	public GameObject poz_spate0,poz_spate1;
	public GameObject stop0, stop1;
	private bool stop_lights;
	private float maxSpeed = 20;

	/// <summary>
	/// m_currentWaypoint is the index to start from; if it is not below the child count, the car
	/// never steers.
	/// </summary>
	public void Initiate(MainGameplay m, Transform m_waypoints_container, int m_currentWaypoint, Transform m_player, bool m_lightsOn)
	{
		main = m;
		waypoints = GetWaypoints(m_waypoints_container);
		currentWaypoint = m_currentWaypoint;
		player = m_player;
		lights = m_lightsOn;
		Lights(lights);
		go = true;
	}

	void FixedUpdate()
	{
		if (!MainGameplay.paused)
		{
			if (player == null) {
				return;
			}
			// Sensing runs first, but the steering below adds the avoid_steer set at the end of
			// the previous step.
			CheckInFront();
			NavigateTowardsWaypoint();
			// The absolute steer value picks a speed tier: under 0.2 the cap is maxSpeed, under
			// 0.4 it is 15, otherwise 10.
			if(Mathf.Abs(carController.steerVal)<0.2f)
			{
				if(rigidbody.velocity.magnitude >= maxSpeed)
				SetCarMaxSpeed(maxSpeed);
				carController.brakeVal = 0;
				carController.gas = 1;
			}
			else if(Mathf.Abs(carController.steerVal)<0.4f)
			{
				if(rigidbody.velocity.magnitude >= 15)
					SetCarMaxSpeed(15);
				carController.gas = 0.5f;
				carController.brakeVal = 0.3f;
			}
			else
			{
				if(rigidbody.velocity.magnitude >= 10)
					SetCarMaxSpeed(10);
				carController.gas = 0.3f;
				carController.brakeVal = 0.5f;
			}
				
			float dist = Vector3.Distance(player.position, transform.position);
			// The coll object is off beyond 50 units and on inside them; at exactly 50 it is left
			// as it is.
			if(dist > 50 && coll.activeInHierarchy)
			{
				coll.SetActive(false);
			}
			else if(dist < 50 && !coll.activeInHierarchy)
			{
				coll.SetActive(true);
			}
			
			if(main.vController.vehicleSpeed < 25 && dist < 15)
			{
				near_player = true;
			}
			else if(main.vController.vehicleSpeed >= 25 && dist < 15)
			{
				near_player = false;
				// When the player is close and fast, the cap matches the player's speed so this
				// car keeps pace.
				maxSpeed = main.vehicle.rigidbody.velocity.magnitude;
			}
			else
			{
				near_player = false;
				maxSpeed = 150;
			}
			
			if(main.win_or_fail)
			{
				// A zero cap stops the car only in the straight tier; the turning tiers still cap
				// at 15 and 10.
				maxSpeed = 0;
				carController.brake = 0;
			}
				
			//Check if any obstacle is in front of car.
			if(near_player)
			{
				// A left hit adds 0.05 (steer right), a right hit adds -0.05; away from the player
				// avoid_steer keeps its last value.
				if (avoid_Left)
					avoid_steer = 0.05f;
				else if (avoid_Right)
					avoid_steer = -0.05f;
				else
					avoid_steer = 0;				
			}
		}
			
	}

	void CheckInFront() {
		//Here I'm using Raycasts for Front Sight.
		//You can also use SphereCast, with slight changes to code.
		//Following Raycast is for obstacle infront of car.
		Vector3 front = ray_F.TransformDirection(Vector3.forward);
		// Hits within 4 units count only while the car moves, so a stopped car reports no obstacle
		// and shows no stop lights.
		if (Physics.Raycast(ray_F.position, front, 4f, myLayerMask)) {
			if (rigidbody.velocity.magnitude > 0) { //only if car is moving.
				obstacle_Front = true;
			} else {
				obstacle_Front = false;
			}
		} else {
			obstacle_Front = false;
		}
		Debug.DrawRay(ray_F.position, front * 4f, Color.green);
		
		//This Raycast is facing towards (backward then front) the left corner.
		//This is to check that car shouldn't bump with the left wall.
		if (Physics.Raycast(ray_FL.position, Quaternion.AngleAxis(-20f, ray_FL.up)  *  ray_FL.forward, 4f, myLayerMask)) {
			if (rigidbody.velocity.magnitude > 0) {
				avoid_Left = true;
			} else {
				avoid_Left = false;
			}
		} else {
			avoid_Left = false;
		}
		Debug.DrawRay(ray_FL.position, Quaternion.AngleAxis(-20f, ray_FL.up) * ray_FL.forward * 4f, Color.green);
		
		//This Raycast is facing towards (backward then front) the right corner.
		//This is to check that car shouldn't bump with the right wall.
		if (Physics.Raycast(ray_FR.position, Quaternion.AngleAxis(20f, ray_FR.up)  *ray_FR.forward, 4f, myLayerMask)) {
			if (rigidbody.velocity.magnitude > 0) {
				avoid_Right = true;
			} else {
				avoid_Right = false;
			}
		} else {
			avoid_Right = false;
		}
		Debug.DrawRay(ray_FR.position, Quaternion.AngleAxis(20f, ray_FR.up) * ray_FR.forward * 4f, Color.green);

		if (obstacle_Front)
			StopLights(true);
		else
			StopLights(false);
	}

	//This function is used to navigate between waypoints.
	void NavigateTowardsWaypoint() {
		Vector3 relativeVector = new Vector3();
		// The target is flattened to the car's height so only the horizontal bearing counts; x
		// over magnitude is its sine, e.g. 3 right and 4 ahead gives 0.6.
		if (waypoints != null && currentWaypoint < waypoints.Length)
			relativeVector = transform.InverseTransformPoint(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z);
		else
			return;
		//relativeVector is a partial vector of the current waypoint (inside Array) and current car position.
		carController.steerVal = relativeVector.x / relativeVector.magnitude  +  avoid_steer;
		//The car will drive through the waypoint within range, therefore, to get the car closer
		//to the center of the road you should put multiple waypoints (1,2,3..etc) 
		if (relativeVector.magnitude < 1f) {
			// Within 1 unit the next waypoint is taken; past the last one the method returns and
			// steerVal keeps its last value.
			currentWaypoint++; //Increment value to go through each waypoint.
		}
	}

	//Do override the Max speed of a car
	void SetCarMaxSpeed(float ms) {
		// Mathf.Lerp clamps t to 1, so the speed becomes exactly ms in the same direction; e.g. 25
		// with ms 15 gives 15.
		Vector3 carSpeed = rigidbody.velocity.normalized;
		carSpeed = carSpeed * (Mathf.Lerp(rigidbody.velocity.magnitude, ms, 2.5f));
		rigidbody.velocity = carSpeed;
	}

	Transform[] GetWaypoints(Transform wc)
	{
		// Children are taken in hierarchy order, which becomes the route order.
		Transform[] tr = new Transform[wc.childCount];
		int i =0;
		foreach(Transform t in wc)
			tr[i++] = t;
		
		return tr;
	}
	
	
	public void Lights(bool on)
	{
		lights = on;
		farL.SetActive(on);
		farR.SetActive(on);
		poz_spate0.SetActive(on);
		poz_spate1.SetActive(on);
		
	}
	
	void StopLights(bool on)
	{
		stop0.SetActive(on);
		stop1.SetActive(on);
	}
	
}
