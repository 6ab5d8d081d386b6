using UnityEngine;

/// <summary>
/// Runs a map level: places the chosen bus on the chosen route, starts the traffic, the escort and the
/// police, and answers the HUD, the pause menu and the end of the route.
/// </summary>
public class MainGameplay : MonoBehaviour {

	public static bool paused;

	[HideInInspector]
	public bool go;
	[HideInInspector]
	public VehicleController vController;
	[HideInInspector]
	public Vehicle vehicle;
	public CameraControl main_camera;
	public Popup popup;

	public Route[] routes;
	public City city;
	public EscortCar escort_car;
	public Transform escort_waypoints;
	public PoliceCar police_car;
	public Transform police_waypoints;

	[HideInInspector]
	public int tot_mistakes;
	[HideInInspector]
	public bool bad_action;
	[HideInInspector]
	public bool win_or_fail;
	[HideInInspector]
	public int xp_points;
	[HideInInspector]
	public string mp_room_id = "";

	//HUD
	public GameObject pause_menu;
	public GameObject steer_buttons;
	public GameObject steering_wheel;
	public GameObject auto_gear_buttons;
	public GameObject manual_gear_buttons;
	public GameObject[] headlight_indicators;
	public GameObject tutorial;
	public GameObject[] tutorial_pages;
	public GameObject win_panel;
	public GameObject fail_panel;
	public UILabel win_fail_label;
	public GameObject players_panel;
	public PlayerGUI player_gui;

	private int driving_mode;
	private int tutorial_page;

	void Start () {
		// The pause menu's way out to the main menu leaves the time stopped.
		paused = false;
		Time.timeScale = 1;
		InputController.RestartPressed();

		for(int i=0; i<routes.Length; i++)
			routes[i].gameObject.SetActive(i == Level.route);
		Transform start = routes[Level.route].transform;

		GameObject bus = (GameObject)Instantiate(Resources.Load("Vehicles/bus" + Level.GetVehicle()), start.position, start.rotation);
		vehicle = bus.GetComponent<Vehicle>();
		vehicle.main = this;
		vController = bus.GetComponent<VehicleController>();
		main_camera.Target = bus.transform;
		// The top and second interior views are points of the bus, which the scene can't reference.
		CarCameras cams = bus.GetComponent<CarCameras>();
		main_camera.top_camera = cams.topCamera;
		main_camera.interior_camera2 = cams.interiorCamera2;

		for(int i=0; i<city.waypoints.Length; i++)
		{
			DrawWaypoints w = city.waypoints[i];
			gameObject.AddComponent<AI_Traffic>().Go(w.gameObject, bus, city.spawn_minDist, city.spawn_maxDist, w.closed, w.Highway, w.max_cars, false, city.headlights_on);
		}
		if(escort_car != null)
			escort_car.Initiate(this, escort_waypoints, 0, bus.transform, city.headlights_on);
		if(police_car != null)
			police_car.Initiate(this, police_waypoints, 0, bus.transform, city.headlights_on);

		DrivingModeSet();
		if(Level.GetAutoStartEngine() == 1)
			StartEngine();
	}

	void Update () {
		// Tilt steering.
		if(driving_mode == 0 && !paused)
			vController.steer = Mathf.Clamp(Input.acceleration.x * Level.GetSensitivity(), -1, 1);
	}

	public void StartEngine () {
		vController.engine_on = !vController.engine_on;
		go = vController.engine_on;
		if(!go)
			vController.gas = 0;
	}

	public void AutoGearSwitch (int dir) {
		if(!vController.manual)
			vController.gear = dir;
	}

	public void Pause (bool p) {
		// An ended run keeps its win or fail panel; the pause menu's restart would replay a moved-on route.
		if(p && win_or_fail)
			return;
		paused = p;
		pause_menu.SetActive(p);
		Time.timeScale = p ? 0 : 1;
	}

	public void DrivingModeSet () {
		driving_mode = Level.GetDrivingMode();
		steer_buttons.SetActive(driving_mode == 1);
		steering_wheel.SetActive(driving_mode == 2);
		vController.steer = 0;

		auto_gear_buttons.SetActive(Level.GetGear() == 0);
		manual_gear_buttons.SetActive(Level.GetGear() == 1);
	}

	public void TurnSignals (int dir) {
		if(dir == -1)
		{
			vehicle.blinking_left = !vehicle.blinking_left;
			vehicle.blinking_right = false;
		}
		else
		{
			vehicle.blinking_right = !vehicle.blinking_right;
			vehicle.blinking_left = false;
		}
	}

	public void HeadlightsPhase (int phase) {
		for(int i=0; i<headlight_indicators.Length; i++)
			headlight_indicators[i].SetActive(i == phase);
	}

	public void Tutorial (bool skip) {
		tutorial_pages[tutorial_page].SetActive(false);
		tutorial_page++;
		if(skip || tutorial_page >= tutorial_pages.Length)
			tutorial.SetActive(false);
		else
			tutorial_pages[tutorial_page].SetActive(true);
	}

	public void ShowMultiplayerStats () {
		players_panel.SetActive(!players_panel.activeSelf);
		player_gui.xps.text = xp_points + " XP";
	}

	/// <summary>
	/// Ends the run once. A single-player win marks the route done, opens the next one and adds the XP.
	/// </summary>
	public void WinFail (bool win, string msg) {
		if(win_or_fail)
			return;
		win_or_fail = true;

		if(win)
			win_panel.SetActive(true);
		else
			fail_panel.SetActive(true);
		win_fail_label.text = msg;

		if(win && Level.multiplayer == 0)
		{
			Level.SetRoutesInfo(Level.map, Level.route, 2);
			if(routes[Level.route].last_route_on_map)
			{
				// The next-level button adds one to the route, so it starts the next map at route 0, or
				// this map again after the last one.
				if(Application.CanStreamedLevelBeLoaded("Map" + (Level.map + 1)))
					Level.map++;
				Level.route = -1;
			}
			if(Level.GetRoutesInfo(Level.map, Level.route + 1) == 0)
				Level.SetRoutesInfo(Level.map, Level.route + 1, 1);
			Level.SetTotalXP(Level.GetTotalXP() + xp_points);
		}
	}
}
