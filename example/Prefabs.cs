// The project's prefabs, built once as assets: the garage and playable buses (Resources), MainLoader's
// decor and bus stops, the traffic cars and the passenger that gets off the bus (pools).
using System.Collections.Generic;
using UnityEngine;
using SWS;
using static Scene;

static class Prefabs
{
	/// <summary>
	/// Levels.Loader copies these into MainLoader's prefabs and prefabs2, and each model's name
	/// matches a placeholder name that Levels.Map puts under FastLoader or FastLoader2.
	/// </summary>
	public static readonly List<GameObject> Decor = new List<GameObject>(), Decor2 = new List<GameObject>();
	public static readonly List<Transform> Traffic = new List<Transform>();
	/// <summary>
	/// Levels.Loader hands the three stops to MainLoader, and Levels.Map makes ExitPassenger the
	/// only prefab of the "exitpass" pool.
	/// </summary>
	public static GameObject Stop, StopFinish, StopMp, ExitPassenger;

	/// <summary>
	/// Calling this again would add a second set of entries, because the lists are never cleared;
	/// Game.Start avoids that by running Levels.Register only once.
	/// </summary>
	public static void Make()
	{
		for (int i = 0; i < 17; i++)
		{
			// Each pass gets its own copy so each lambda keeps its own number whenever it runs.
			// All lambdas would share the loop's i.
			int n = i;
			Host.RegisterResource("VehiclesGarage/bus" + n, Host.Prefab(() => GarageBus(n)));
			Host.RegisterResource("Vehicles/bus" + n, Host.Prefab(() => Bus(n)));
		}
		// A foreach variable is fresh on each pass, so no copy is needed here.
		foreach (string d in new[] { "house", "tree", "lamp_post" })
			Decor.Add(Host.Prefab(() => Model(d)));
		foreach (string d in new[] { "fence", "bench" })
			Decor2.Add(Host.Prefab(() => Model(d)));
		Stop = Host.Prefab(() => BusStop("bus_stop", false));
		StopFinish = Host.Prefab(() => BusStop("bus_stop_finish", true));
		StopMp = Host.Prefab(() => BusStop("bus_stop_mp", false));
		// Numbers 0 to 10 give eleven cars; Car builds number 10 as the longer van.
		for (int i = 0; i < 11; i++)
		{
			int n = i;
			Traffic.Add(Host.Prefab(() => Car(n)).transform);
		}
		ExitPassenger = Host.Prefab(Exit);
	}

	static GameObject Model(string name)
	{
		GameObject go = Obj(name);
		Obj(name + "_model", go);
		return go;
	}

	static GameObject GarageBus(int i)
	{
		GameObject bus = Obj("bus" + i);
		Obj("body", bus);
		ShowroomVehicle s = bus.AddComponent<ShowroomVehicle>();
		// For example, bus 0 has 220 horsepower, 900 torque and 30 seats, and bus 16 has 540, 1700
		// and 30 + 5 × 4 = 50; seat counts repeat every six buses.
		s.horsepower = 220 + 20 * i;
		s.torque = 900 + 50 * i;
		s.max_passengers = 30 + 5 * (i % 6);
		return bus;
	}

	static GameObject Bus(int i)
	{
		GameObject bus = Obj("bus" + i);
		bus.tag = "Car";
		// The bus is on the Cars layer, so the front rays that use CarMask can see it.
		bus.layer = Cars;
		bus.AddComponent<Rigidbody>().mass = 12000;
		Box(bus, 2.6f, 3.2f, 12);
		bus.AddComponent<VehicleController>();
		Vehicle v = bus.AddComponent<Vehicle>();
		// Step 0 is outside the front door, step 3 inside by the seats.
		v.passenger_steps = new[] { Obj("step0", bus, 2.4f, 0, 4.5f).transform, Obj("step1", bus, 1, 0.4f, 4.5f).transform,
			Obj("step2", bus, 0.3f, 0.8f, 3.5f).transform, Obj("step3", bus, 0, 0.8f, 1).transform };
		v.stop_view = Obj("stop_view", bus, 8, 3, 12, 215).transform;
		Door front = Obj("door_front", bus, 1.3f, 1, 4.5f).AddComponent<Door>();
		Door rear = Obj("door_rear", bus, 1.3f, 1, -1.5f).AddComponent<Door>();
		// Only the rear door sets an angle; the front door keeps whatever Door sets by default.
		rear.open_degrees = 90;
		v.doors = new[] { front, rear };
		v.stop_lights = new[] { Lamp("stop_light_L", bus), Lamp("stop_light_R", bus) };
		v.low_beams = new[] { Lamp("low_beam_L", bus), Lamp("low_beam_R", bus) };
		v.high_beams = new[] { Lamp("high_beam_L", bus), Lamp("high_beam_R", bus) };
		v.blinkers_left = new[] { Lamp("blinker_FL", bus), Lamp("blinker_RL", bus) };
		v.blinkers_right = new[] { Lamp("blinker_FR", bus), Lamp("blinker_RR", bus) };
		v.wipers = Obj("wipers", bus, 0, 2, 6).AddComponent<Animation>();
		v.horn = Obj("horn", bus, 0, 1, 6).AddComponent<AudioSource>();
		v.mirrors = Lamp("mirrors", bus);
		v.rain = Lamp("rain", bus);

		CarCameras c = bus.AddComponent<CarCameras>();
		c.needs_interior_change = true;
		c.needs_human_hide = true;
		// The interior starts hidden and the exterior shown.
		c.interiorMesh = Off(Obj("interior", bus));
		c.exteriorMesh = Obj("exterior", bus);
		c.human_mesh = Obj("driver", bus, -0.6f, 1.2f, 5);
		c.interiorCamera = Obj("cam_interior", bus, -0.6f, 2.2f, 5).transform;
		c.topCamera = Obj("cam_top", bus, 0, 25, -8).transform;
		c.topCamera.localEulerAngles = new Vector3(70, 0, 0);
		c.interiorCamera2 = Obj("cam_interior2", bus, 0.8f, 2.6f, -5).transform;
		c.CameraLookAtPoint = Obj("cam_look_at", bus, 0, 1.5f, 0).transform;
		c.viewDistance = 16;
		c.viewHeight = 4;
		c.viewMinDistance = 10;
		c.viewMinHeight = 5;
		return bus;
	}

	// A stop by the road with seven waiting passengers; its trigger reaches over the bus's lane.
	static GameObject BusStop(string name, bool final)
	{
		GameObject stop = Obj(name);
		// The box runs from x -10 to 2 and from z -12 to 12 around the stop. Levels.Map places
		// stops at x 5.5, so it covers about x -4.5 to 7.5, which takes in both lanes.
		Box(stop, 12, 4, 24, true).center = new Vector3(-4, 2, 0);
		BusStop bs = stop.AddComponent<BusStop>();
		bs.final_stop = final;
		bs.glow = Obj("glow", stop);
		GameObject paths = Obj("paths", stop);
		bs.pasageri = new Pasager[7];
		for (int i = 0; i < 7; i++)
		{
			// The passengers alternate between x 1 and x 2 and are spaced 2 m apart from z -6 to
			// 6; passenger 3, for example, stands at (2, 0).
			float x = 1 + i % 2, z = 2 * i - 6;
			GameObject go = Obj("pasager" + i, stop, x, 0, z);
			Pasager p = bs.pasageri[i] = go.AddComponent<Pasager>();
			p.tip_pasager = i % 3;
			p.anim = go.AddComponent<Animation>();
			p.path_follow = go.AddComponent<splineMove>();
			p.path_follow.speed = 4;
			// Point 0 is where the passenger stands; BusStop moves 1 to 4 onto the bus's steps.
			p.path_points = new Transform[5];
			for (int k = 0; k < 5; k++)
				p.path_points[k] = Obj("point" + i + "_" + k, paths, x - 1.5f * k, 0, z).transform;
			p.path_follow.waypoints = p.path_points;
		}
		return stop;
	}

	// A rider getting off: the walker follows four points that are beside it, not under it.
	static GameObject Exit()
	{
		GameObject ex = Obj("exitpass");
		Pasager p = ex.AddComponent<Pasager>();
		p.exit_bus = true;
		GameObject walker = Obj("walker", ex);
		p.anim = walker.AddComponent<Animation>();
		p.path_follow = walker.AddComponent<splineMove>();
		p.path_points = new Transform[4];
		for (int k = 0; k < 4; k++)
			p.path_points[k] = Obj("point" + k, ex, 0, 0, k).transform;
		p.path_follow.waypoints = p.path_points;
		return ex;
	}

	// Traffic car i; the last one is a van.
	static GameObject Car(int i)
	{
		GameObject car = Obj("traffic" + i);
		car.tag = "Traffic";
		car.layer = Cars;
		car.AddComponent<Rigidbody>();
		// The van's box is 7 m long and the others' 4.4 m; the ray points below sit 0.2 m inside
		// the nose.
		float half = i == 10 ? 3.5f : 2.2f;
		Box(car, 2, 1.6f, 2 * half);
		MeshRenderer body = Look(Obj("body", car), Mat("car_paint"));
		Obj("shadow", car, 0, 8.25f, 0).AddComponent<BlobShadowController>();
		foreach (string w in new[] { "wheel_fl", "wheel_fr", "wheel_rl", "wheel_rr" })
			Obj(w, car);
		Obj("ray_F", car, 0, 0.8f, half - 0.2f);
		Obj("ray_FL", car, -0.8f, 0.8f, half - 0.2f);
		Obj("ray_FR", car, 0.8f, 0.8f, half - 0.2f);
		foreach (string l in new[] { "farL", "farR", "poz_spate0", "poz_spate1", "stop0", "stop1" })
			Lamp(l, car);
		AI_Car ai = car.AddComponent<AI_Car>();
		// Wire finds children by name, so it must run after all the named children exist. The
		// blinkers are assigned by hand instead.
		Wire(ai);
		ai.main_renderer = ai.car_color = body;
		ai.myLayerMask = CarMask;
		ai.blinkers_left = new[] { Lamp("blinker_FL", car), Lamp("blinker_RL", car) };
		ai.blinkers_right = new[] { Lamp("blinker_FR", car), Lamp("blinker_RR", car) };
		return car;
	}

	// The body the escort and the police car share: physics, the coll child, lights and front rays.
	public static GameObject PatrolCar(string name, string tag, float x, float z, float rotY)
	{
		// Levels.Map adds the escort or police script and calls Wire after this returns.
		GameObject car = Obj(name, null, x, 0, z, rotY);
		car.tag = tag;
		car.layer = Cars;
		car.AddComponent<Rigidbody>();
		Box(car, 2, 1.6f, 4.6f);
		car.AddComponent<PoliceCarController>();
		// Coll sits at the front edge, since the body's half length is 2.3 m.
		Box(Obj("coll", car, 0, 0.2f, 2.1f), 1.8f, 0.6f, 0.4f);
		Obj("ray_F", car, 0, 1, 2.1f);
		Obj("ray_FL", car, -0.8f, 1, 2.1f);
		Obj("ray_FR", car, 0.8f, 1, 2.1f);
		foreach (string l in new[] { "farL", "farR", "poz_spate0", "poz_spate1", "stop0", "stop1" })
			Lamp(l, car);
		return car;
	}
}
