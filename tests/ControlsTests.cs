/*
 * Plays the game through Play's command strings (tap, hold, release, wait, touch, tilt) and checks
 * how the driving controls, the bus's equipment, the camera views, pause, the tutorial, restart
 * and leaving multiplayer behave. Each fact starts a fresh game with Start or Play.Drive and then
 * reads MainGameplay's vController, vehicle and main_camera, or whether named objects are active.
 * Commands in one fact build on each other, and the wait lengths are tuned to the game's motion,
 * so changing a wait or reordering commands can move the bus past what an assertion expects.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ControlsTests
{
	/// <summary>
	/// Prefix for parts under the spawned bus; it matches only the bus0 clone, so facts that use it
	/// must play vehicle 0.
	/// </summary>
	const string Bus = "bus0(Clone)/";

	/// <summary>
	/// Unlike Play.Drive, sets the driving mode and gear options before the menu starts the level.
	/// The asserts show mode 1 bringing up the steer buttons, mode 2 the steering wheel and gear 1
	/// the manual gear buttons. The 0.2 s wait lets the level load before MainGameplay is looked
	/// up.
	/// </summary>
	static MainGameplay Start(int mode, int gear)
	{
		Game.Start();
		Level.SetDrivingMode(mode);
		Level.SetGear(gear);
		MainMenu.StartGame();
		Do("wait 0.2");
		return Get<MainGameplay>("MainGameplay");
	}

	// Frames out of 40 (2 s) with the object lit.
	static int Lit(string name)
	{
		int n = 0;
		for(int i=0; i<40; i++)
		{
			Do("wait 0.05");
			// A steady light would count 40 and an unlit one 0, so a blinking light falls in
			// between, which the facts check with ranges such as 5 to 35.
			if(Active(Bus + name))
				n++;
		}
		return n;
	}

	static void AtStop()
	{
		// Starts the engine, accelerates for 4.3 s, brakes for 2 s to come to rest and opens the
		// doors; the facts using it expect the stop view to take the camera right after.
		Do("tap btn_engine", "hold btn_gas", "wait 4.3", "release btn_gas", "hold btn_brake", "wait 2", "release btn_brake", "tap btn_doors", "wait 0.1");
	}

	[Fact]
	public void ButtonsDriveSteerBrakeAndReverseTheBusOnlyWithTheEngineOn()
	{
		MainGameplay main = Start(1, 0);
		Transform bus = main.vehicle.transform;
		Assert.True(Active("steer_buttons") && Active("auto_gear_buttons"));
		Assert.False(Active("steering_wheel") || Active("manual_gear_buttons"));
		// Gas is held before the engine is started, so this checks that the gas button does
		// nothing while the engine is off.
		Do("hold btn_gas", "wait 1");
		Assert.True(main.vController.gas == 0 && bus.position.z == 0);
		// The gas button is released first so that the later hold starts a fresh press; the right
		// button is held for 1 s at speed so the heading ends between 5 and 90 degrees.
		Do("release btn_gas", "tap btn_engine", "hold btn_gas", "wait 2", "hold btn_right", "wait 1", "release btn_right");
		float speed = main.vController.vehicleSpeed;
		Assert.True(bus.position.z > 3 && speed > 20);
		Assert.InRange(bus.eulerAngles.y, 5, 90);
		// No wait follows the release, so steer must drop to 0 at once rather than easing back.
		Assert.Equal(0, main.vController.steer);
		Do("release btn_gas", "hold btn_brake", "wait 0.3");
		// Braking for 0.3 s must both light the stop lamp and take more than 5 off the speed
		// measured before.
		Assert.True(Active(Bus + "stop_light_L") && main.vController.vehicleSpeed < speed - 5);
		// After braking to rest, reverse is chosen and gas held; a dot product with bus.forward
		// below -1 means the bus moved more than 1 m backwards.
		Do("wait 2", "release btn_brake", "tap btn_reverse", "hold btn_gas");
		Vector3 at = bus.position;
		Do("wait 2");
		Assert.False(Active(Bus + "stop_light_L"));
		Assert.True(Vector3.Dot(bus.position - at, bus.forward) < -1);
	}

	[Fact]
	public void ManualGearsCapTheSpeedStepWithinTheirRangeAndTheKnobReturns()
	{
		MainGameplay main = Start(1, 1);
		Transform knob = Obj("gear_knob").transform;
		Assert.False(Active("auto_gear_buttons"));
		Do("tap btn_engine", "hold btn_gas", "wait 10");
		// In first gear, 10 s of gas ends at a speed cap between 18 and 20.5.
		Assert.InRange(main.vController.vehicleSpeed, 18, 20.5f);
		Do("tap btn_gear_up");
		// Right after the tap the knob stands above its rest height of 0.2, and 3 s later it is
		// back at 0.2 to two places.
		Assert.True(knob.position.y > 0.205f);
		Do("wait 3");
		Assert.Equal(2, main.vController.gear);
		Assert.True(main.vController.vehicleSpeed > 25);
		Assert.Equal(0.2f, knob.position.y, 2);
		// Four taps down from gear 2 pass through 1 and 0 to -1, and the fourth tap finds -1
		// already reached, so the gears stop at -1 instead of wrapping.
		Do("tap btn_gear_down", "tap btn_gear_down", "tap btn_gear_down", "tap btn_gear_down");
		Assert.Equal(-1, main.vController.gear);
	}

	[Fact]
	public void TiltSteersWithTheStoredSensitivityOnlyInTiltMode()
	{
		MainGameplay main = Drive();
		Assert.False(Active("steer_buttons") || Active("steering_wheel"));
		// A sensitivity of 0.5 times a tilt of 0.6 gives steer 0.3; a tilt of 3 would give 1.5 and
		// is clamped to 1.
		Level.SetSensitivity(0.5f);
		Do("tilt 0.6", "wait 0.1");
		Assert.Equal(0.3f, main.vController.steer, 3);
		Do("tilt 3", "wait 0.1");
		Assert.Equal(1, main.vController.steer);
		// Switching to buttons from the pause menu ends tilt steering, so steer goes back to 0
		// although the tilt is still 3.
		Do("tap btn_pause", "tap btn_mode_buttons", "tap btn_resume", "wait 0.1");
		Assert.Equal(0, main.vController.steer);
	}

	[Fact]
	public void SteeringWheelTurnsByDragSteersLessWhenFastAndSpringsBack()
	{
		MainGameplay main = Start(2, 0);
		TouchSteeringWheel wheel = Get<TouchSteeringWheel>("steering_wheel");
		Assert.False(Active("steer_buttons"));
		// The wheel's centre is at (145, 145) on a 1280x720 screen; a quarter turn right.
		Do("tap btn_engine", "touch began 145 245", "touch moved 245 145");
		// A right turn reads as a negative angle. The steer taken here, at standstill, is the
		// reference for the check at speed.
		Assert.Equal(-90, wheel.GetAngle(), 1);
		float slow = main.vController.steer;
		Do("hold btn_gas", "wait 3");
		Assert.True(main.vController.vehicleSpeed > 25 && main.vehicle.transform.eulerAngles.y > 3);
		// At speed the same wheel angle must steer less than at standstill, yet still more than
		// zero.
		Assert.InRange(main.vController.steer, 0.01f, slow - 0.01f);
		// Five further moves would carry the drag past a full turn, but the angle stops at
		// -maximumAngle.
		Do("touch moved 150 45", "touch moved 45 145", "touch moved 140 245", "touch moved 245 145", "touch moved 150 45");
		Assert.Equal(-wheel.maximumAngle, wheel.GetAngle());
		// Once the touch ends, the wheel springs back to 0 during the 3 s wait, and steer follows
		// it.
		Do("touch ended 150 45", "release btn_gas", "wait 3");
		Assert.Equal(0, wheel.GetAngle());
		Assert.Equal(0, main.vController.steer);
	}

	[Fact]
	public void EquipmentButtonsSwitchLightsSignalsWipersHornAndBrakeLights()
	{
		Drive();
		string[] phases = { "headlights_low", "headlights_high", "headlights_off" };
		// Each tap advances the lights from low to high to off; the modulo checks that the next
		// phase's icon is hidden, and for i = 2 it wraps to check low.
		for(int i=0; i<3; i++)
		{
			Do("tap btn_lights");
			Assert.True(Active(phases[i]) && !Active(phases[(i + 1) % 3]));
			Assert.Equal(i == 0, Active(Bus + "low_beam_L"));
			Assert.Equal(i == 1, Active(Bus + "high_beam_R"));
		}
		Do("tap btn_blink_left");
		Assert.InRange(Lit("blinker_FL"), 5, 35);
		Assert.Equal(0, Lit("blinker_FR"));
		Do("tap btn_blink_right");
		Assert.InRange(Lit("blinker_RR"), 5, 35);
		Assert.Equal(0, Lit("blinker_RL"));
		// Tapping right a second time turns that blinker off before the hazards light both front
		// blinkers; a second tap on the hazards turns both off.
		Do("tap btn_blink_right", "tap btn_hazards");
		Assert.True(Lit("blinker_FL") > 5 && Lit("blinker_FR") > 5);
		Do("tap btn_hazards");
		Assert.Equal(0, Lit("blinker_FL") + Lit("blinker_FR"));
		Animation wipers = Get<Animation>(Bus + "wipers");
		AudioSource horn = Get<AudioSource>(Bus + "horn");
		// The wipers toggle with a tap, while the horn and the stop light follow only the holds,
		// so the second tap and the releases turn all three off.
		Do("tap btn_wipers", "hold btn_horn", "hold btn_brake");
		Assert.True(wipers.IsPlaying("wipers") && horn.isPlaying && Active(Bus + "stop_light_R"));
		Do("tap btn_wipers", "release btn_horn", "release btn_brake");
		Assert.False(wipers.isPlaying || horn.isPlaying || Active(Bus + "stop_light_R"));
	}

	[Fact]
	public void CameraButtonCyclesOutsideInteriorTopAndSecondInteriorWithRainOnARainyRoute()
	{
		// Route 1 of map 0 is a rainy route, so rain shows on the windscreen in the interior view.
		MainGameplay main = Drive(0, 1);
		CameraControl cam = main.main_camera;
		CarCameras bus = main.vehicle.GetComponent<CarCameras>();
		// Each tap moves the camera to the next view: outside, interior, top, second interior,
		// then outside again. The exterior and driver models swap with the interior and mirrors to
		// suit each view.
		Do("tap btn_camera");
		Assert.True(cam.m_camInt.enabled && Active(Bus + "interior") && Active(Bus + "mirrors") && Active(Bus + "rain"));
		Assert.False(cam.m_scrMouseOrbit.enabled || Active(Bus + "exterior") || Active(Bus + "driver"));
		Do("tap btn_camera");
		Assert.True(cam.m_camFixed.enabled && cam.transform.position == bus.topCamera.position);
		Assert.True(Active(Bus + "exterior") && Active(Bus + "driver") && !Active(Bus + "mirrors") && !Active(Bus + "rain"));
		Do("tap btn_camera");
		Assert.True(cam.m_camFixed.enabled && cam.transform.position == bus.interiorCamera2.position);
		Assert.True(Active(Bus + "interior") && Active(Bus + "mirrors") && !Active(Bus + "driver"));
		Do("tap btn_camera");
		Assert.True(cam.m_scrMouseOrbit.enabled && !cam.m_camFixed.enabled && Active(Bus + "exterior") && !Active(Bus + "mirrors"));
	}

	[Fact]
	public void OutsideViewFollowsADragAndInteriorViewSnapsBackWhenTheTouchEnds()
	{
		MainGameplay main = Drive();
		Transform cam = main.main_camera.transform;
		// 40 pixels turn the orbit 10 degrees and the interior view 10 degrees.
		Do("touch began 600 300", "touch moved 640 300", "touch ended 640 300", "wait 0.1");
		Assert.Equal(10, cam.eulerAngles.y, 1);
		// Unlike the orbit, which kept its 10 degrees after the touch, the interior view holds its
		// turn only while the touch lasts.
		Do("tap btn_camera", "touch began 600 300", "touch moved 640 300");
		Assert.Equal(10, cam.eulerAngles.y, 1);
		// A sunny route: no rain on the windscreen.
		Assert.False(Active(Bus + "rain"));
		Do("touch ended 640 300");
		Assert.Equal(0, cam.eulerAngles.y, 1);
	}

	[Fact]
	public void BusStopViewTakesTheCameraAndGivesBackTheOutsideView()
	{
		MainGameplay main = Drive();
		AtStop();
		CameraControl cam = main.main_camera;
		// After the stop, the camera sits at the bus's stop_view with the orbit off; 6 s later the
		// orbit is back on.
		Assert.True(cam.transform.position == main.vehicle.stop_view.position && !cam.m_scrMouseOrbit.enabled);
		Do("wait 6");
		Assert.True(cam.m_scrMouseOrbit.enabled);
	}

	[Fact]
	public void BusStopViewTakesTheCameraFromTheTopView()
	{
		MainGameplay main = Drive();
		// Two taps reach the top view, from which the stop view must still take the camera.
		Do("tap btn_camera", "tap btn_camera");
		AtStop();
		Assert.True(main.main_camera.transform.position == main.vehicle.stop_view.position);
	}

	[Fact]
	public void PauseStopsTheBusAndItsMenuSwitchesModesSharesAndResumes()
	{
		Transform bus = Drive().vehicle.transform;
		// The bus is paused while moving; with timeScale at 0 it stays in the same place through 1
		// s.
		Do("tap btn_engine", "hold btn_gas", "wait 1", "tap btn_pause");
		Vector3 at = bus.position;
		Do("wait 1");
		Assert.True(MainGameplay.paused && Time.timeScale == 0 && Active("pause_menu") && bus.position == at);
		// Mode buttons in the pause menu take effect at once and are stored, as GetDrivingMode
		// reads 1 for buttons.
		Do("tap btn_mode_buttons");
		Assert.True(Level.GetDrivingMode() == 1 && Active("steer_buttons"));
		Do("tap btn_mode_wheel");
		Assert.True(Active("steering_wheel") && !Active("steer_buttons"));
		Do("tap btn_mode_tilt");
		Assert.False(Active("steering_wheel") || Active("steer_buttons"));
		// The share buttons are checked only by the OpenURL lines the game prints.
		Assert.Contains("OpenURL: https://plus.google.com/share", Do("tap btn_share_google"));
		Assert.Contains("OpenURL: https://www.facebook.com/sharer", Do("tap btn_share_facebook"));
		// Gas is still held from before the pause, so once timeScale is back at 1 the bus moves on
		// more than 1 m.
		Do("tap btn_resume", "wait 1");
		Assert.False(Active("pause_menu"));
		Assert.True(Time.timeScale == 1 && bus.position.z > at.z + 1);
	}

	[Fact]
	public void TutorialStepsStatsShowRestartReloadsAndMultiplayerExitAddsXpAndEndsMultiplayer()
	{
		Drive();
		// Next turns the tutorial from page 0 to page 1, and skip hides the tutorial.
		Do("tap btn_tut_next");
		Assert.True(Active("tut_page1") && !Active("tut_page0"));
		Do("tap btn_tut_skip");
		Assert.False(Active("tutorial"));
		// Restart reloads Map0 and keeps loadGame at 1.
		Do("tap btn_pause", "tap btn_restart");
		Assert.Contains("Loaded level Map0", Do("wait 0.2"));
		Assert.Equal(1, Level.loadGame);
		// Inside a level, the multiplayer command is refused; from the main menu it is taken, and
		// the route tap then joins a room.
		Assert.Contains("join from the menu", Do("multiplayer"));
		Do("tap btn_pause", "tap btn_mainmenu", "wait 0.2", "multiplayer", "tap route_0_0", "wait 0.2");
		MainGameplay main = Get<MainGameplay>("MainGameplay");
		// xp_points is set directly for the players panel to show. With SetTotalXP(50) before
		// leaving, the total becomes 50 + 300 = 350, so leaving adds the run's XP.
		main.xp_points = 300;
		Do("tap btn_mp_players");
		Assert.True(Active("players_panel") && Get<UILabel>("player_xp").text == "300 XP");
		Level.SetTotalXP(50);
		string printed = Do("tap btn_pause", "tap btn_mainmenu", "wait 0.2");
		// Leaving through the main menu leaves the room, loads MainMenu, resets loadGame to 0 and
		// turns multiplayer off.
		Assert.Contains("left room room1", printed);
		Assert.Contains("Loaded level MainMenu", printed);
		Assert.Equal(0, Level.loadGame);
		Assert.Equal(350, Level.GetTotalXP());
		Assert.Contains("multiplayer 0", Do("level"));
	}

	[Fact]
	public void AfterPausingToTheMainMenuTheNextGameRuns()
	{
		Drive();
		// Going to the main menu from pause must not leave timeScale at 0; a speed above 5 after 1
		// s of gas shows the next game runs.
		Do("tap btn_pause", "tap btn_mainmenu", "wait 0.2", "tap route_0_0", "wait 0.2", "tap btn_engine", "hold btn_gas", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get<MainGameplay>("MainGameplay").vController.vehicleSpeed > 5);
	}
}
