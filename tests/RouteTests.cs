/*
 * Plays routes on the map levels and checks the rules for stops, passengers and XP, winning and
 * failing, traffic and its lights, the rail crossing, the escort and police cars, popups and the
 * arrow. Many facts place the bus by setting transform.position and waiting 0.1 s so the triggers
 * there can act, instead of driving there. The helpers at the end read state from named objects:
 * active cars in pool_Traffic, passengers in pool_exitpass, lamps and tags of the lights, and each
 * new text a popup label shows, sampled 60 times per second.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class RouteTests
{
	[Fact]
	public void AStopKeepsThreeOfSevenWhoBoardOnceForTheirXpAndGetOffAtTheNextStop()
	{
		MainGameplay g = Drive();
		BusStop stop = Get<BusStop>("Bus_Stop");
		// Only the stop's active passengers count here. The expected XP is 100 plus 50 per
		// passenger type; a type 0 and two type 1 passengers give 100 + 150 + 150 = 400.
		Assert.Equal(3, stop.GetComponentsInChildren<Pasager>().Length);
		int xp = 0;
		foreach (Pasager p in stop.pasageri)
			xp += 100 + 50 * p.tip_pasager;
		// 4.6 s of gas and 2.5 s of braking bring the bus to rest at the stop before the doors
		// open; the popup must show the sum in green within 8 s.
		Do("tap btn_engine", "hold btn_gas", "wait 4.6", "release btn_gas", "hold btn_brake", "wait 2.5", "tap btn_doors");
		Assert.Equal("+" + xp + " XP" + g.popup.green + ";", Shown(g.popup.popup, 8));
		// Closing and reopening the doors does not pay again: after 3 s xp_points still equals the
		// single sum.
		Do("tap btn_doors", "tap btn_doors", "wait 3");
		Assert.Equal(xp, g.xp_points);
		// Moved to the next stop at z 150, the bus opens its doors and riders get off into
		// pool_exitpass: two are active 0.1 s later and none after 4 s.
		g.vehicle.transform.position = new Vector3(0, 0, 150);
		Do("wait 0.1", "tap btn_doors", "tap btn_doors", "wait 0.1");
		Assert.Equal(2, Riders());
		Do("wait 4");
		Assert.Equal(0, Riders());
	}

	[Fact]
	public void DoorsOpenedAwayFromAStopOrMovingBringNobody()
	{
		MainGameplay g = Drive();
		// Doors opened at the start, and again above speed 1, leave the stop's glow on, so nobody
		// was served. Stopping at the stop and opening the doors turns the glow off.
		Do("tap btn_doors", "tap btn_doors", "tap btn_engine", "hold btn_gas", "wait 5", "tap btn_doors", "wait 0.1");
		Assert.True(g.vController.vehicleSpeed > 1);
		Assert.True(Active("Bus_Stop/glow"));
		Do("release btn_gas", "hold btn_brake", "wait 2.5", "tap btn_doors", "tap btn_doors", "wait 0.1");
		Assert.False(Active("Bus_Stop/glow"));
	}

	[Fact]
	public void InMultiplayerAServedStopIsReplacedAfterThirtySecondsAndAWinKeepsNoProgress()
	{
		Game.Start();
		Do("multiplayer", "tap route_0_0", "wait 0.2");
		MainGameplay g = Get<MainGameplay>("MainGameplay");
		// At z 45 the doors serve a stop. For 29 s no replacement exists, and by 30.5 s a
		// bus_stop_mp clone stands 5.5 to the side at the same z.
		g.vehicle.transform.position = new Vector3(0, 0, 45);
		Do("wait 0.1", "tap btn_doors", "wait 29");
		Assert.Null(Obj("bus_stop_mp(Clone)"));
		Do("wait 1.5");
		Assert.Equal(new Vector3(5.5f, 0, 45), Obj("bus_stop_mp(Clone)").transform.position);
		Assert.Equal(150, Obj("Bus_Stop").transform.position.z);
		g.vehicle.transform.position = new Vector3(0, 0, 260);
		Do("wait 0.1", "tap btn_doors", "tap btn_doors");
		// The final stop at z 260 wins, yet in multiplayer the route stays at 1 and total XP at 0.
		Assert.True(g.win_or_fail);
		Assert.Equal(1, Level.GetRoutesInfo(0, 0));
		Assert.Equal(0, Level.GetTotalXP());
	}

	[Fact]
	public void TheFinalStopWinsOnceAndTheNextLevelPlaysTheRouteItOpened()
	{
		MainGameplay g = At(45);
		// Doors opened at the first stop, 6 s for boarding, then closed.
		Do("tap btn_doors", "wait 6", "tap btn_doors");
		g.vehicle.transform.position = new Vector3(0, 0, 260);
		// Three taps at the final stop still win only once. The later WinFail(false) call keeps
		// the win label and shows no fail panel, and the route becomes 2 while the next one opens
		// at 1.
		Do("wait 0.1", "tap btn_doors", "tap btn_doors", "tap btn_doors");
		g.WinFail(false, "BUSTED!");
		Assert.Equal("ROUTE COMPLETE!", g.win_fail_label.text);
		Assert.False(Active("fail_panel"));
		Assert.Equal(3, Riders());
		Assert.Equal(2, Level.GetRoutesInfo(0, 0));
		Assert.Equal(1, Level.GetRoutesInfo(0, 1));
		Assert.True(g.xp_points > 0);
		Assert.Equal(g.xp_points, Level.GetTotalXP());
		Assert.Contains("Loaded level Map0", Do("tap btn_nextlevel", "wait 0.2"));
		Assert.True(Active("route1") && !Active("route0"));
	}

	[Fact]
	public void TheLastRouteOfAMapOpensTheNextMapAndTheLastMapLoadsNoMissingLevel()
	{
		// Route 2 is the last of map 0, so its final stop opens route 0 of map 1.
		At(260, 0, 2);
		Do("tap btn_doors", "tap btn_pause");
		// The ended run keeps its panel: no pause menu, whose restart would play the route moved on to.
		Assert.False(Active("pause_menu"));
		Assert.Equal(1, Level.GetRoutesInfo(1, 0));
		Assert.Contains("Loaded level Map1", Do("tap btn_nextlevel", "wait 0.2"));
		Assert.True(Active("route0"));
		// On map 2, finishing route 2 has the next level load Map2 again at route 0.
		At(260, 2, 2);
		Do("tap btn_doors");
		Assert.Contains("Loaded level Map2", Do("tap btn_nextlevel", "wait 0.2"));
		Assert.True(Active("route0"));
	}

	[Fact]
	public void TrafficSpawnsAroundTheBusFollowsItsLoopWaitsForRedAndGoesBackWhenFar()
	{
		MainGameplay g = Drive();
		Transform bus = g.vehicle.transform;
		Assert.NotEmpty(Cars());
		foreach (Transform c in Cars())
		{
			// Each active car starts 10 to 50 m from the bus on the city's first waypoint loop.
			Assert.InRange(Vector3.Distance(c.position, bus.position), 10, 50);
			Assert.Equal(g.city.waypoints[0].transform, c.GetComponent<AI_Car>().waypoints[0].parent);
		}
		// After 16 s, one car stands still between z 80 and 88, held at a red light; 7 s later it
		// has passed z 92.
		Do("wait 16");
		Transform held = Cars().Find(c => c.position.z > 80 && c.position.z < 88 && c.rigidbody.velocity.magnitude < 0.5f);
		Assert.NotNull(held);
		Do("wait 7");
		Assert.True(held.position.z > 92);
		// With the bus far away, all cars go back to the pool within 4 s; back at the origin, cars
		// are taken from the pool again.
		bus.position = new Vector3(900, 0, 900);
		Do("wait 4");
		Assert.Empty(Cars());
		// Cars taken from the pool again sit as low as new ones.
		bus.position = Vector3.zero;
		Do("wait 6");
		// Passing true includes inactive cars, so every pooled rigidbody is checked.
		foreach (Rigidbody r in Obj("pool_Traffic").GetComponentsInChildren<Rigidbody>(true))
			Assert.Equal(-0.4f, r.centerOfMass.y, 3);
	}

	[Fact]
	public void AHighwayCarKeepsItsHigherSpeed()
	{
		Drive();
		foreach (Transform c in Cars())
			c.GetComponent<AI_Car>().highway = true;
		Do("wait 3");
		float fastest = 0;
		// After 3 s of run-up, speeds are sampled every 0.25 s for 2 s, and the highest over all
		// cars is kept.
		for (int i = 0; i < 8; i++)
		{
			Do("wait 0.25");
			foreach (Transform c in Cars())
				fastest = Mathf.Max(fastest, c.rigidbody.velocity.magnitude);
		}
		// Here a car held to the city cap of 12 runs at about 21.6, one held to the highway cap of 17 at about 30.6.
		Assert.InRange(fastest, 25, 31);
	}

	[Fact]
	public void TrafficWaitsForTheBusInItsLaneAndGoesOnceItHasLeft()
	{
		At(76);
		// At z 76 with 4.5 s of gas, the bus blocks a lane, so a car waits near z 102 between x 17
		// and 25; after the bus leaves, that car moves below x 17.
		Do("tap btn_engine", "hold btn_gas", "wait 4.5");
		Transform car = Waiting(17, 25);
		Assert.NotNull(car);
		Do("wait 1.5", "release btn_gas", "wait 0.5");
		Assert.True(car.position.x < 17);
	}

	[Fact]
	public void TrafficLightsGiveGreenToEachPartInTurnWithYellowBeforeTheChange()
	{
		Drive();
		// Each part gives green, yellow and red as their first letter or '-', then its tag. Part 0
		// starts green, is yellow at 9.2 s, has swapped with part 1 by 11.2 s and is back to green
		// by 22.2 s.
		Assert.Equal("g--semaforOn --rsemaforOff ", Lights());
		Do("wait 9.2");
		Assert.Equal("-y-semaforOn --rsemaforOff ", Lights());
		Do("wait 2");
		Assert.Equal("--rsemaforOff g--semaforOn ", Lights());
		Do("wait 11");
		Assert.Equal("g--semaforOn --rsemaforOff ", Lights());
	}

	[Fact]
	public void TheBusStartsTheCrossingOnceAndTrafficGoesOnlyAfterTheTrain()
	{
		// The bus at z 186 starts the crossing. After 3 s the stop tag is set, the barrier is near
		// 0 degrees and the train is between x -70 and -50.
		Transform bus = At(186).vehicle.transform;
		CaleFerata cf = Get<CaleFerata>("CaleFerata");
		Do("wait 3");
		Assert.Equal("caleferata_stop", cf.dont_cross0.tag);
		Assert.InRange(cf.bariera1.localEulerAngles.z, 0, 6);
		Assert.InRange(cf.train.transform.position.x, -70, -50);
		// Waits up to 10 s for traffic_go; clear records where the train was at that moment.
		for (int i = 0; i < 100 && !cf.traffic_go; i++)
			Do("wait 0.1");
		Assert.True(cf.bariera1.localEulerAngles.z >= 85);
		// The 30 m train clear of the road (x -6 to 2).
		bool clear = cf.train == null || cf.train.transform.position.x > 17;
		Do("wait 3");
		// The bus leaves to z 150 and comes back to z 186; this second pass must not start the
		// crossing again.
		bus.position = new Vector3(0, 0, 150);
		Do("wait 0.1");
		bus.position = new Vector3(0, 0, 186);
		Do("wait 1");
		Assert.True(cf.traffic_go && cf.dont_cross0.tag == "caleferata_go");
		Assert.True(clear, "traffic let go with the train on the road");
	}

	[Fact]
	public void TheEscortKeepsPaceWithAFastBusWithItsLightsOnAtNight()
	{
		// Map 2 is a night map, where the escort's lights are on. After 10 s of gas the escort is
		// 10 to 15.5 m away, within 0.5 of the bus's speed and in its lane at x -4.
		MainGameplay g = Drive(2);
		Transform e = Obj("escort_car").transform, bus = g.vehicle.transform;
		Assert.True(Active("escort_car/farL"));
		Do("tap btn_engine", "hold btn_gas", "wait 10");
		Assert.InRange(Vector3.Distance(e.position, bus.position), 10, 15.5f);
		Assert.InRange(e.rigidbody.velocity.magnitude - bus.rigidbody.velocity.magnitude, -0.5f, 0.5f);
		Assert.Equal(-4, e.position.x, 2);
	}

	[Fact]
	public void TheEscortSteersAroundASlowBusInItsWay()
	{
		// A bus placed ahead at x -2.5 pushes the escort past x -4.03 within 4 s.
		Drive().vehicle.transform.position = new Vector3(-2.5f, 0, 10);
		Do("wait 4");
		Assert.True(Obj("escort_car").transform.position.x < -4.03f);
	}

	[Fact]
	public void ThePoliceFlashesAndBustsASlowBusOnContactWithNoProgress()
	{
		MainGameplay g = Drive();
		// Reversing for 5.5 s and then braking reaches the police car slowly. Each change of the
		// four siren lamps is recorded over about 1 s, and the regex needs at least three
		// alternations, such as 101001011010.
		Do("tap btn_engine", "tap btn_reverse", "hold btn_gas", "wait 5.5", "release btn_gas", "hold btn_brake");
		string flashes = "";
		for (int i = 0; i < 60; i++)
		{
			string s = "";
			for (int k = 0; k < 4; k++)
				s += Active("police_car/siren" + k) ? 1 : 0;
			if (!flashes.EndsWith(s))
				flashes += s;
			Do("wait 0.0167");
		}
		Assert.Matches("^(1010|0101){3,}$", flashes);
		// 3 s later the contact busts the bus: the fail panel shows, route 0 stays at 1, and no
		// route or XP is gained.
		Do("wait 3");
		Assert.Equal("BUSTED!", g.win_fail_label.text);
		Assert.True(Active("fail_panel"));
		Assert.Equal(1, Level.GetRoutesInfo(0, 0));
		Assert.Equal(0, Level.GetRoutesInfo(0, 1) + Level.GetTotalXP());
	}

	[Fact]
	public void ThePoliceLetsAFastBusGo()
	{
		MainGameplay g = Drive();
		Transform bus = g.vehicle.transform;
		// Placed facing -z at speed 10 with gas held, the bus passes the police car and is not
		// busted.
		bus.position = new Vector3(40, 0, -40);
		bus.eulerAngles = new Vector3(0, 180, 0);
		bus.rigidbody.velocity = new Vector3(0, 0, -10);
		Do("tap btn_engine", "hold btn_gas", "wait 3");
		Assert.True(bus.position.z < Obj("police_car").transform.position.z);
		Assert.False(g.win_or_fail);
	}

	[Fact]
	public void ARedLightCountsAMistakeAndPopupsThatComeMeanwhileFollowInTurn()
	{
		MainGameplay g = Drive();
		// Driving 8 s after a 4.5 s wait runs a red light; a popup queued meanwhile shows after
		// RED LIGHT, in blue.
		Do("wait 4.5", "tap btn_engine", "hold btn_gas", "wait 8");
		g.popup.Go("bonus", 2);
		Assert.Equal("RED LIGHT!" + g.popup.red + ";bonus" + g.popup.blue + ";", Shown(g.popup.popup, 7));
		Assert.Equal(1, g.tot_mistakes);
	}

	[Fact]
	public void TheArrowTurnsRedInTurnAndShadowsStayAboveTheirCars()
	{
		Drive();
		Arrow a = Get<Arrow>("Arrow");
		string red = "";
		for (int i = 0; i < 150; i++)
		{
			// Records which arrow wears the red material, or '-' for none, at each change; the
			// expected order is none, 1, 2, 0, 1, 2.
			char k = "-012"[System.Array.FindIndex(a.arrows, o => o.renderer.material == a.arrow_red) + 1];
			if (!red.EndsWith(k))
				red += k;
			Do("wait 0.0167");
		}
		Assert.Equal("-12012", red);
		foreach (Transform c in Cars())
		{
			Transform s = c.Find("shadow");
			// Each shadow sits 8.246965 above its car and faces straight down, with its up along
			// the car's forward.
			Assert.True(s.position == c.position + Vector3.up * 8.246965f && s.forward == Vector3.down && s.up == c.forward);
		}
	}

	[Fact]
	public void ALowEndDeviceDropsTheTrafficCarsShadows()
	{
		Game.Start();
		// 512 MB of memory counts as low-end, so cars spawn with no shadow child.
		SystemInfo.systemMemorySize = 512;
		Do("tap route_0_0", "wait 0.2");
		Assert.NotEmpty(Cars());
		foreach (Transform c in Cars())
			Assert.Null(c.Find("shadow"));
	}

	static MainGameplay At(float z, int map = 0, int route = 0)
	{
		MainGameplay g = Drive(map, route);
		g.vehicle.transform.position = new Vector3(0, 0, z);
		Do("wait 0.1");
		return g;
	}

	/// <summary>
	/// Counts only the active passengers under pool_exitpass, those who got off.
	/// </summary>
	static int Riders() { return Obj("pool_exitpass").GetComponentsInChildren<Pasager>().Length; }

	static List<Transform> Cars()
	{
		List<Transform> cars = new List<Transform>();
		// Iterating a Transform visits direct children only; activeSelf keeps the cars currently
		// taken from the pool.
		foreach (Transform c in Obj("pool_Traffic").transform)
			if (c.gameObject.activeSelf)
				cars.Add(c);
		return cars;
	}

	static Transform Waiting(float x0, float x1)
	{
		// A car near z 102 within 1 m, between x0 and x1, and nearly still.
		return Cars().Find(c => Mathf.Abs(c.position.z - 102) < 1 && c.position.x > x0 && c.position.x < x1 && c.rigidbody.velocity.magnitude < 0.5f);
	}

	static string Shown(UILabel l, float seconds)
	{
		string seen = "", last = "";
		for (int i = 0; i < seconds * 60; i++)
		{
			// Text plus color each frame; an entry is added only on a change and never for a
			// hidden label, so a text shown again after hiding counts twice.
			string now = l.gameObject.activeSelf ? l.text + l.color + ";" : "";
			if (now != last && now != "")
				seen += now;
			last = now;
			Do("wait 0.0167");
		}
		return seen;
	}

	static string Lights()
	{
		string s = "";
		for (int i = 0; i < 2; i++)
		{
			// Each lamp adds its color's first letter when lit, or '-'.
			foreach (string c in new[] { "green", "yellow", "red" })
				s += Active("sem" + i + "_" + c + "/lamp_light") ? c[0] : '-';
			s += Obj("semafor_part" + i).tag + " ";
		}
		return s;
	}
}
