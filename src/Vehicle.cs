/*
 * Takes commands and switches the bus's lights, doors, wipers, horn, mirrors and rain by
 * activating child objects or playing their animation and sound. Its triggers record the bus stop
 * it stands in, mark lanes occupied, warn on red lights and start railway crossings. Opening the
 * doors while nearly standing at a stop not yet served lets riders off. At a final stop that ends
 * the run through main.WinFail. At any other stop the stop's passengers are handed the bus, and
 * the AddPassengerSitDown calls count them until all have sat.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The player's bus: its lights, doors, wipers, horn and mirrors, and the passengers it takes on and
/// lets off at the bus stops.
/// </summary>
public class Vehicle : MonoBehaviour {

	[HideInInspector]
	public MainGameplay main;

	public Transform[] passenger_steps;
	public Transform stop_view;
	public Door[] doors;

	public GameObject[] stop_lights;
	public GameObject[] low_beams;
	public GameObject[] high_beams;
	public GameObject[] blinkers_left;
	public GameObject[] blinkers_right;
	public Animation wipers;
	public string wipers_anim = "wipers";
	public AudioSource horn;
	public GameObject mirrors;
	public GameObject rain;

	[HideInInspector]
	public bool blinking_left;
	[HideInInspector]
	public bool blinking_right;
	/// <summary>
	/// Hazards light both sides, whatever the turn signals say.
	/// </summary>
	private bool hazards;
	private float last_update_blinkers;

	private int headlights_phase;
	private bool wipers_on;
	private bool doors_opened;

	/// <summary>
	/// The stop whose trigger the bus is in, or null. OnTriggerEnter sets it and OnTriggerExit
	/// clears it.
	/// </summary>
	private BusStop bus_stop;
	/// <summary>
	/// The last stop BusDoors served, kept so the same stop can't be served twice in a row.
	/// </summary>
	private BusStop served_stop;
	/// <summary>
	/// Passengers on board. boarding and seated count the current stop's sit-downs, and stop_xp
	/// holds their XP.
	/// </summary>
	private int riders;
	private int boarding;
	private int seated;
	private int stop_xp;

	public void StopLights(bool on)
	{
		for(int i=0; i<stop_lights.Length; i++)
			stop_lights[i].SetActive(on);
	}

	/// <summary>
	/// Steps off, low, high, off and returns the new phase.
	/// </summary>
	public int HeadlightSwitch()
	{
		headlights_phase = (headlights_phase + 1) % 3;
		for(int i=0; i<low_beams.Length; i++)
			low_beams[i].SetActive(headlights_phase == 1);
		for(int i=0; i<high_beams.Length; i++)
			high_beams[i].SetActive(headlights_phase == 2);
		// The returned phase is the index MainGameplay.HeadlightsPhase uses to pick its indicator.
		return headlights_phase;
	}

	public void Hazards()
	{
		hazards = !hazards;
	}

	public void WiperSwitch()
	{
		wipers_on = !wipers_on;
		if(wipers_on)
			wipers.Play(wipers_anim);
		else
			wipers.Stop();
	}

	public void Horn(bool on)
	{
		if(on)
			horn.Play();
		else
			horn.Stop();
	}

	public void SwitchMirrors(bool on)
	{
		mirrors.SetActive(on);
	}

	/// <summary>
	/// The rain shows only on a rainy route.
	/// </summary>
	public void SwitchRain(bool on)
	{
		Route.Weather weather = main.routes[Level.route].weather;
		// On other weathers the rain stays off even when on is true.
		rain.SetActive(on && (weather == Route.Weather.day_rainy || weather == Route.Weather.night_rainy));
	}

	public void BusDoors()
	{
		doors_opened = !doors_opened;
		for(int i=0; i<doors.Length; i++)
		{
			if(doors_opened)
				doors[i].Open();
			else
				doors[i].Close();
		}

		// A stop is served once, and only with the bus standing at it.
		if(doors_opened && bus_stop != null && bus_stop != served_stop && main.vController.vehicleSpeed < 1f)
		{
			// Marks the stop served while the bus is still inside it, so closing and reopening the
			// doors there does nothing more.
			served_stop = bus_stop;
			// At a final stop every rider leaves; otherwise the larger half leaves. With 5 riders,
			// 5 - 5/2 = 3 leave and 2 stay. With 0 riders nobody leaves.
			int leaving = bus_stop.final_stop ? riders : riders - riders / 2;
			for(int i=0; i<leaving; i++)
				ExitPassenger();
			riders -= leaving;

			if(bus_stop.final_stop)
			{
				main.WinFail(true, "ROUTE COMPLETE!");
			}
			else
			{
				main.main_camera.BusStopCam(true, stop_view);
				// seated and stop_xp restart for this stop, and the sit-downs count up to
				// boarding.
				boarding = bus_stop.pasageri.Length;
				seated = 0;
				stop_xp = 0;
				bus_stop.PassengersGo(this);
			}
		}
	}

	void ExitPassenger()
	{
		// Each leaving rider comes from the "exitpass" pool at passenger_steps[3], so the steps
		// array needs at least four points.
		Transform t = PoolManager.Pools["exitpass"].Spawn("exitpass", passenger_steps[3].position, transform.rotation);
		Pasager p = t.GetComponent<Pasager>();
		p.exit_bus = true;
		// Back along the steps, from the seat out of the door.
		for(int i=0; i<4; i++)
			p.path_points[i].position = passenger_steps[3 - i].position;
		p.ExitBus();
	}

	public void AddPassengerSitDown(int type)
	{
		// Type 0 gives 100 XP, type 1 gives 150 and type 2 gives 200. Each amount adds to both
		// this stop's total and main's run total.
		int xp = 100 + 50 * type;
		seated++;
		riders++;
		stop_xp += xp;
		main.xp_points += xp;

		// The sit-down that reaches boarding closes the stop view and shows the stop's total; for
		// example, three type-0 riders show "+300 XP".
		if(seated == boarding)
		{
			main.main_camera.BusStopCam(false, stop_view);
			main.popup.Go("+" + stop_xp + " XP", 1);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the first match is handled: a bus stop, then a lane, then the red-light tag, then
		// the railway tag.
		BusStop stop = other.GetComponent<BusStop>();
		Lane lane = other.GetComponent<Lane>();
		if(stop != null)
		{
			bus_stop = stop;
		}
		else if(lane != null)
		{
			lane.occupied = true;
		}
		else if(other.tag == "semaforOff")
		{
			main.popup.Go("RED LIGHT!", 0);
		}
		else if(other.tag == "caleferata_go" && other.transform.parent != null)
		{
			CaleFerata cf = other.transform.parent.GetComponent<CaleFerata>();
			if(cf != null)
				cf.Initiate();
		}
	}

	void OnTriggerExit(Collider other)
	{
		// The stop is cleared only when the bus leaves that stop's own object, not when it leaves
		// any other trigger.
		if(bus_stop != null && other.gameObject == bus_stop.gameObject)
			bus_stop = null;
		Lane lane = other.GetComponent<Lane>();
		if(lane != null)
			lane.occupied = false;
	}

	/// <summary>
	/// Turn signals and hazards blink as the traffic cars' do.
	/// </summary>
	void LateUpdate()
	{
		// In each 0.75 s cycle the blinkers are dark for the first 0.35 s and lit for the
		// remaining 0.4 s.
		bool lit = Time.time - last_update_blinkers > 0.35f;
		for(int i=0; i<blinkers_left.Length; i++)
			blinkers_left[i].SetActive((hazards || blinking_left) && lit);
		for(int i=0; i<blinkers_right.Length; i++)
			blinkers_right[i].SetActive((hazards || blinking_right) && lit);

		// Resetting after the lights are set leaves them lit on the frame that reaches 0.75 s.
		if(Time.time - last_update_blinkers >= 0.75f)
			last_update_blinkers = Time.time;
	}
}
