// The game's levels as its scene files would lay them out: "LoadGameplay", "MainMenu" and the maps
// "Map0" to "Map2" (one layout, loaded on top of "LoadGameplay").
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using static Scene;

static class Levels
{
	public static void Register()
	{
		Prefabs.Make();
		Host.RegisterLevel("LoadGameplay", Loader);
		Host.RegisterLevel("MainMenu", Menu);
		for (int m = 0; m < 3; m++)
		{
			int id = m;
			Host.RegisterLevel("Map" + id, () => Map(id));
		}
	}

	static void Loader()
	{
		MainLoader ml = Obj("MainLoader").AddComponent<MainLoader>();
		ml.prefabs = new List<GameObject>(Prefabs.Decor);
		ml.prefabs2 = new List<GameObject>(Prefabs.Decor2);
		ml.bus_stop = Prefabs.Stop;
		ml.bus_stop_finish = Prefabs.StopFinish;
		ml.bus_stop_mp = Prefabs.StopMp;
	}

	static void Menu()
	{
		MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();

		// The map chooser shows one map at a time, each with its three route buttons.
		MapChooser chooser = Obj("MapChooser").AddComponent<MapChooser>();
		chooser.maps = new GameObject[3];
		for (int m = 0; m < 3; m++)
		{
			GameObject map = chooser.maps[m] = Obj("map_" + m, chooser.gameObject);
			for (int r = 0; r < 3; r++)
			{
				MenuRoute route = Obj("route_" + m + "_" + r, map, 200 * r).AddComponent<MenuRoute>();
				route.map_id = m;
				route.route_id = r;
				route.mainMenu = menu;
				route.locked = Lamp("locked", route.gameObject);
				route.unlocked = Lamp("unlocked", route.gameObject);
				route.done = Lamp("done", route.gameObject);
			}
			map.SetActive(m == 0);
		}
		Button("btn_map_next", chooser.gameObject, chooser.NextMap);
		Button("btn_map_prev", chooser.gameObject, chooser.PrevMap);

		VehicleChooser garage = Obj("VehicleChooser").AddComponent<VehicleChooser>();
		GameObject g = garage.gameObject;
		garage.mainMenu = menu;
		garage.vehicle_spawn_pos = Obj("vehicle_spawn_pos", g, 0, 0, 10, 150).transform;
		garage.vehicle_price = Label("lbl_price", g);
		garage.Panel_BusInfo = Obj("Panel_BusInfo", g);
		garage.val_horsepower = Label("lbl_horsepower", garage.Panel_BusInfo);
		garage.val_torque = Label("lbl_torque", garage.Panel_BusInfo);
		garage.val_maxpassengers = Label("lbl_passengers", garage.Panel_BusInfo);
		Button("btn_bus_next", g, () => garage.ChangeVehicle(true));
		Button("btn_bus_prev", g, () => garage.ChangeVehicle(false));
		garage.btn_select = Button("btn_select", g, garage.SelectVehicle);
		garage.btn_share_unlock = Off(Button("btn_share_unlock", g, garage.FbSharedToUnlock));
		// Stand-in for the store, outside this code: it always answers unpaid, so nothing is bought.
		garage.btn_purchase = Off(Button("btn_purchase", g, () => Debug.Log("store: not paid")));

		Options opt = Obj("Options").AddComponent<Options>();
		GameObject o = opt.gameObject;
		opt.steering_tilt = Lamp("opt_tilt", o);
		opt.steering_buttons = Lamp("opt_buttons", o);
		opt.steering_wheel = Lamp("opt_wheel", o);
		opt.metrics = Label("opt_metrics", o);
		opt.transmission = Label("opt_transmission", o);
		opt.engine_on = Lamp("opt_engine_on", o);
		opt.engine_off = Lamp("opt_engine_off", o);
		GameObject slider = Obj("slider_sensitivity", o);
		opt.sensitivity_slider = slider.AddComponent<UISlider>();
		slider.AddComponent<SliderSensitivity>().slider = opt.sensitivity_slider;
		Button("btn_steer_next", o, () => opt.ChangeSteering(true));
		Button("btn_steer_prev", o, () => opt.ChangeSteering(false));
		Button("btn_metrics", o, () => opt.ChangeMetrics(true));
		Button("btn_transmission", o, () => opt.ChangeGear(true));
		Button("btn_autostart", o, opt.ChangeEngine);

		GameObject lang = Obj("language");
		lang.AddComponent<UIPopupList>().items.Add("English");
		lang.AddComponent<LanguageSelection>();

		GameObject credits = Off(Obj("credits"));
		Label("credits_text", credits, "A bus game");
		UIButtonActivate open = Obj("btn_credits").AddComponent<UIButtonActivate>();
		open.target = credits;
		UIButtonActivate close = Obj("btn_credits_close", credits).AddComponent<UIButtonActivate>();
		close.target = credits;
		close.state = false;
	}

	// A map. The bus starts at the origin heading north (+z) on the main road, x 0 its lane, x -4 the
	// other. Along it: stops at z 45 and 150, the traffic lights at 100 (cross street at z 102), the
	// railway at 200 and the finish stop at 260. The escort starts behind on the other lane; the police
	// laps a block behind the start, out of reach unless the bus backs up about 20 m.
	static void Map(int m)
	{
		// First, so that its Start hides the routes not played before theirs runs.
		MainGameplay main = Obj("MainGameplay").AddComponent<MainGameplay>();
		// What the network side hands a multiplayer game: the joined room.
		if (Level.multiplayer == 1)
			main.mp_room_id = GoogleGPGS.Instance().room;
		main.routes = new Route[3];
		for (int r = 0; r < 3; r++)
		{
			GameObject ro = Obj("route" + r);
			Route route = main.routes[r] = ro.AddComponent<Route>();
			route.last_route_on_map = r == 2;
			route.weather = r == 1 ? Route.Weather.day_rainy : Route.Weather.day_sunny;
			route.stations_time = new[] { 60, 120 };
			Obj("Bus_Stop", ro, 5.5f, 0, 45);
			Obj("Bus_Stop", ro, 5.5f, 0, 150);
			Obj("Bus_Stop_Finish", ro, 5.5f, 0, 260);
		}

		// Loop 0 runs up the main road in the bus's lane and back down a street to the west; loop 1
		// crosses west along the cross street.
		City city = main.city = Obj("City").AddComponent<City>();
		GameObject c = city.gameObject;
		city.headlights_on = m == 2;
		city.spawn_minDist = 20;
		city.spawn_maxDist = 90;
		DrawWaypoints loop0 = Path("traffic_loop0", c, Line(20, true, P(0, -40), P(0, 300), P(-40, 300), P(-40, -40))).AddComponent<DrawWaypoints>();
		loop0.closed = true;
		loop0.max_cars = 4;
		DrawWaypoints loop1 = Path("traffic_loop1", c, Line(20, false, P(150, 102), P(-150, 102))).AddComponent<DrawWaypoints>();
		loop1.max_cars = 3;
		city.waypoints = new[] { loop0, loop1 };
		// Loop 0's cars blink before turning left into the main road behind the start.
		Trigger("blink_left", c, P(-14, -40), 3, 4, "traffic_blinkL");
		Trigger("blink_stop", c, P(0, -26), 4, 3, "traffic_blinkStop");
		// The bus's lane through the crossing; a cross-street car waits just before it while the bus is in it.
		Lane lane = Trigger("lane", c, P(0, 102), 4, 20, "Untagged").AddComponent<Lane>();
		Trigger("lane_check_start", c, P(20, 102), 3, 8, "start_lane_check").AddComponent<CheckLane>().lane = lane;
		Trigger("lane_check_end", c, P(14, 102), 3, 8, "lane_check");
		Trigger("crosswalk", c, P(-70, 102), 2, 8, "traffic_stop_trecere");

		// The traffic lights: part 0 holds the main road, part 1 the cross street.
		Semafor sem = Obj("semafor", null, 0, 0, 100).AddComponent<Semafor>();
		sem.semafoare = new[] { Part(sem, 0, P(-2, -10), 8, 4), Part(sem, 1, P(6, 2), 4, 8) };

		// The railway crossing, the track along x; the bus reaching dont_cross starts it.
		GameObject rail = Obj("CaleFerata", null, 0, 0, 200);
		// Its own trigger lies down the track past the road: a train reaching it has cleared the road.
		Box(rail, 16, 6, 6, true).center = new Vector3(45, 3, 0);
		CaleFerata cf = rail.AddComponent<CaleFerata>();
		cf.dont_cross0 = Trigger("dont_cross0", rail, P(-2, -8), 8, 2, "caleferata_go").collider;
		cf.dont_cross1 = Trigger("dont_cross1", rail, P(-2, 8), 8, 2, "caleferata_go").collider;
		cf.bariera0 = Obj("bariera0", rail, 3, 1, -6).transform;
		cf.bariera1 = Obj("bariera1", rail, -7, 1, 6).transform;
		cf.bariera0.localEulerAngles = cf.bariera1.localEulerAngles = new Vector3(0, 0, 90);
		// The train waits up the track, turned so that its local up runs along it.
		cf.train = Obj("train", rail, -100, 0, 0);
		cf.train.transform.localEulerAngles = new Vector3(0, 0, -90);
		cf.train.tag = "train";
		cf.train.AddComponent<Rigidbody>();
		Box(cf.train, 30, 4, 3);

		Pool("Traffic", Prefabs.Traffic);
		Pool("exitpass", new List<Transform> { Prefabs.ExitPassenger.transform });

		// The escort comes up the other lane from behind and keeps pace with a fast bus.
		main.escort_waypoints = Path("escort_waypoints", null, Line(50, false, P(-4, -20), P(-4, 1000))).transform;
		GameObject e = Prefabs.PatrolCar("escort_car", "Escort", -4, -45, 0);
		main.escort_car = e.AddComponent<EscortCar>();
		Wire(main.escort_car);
		main.escort_car.carController = e.GetComponent<PoliceCarController>();
		main.escort_car.myLayerMask = CarMask;
		// The police laps a block whose near side is 32 m behind the start: corners only, each reached
		// after a long straight, since a car that misses a waypoint by a metre circles back to it.
		List<Vector3> laps = new List<Vector3>();
		for (int i = 0; i < 8; i++)
			laps.AddRange(new[] { P(40, -70), P(40, -32), P(-30, -32), P(-30, -70) });
		main.police_waypoints = Path("police_waypoints", null, laps).transform;
		GameObject pc = Prefabs.PatrolCar("police_car", "Police", 40, -80, 0);
		foreach (string s in new[] { "siren0", "siren1", "siren2", "siren3" })
			Lamp(s, pc);
		main.police_car = pc.AddComponent<PoliceCar>();
		Wire(main.police_car);
		main.police_car.carController = pc.GetComponent<PoliceCarController>();
		main.police_car.myLayerMask = CarMask;

		// Placeholders that FastLoader and FastLoader2 swap for MainLoader's prefabs of those names.
		GameObject fl = Obj("FastLoader");
		fl.AddComponent<FastLoader>();
		Obj("house", fl, 20, 0, 30);
		Obj("house", fl, -20, 0, 70);
		Obj("tree", fl, 12, 0, 10);
		Obj("lamp_post", fl, 8, 0, 60);
		GameObject fl2 = Obj("FastLoader2");
		fl2.AddComponent<FastLoader2>();
		Obj("fence", fl2, 10, 0, 180);
		Obj("bench", fl2, 9, 0, 47);

		TextureChanger tc = Obj("TextureChanger").AddComponent<TextureChanger>();
		tc.asphalt0 = Tex("asphalt_city");
		tc.asphalt1 = Tex("asphalt_country");
		tc.grass0 = Tex("grass_city");
		tc.grass1 = Tex("grass_country");
		tc.asphalt_mats = new[] { Mat("asphalt"), Mat("asphalt_lines") };
		tc.grass_mat = Mat("grass");
		Look(Obj("road", null, 0, 0, 130), tc.asphalt_mats[0]);
		Look(Obj("road_lines", null, 0, 0, 130), tc.asphalt_mats[1]);
		Look(Obj("grass", null, 20, 0, 130), tc.grass_mat);

		Arrow arrow = Obj("Arrow", null, 3, 0, 20).AddComponent<Arrow>();
		arrow.arrow_white = Mat("arrow_white");
		arrow.arrow_red = Mat("arrow_red");
		arrow.arrows = new GameObject[3];
		for (int i = 0; i < 3; i++)
			Look(arrow.arrows[i] = Obj("arrow" + i, arrow.gameObject, 0, 0, 2 * i), arrow.arrow_white);

		Hud(main);

		GameObject cam = Obj("main_camera", null, 0, 5, -15);
		CameraControl cc = main.main_camera = cam.AddComponent<CameraControl>();
		cam.AddComponent<CamMouseOrbit>();
		cam.AddComponent<CamInterior>();
		cc.main = main;
		cc.m_camFixed = cam.AddComponent<CamFixed>();
		cc.m_camFixed.enabled = false;
	}

	static SemaforPart Part(Semafor sem, int i, Vector3 pos, float sx, float sz)
	{
		SemaforPart p = Trigger("semafor_part" + i, sem.gameObject, pos, sx, sz, "semaforOn").AddComponent<SemaforPart>();
		p.greens = new[] { Signal(p, "sem" + i + "_green") };
		p.yellows = new[] { Signal(p, "sem" + i + "_yellow") };
		p.reds = new[] { Signal(p, "sem" + i + "_red") };
		return p;
	}

	static VehicleLight Signal(Component parent, string name)
	{
		VehicleLight l = Obj(name, parent.gameObject).AddComponent<VehicleLight>();
		l.lamp_light = Lamp("lamp_light", l.gameObject);
		return l;
	}

	static void Pool(string name, List<Transform> prefabs)
	{
		SpawnPool p = Obj("pool_" + name).AddComponent<SpawnPool>();
		p.poolName = name;
		p.prefabs = new List<Transform>(prefabs);
	}

	// The HUD, its panels, the steering wheel and the popup.
	static void Hud(MainGameplay main)
	{
		GameObject hud = Obj("HUD");
		Scene.Hud(main, hud, "btn_gas:accelerate", "btn_brake:brake", "btn_engine:start_engine", "btn_doors:bus_doors",
			"btn_pause:pause", "btn_camera:camera", "btn_blink_left:blink_left", "btn_blink_right:blink_right",
			"btn_lights:lights_switch", "btn_wipers:wipers", "btn_horn:horn", "btn_hazards:hazards", "btn_mp_players:mp_show_players");
		Scene.Hud(main, main.steer_buttons = Obj("steer_buttons", hud), "btn_left:steer_left", "btn_right:steer_right");
		Scene.Hud(main, main.auto_gear_buttons = Obj("auto_gear_buttons", hud), "btn_drive:gear_drive", "btn_reverse:gear_reverse");
		main.manual_gear_buttons = Obj("manual_gear_buttons", hud);
		Transform knob = Obj("gear_knob", main.manual_gear_buttons, 0, 0.2f, 0).transform;
		foreach (InputController ic in Scene.Hud(main, main.manual_gear_buttons, "btn_gear_up:gear_up", "btn_gear_down:gear_down"))
			ic.gear_knob = knob;
		Scene.Hud(main, main.pause_menu = Off(Obj("pause_menu", hud)), "btn_resume:pause_btn_resume", "btn_restart:pause_btn_restart",
			"btn_mainmenu:pause_btn_mainmenu", "btn_mode_tilt:options_tilt", "btn_mode_buttons:options_buttons",
			"btn_mode_wheel:options_wheels", "btn_share_google:share_google", "btn_share_facebook:share_facebook");
		main.tutorial = Obj("tutorial", hud);
		main.tutorial_pages = new[] { Obj("tut_page0", main.tutorial), Lamp("tut_page1", main.tutorial), Lamp("tut_page2", main.tutorial) };
		Scene.Hud(main, main.tutorial, "btn_tut_skip:tut_skip", "btn_tut_next:tut_next");
		Scene.Hud(main, main.win_panel = Off(Obj("win_panel", hud)), "btn_nextlevel:wf_btn_nextlevel", "btn_win_menu:pause_btn_mainmenu");
		Scene.Hud(main, main.fail_panel = Off(Obj("fail_panel", hud)), "btn_retry:pause_btn_restart", "btn_fail_menu:pause_btn_mainmenu");
		main.win_fail_label = Label("win_fail_label", hud);
		main.players_panel = Off(Obj("players_panel", hud));
		main.player_gui = Obj("player0", main.players_panel).AddComponent<PlayerGUI>();
		main.player_gui.name = Label("player_name", main.player_gui.gameObject, "Player");
		main.player_gui.xps = Label("player_xp", main.player_gui.gameObject);
		GameObject lights = Obj("headlight_indicators", hud);
		main.headlight_indicators = new[] { Obj("headlights_off", lights), Lamp("headlights_low", lights), Lamp("headlights_high", lights) };

		main.steering_wheel = Lamp("steering_wheel", hud);
		TouchSteeringWheel wheel = main.steering_wheel.AddComponent<TouchSteeringWheel>();
		wheel.main = main;
		wheel.wheelTexture = Tex("steering_wheel");

		Popup popup = main.popup = Obj("Popup", hud).AddComponent<Popup>();
		popup.main = main;
		popup.popup = Label("popup_label", popup.gameObject);
		popup.popup.gameObject.SetActive(false);
		popup.popup.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		popup.green = new Color(0.2f, 0.9f, 0.2f);
		popup.red = new Color(0.9f, 0.1f, 0.1f);
		popup.blue = new Color(0.2f, 0.5f, 1);
	}
}
