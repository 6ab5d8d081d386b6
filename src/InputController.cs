/*
 * Turns presses and releases on on-screen controls into actions on the gameplay object, its
 * vehicle controller and the level state. Each instance is set up by turning on one of its public
 * flags, and OnPress tests the flags in a fixed order, so only the first one that is set takes
 * effect. Held controls such as gas, brake and steering set controller values on press and clear
 * them on release. Update keeps applying steering each frame and animates the gear knob after a
 * manual shift. The static pressed flags are shared by every instance, so CheckSomethingPressed
 * can report whether any driving control is held and RestartPressed can clear them all.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

	public MainGameplay main;
	public Vehicle vehicle;

	public bool bus_doors;
	public bool accelerate;
	public bool brake;
	public bool steer_left;
	public bool steer_right;
	public bool start_engine;
	public bool camera;
	public bool pause;
	public bool gear_drive;
	public bool gear_reverse;
	public bool blink_left;
	public bool blink_right;
	public bool lights_switch;
	public bool seatbelt;
	public bool gear_up;
	public bool gear_down;
	public bool wipers;
	public bool horn;
	public bool hazards;

	public bool pause_more_games;

	private bool goLeft;
	private bool goRight;
	/// <summary>
	/// Static and so shared across all instances; it is cleared together with the other pressed
	/// flags by RestartPressed.
	/// </summary>
	public static bool gasPressed = false;

	private bool returnToNull;
	public Transform switcher;
	private int phase;

	private bool switch_phase;

	//Pause menu
	public bool pause_btn_resume;
	public bool pause_btn_restart;
	public bool pause_btn_mainmenu;

	//Fuel dialog
	public bool fuel_ok;
	public bool fuel_cancel;

	//Repair dialog
	public bool repair_ok;
	public bool repair_cancel;

	//Pause menu - 200_11
	public bool pause_btn_saveAndExit;

	//WF - level complete
	public bool wf_btn_nextlevel;

	//Tutorial
	public bool tut_skip;
	public bool tut_next;

	//Sharing
	public bool share_google;
	public bool share_facebook;

	//Options menu
	public bool options_tilt;
	public bool options_buttons;
	public bool options_wheels;

	[HideInInspector]public int direction;
	public Transform gear_knob;
	/// <summary>
	/// Set to 1 after gear up and -1 after gear down, and set back to 0 by Update once the knob has
	/// returned to rest.
	/// </summary>
	private int direction_manual;
	/// <summary>
	/// Stays 0 while the knob moves away from rest, then becomes 1 or -1 while it moves back toward
	/// 0.2 after an up or down shift.
	/// </summary>
	private int returning;

	public static bool brakePressed;
	public static bool leftPressed;
	public static bool rightPressed;
	public static bool sWheelPressed;
	public static bool gearPressed;
	public static bool blinkerPressed;
	public static bool seatbeltPressed;

	//Network games stats
	public bool mp_show_players;

	/// <summary>
	/// The values 1000 and 1001 mean that no touch owns the steer button. The first touch to press
	/// stores its ID here, so only that touch's release stops steering.
	/// </summary>
	private int tId = 1000;
	private int tId2 = 1001;
	private int gearBox = 1;

	/// <summary>
	/// Called with isDown true on press and false on release. Resume, restart, main menu and next
	/// level have no isDown check, so they run on both press and release. Options, tutorial, share,
	/// stats and hazards act only on release.
	/// </summary>
	private void OnPress (bool isDown) {

		// Gas
		if(accelerate) {
			if(isDown) {
				// Gas changes only while main.go is set, so a release while it is unset leaves the
				// gas value as it was.
				if(main.go) {
					main.vController.gas = 1;
					gasPressed = true;
				}
			}
			else {
				if(main.go) {
					main.vController.gas = 0;
					gasPressed = false;
				}
			}
		}

		// Brake
		else if(brake) {
			if(isDown) {
				main.vController.brakeValue = 1;
				main.vehicle.StopLights(true);
				brakePressed = true;
			}
			else {
				main.vController.brakeValue = 0;
				main.vehicle.StopLights(false);
				brakePressed = false;
			}
		}

		//Steer left
		else if(steer_left) {
			// For example, touch 3 presses: tId becomes 3 and goLeft turns on. A release by touch
			// 5 is ignored, while a release by touch 3 resets tId to 1000.
			if(tId == 1000) {
				tId = UICamera.currentTouchID;
			}

			if(isDown && tId == UICamera.currentTouchID) {
				goLeft = true;
				leftPressed = true;
			}
			else if(!isDown && tId == UICamera.currentTouchID) {
				tId = 1000;
				goLeft = false;
				leftPressed = false;
				// Steer has to be zeroed here because Update writes steer only while goLeft or
				// goRight is true, so the last value would otherwise stay.
				main.vController.steer = 0;
			}
		}

		//Steer right
		else if(steer_right) {
			if(tId2 == 1001) {
				tId2 = UICamera.currentTouchID;
			}

			if(isDown && tId2 == UICamera.currentTouchID) {
				goRight = true;
				rightPressed = true;
			}
			else if(!isDown && tId2 == UICamera.currentTouchID) {
				tId2 = 1001;
				goRight = false;
				rightPressed = false;
				main.vController.steer = 0;
			}
		}

		//Engine start
		else if(start_engine) {
			if(isDown) {
				main.StartEngine();
			}
		}

		//Bus doors
		else if(bus_doors) {
			if(isDown) {
				main.vehicle.BusDoors();
			}
		}

		//Gear Drive
		else if(gear_drive) {
			if(isDown) {
				main.AutoGearSwitch(1);
				gearPressed = true;
			}
			else {
				gearPressed = false;
			}
		}

		//Gear Reverse
		else if(gear_reverse) {
			if(isDown) {
				main.AutoGearSwitch(-1);
				gearPressed = true;
			}
			else {
				gearPressed = false;
			}
		}

		//Gear Up
		else if(gear_up) {
			if(isDown) {
				main.vController.ManualUp();
				// A nonzero direction_manual starts the knob animation in Update.
				direction_manual = 1;
				gearPressed = true;
			}
			else {
				gearPressed = false;
			}
		}

		//Gear Down
		else if(gear_down) {
			if(isDown) {
				main.vController.ManualDown();
				direction_manual = -1;
				gearPressed = true;
			}
			else {
				gearPressed = false;
			}
		}

		//Pause
		else if(pause) {
			if(isDown) {
				main.Pause(true);
			}
		}

		//Camera
		else if(camera) {
			if(isDown) {
				main.main_camera.Next();
			}
		}

		//Blink left
		else if(blink_left) {
			if(isDown) {
				main.TurnSignals(-1);
				blinkerPressed = true;
			}
			else {
				blinkerPressed = false;
			}
		}

		//Blink right
		else if(blink_right) {
			if(isDown) {
				main.TurnSignals(1);
				blinkerPressed = true;
			}
			else {
				blinkerPressed = false;
			}
		}

		//Lights switch
		else if(lights_switch) {
			if(isDown) {
				// The vehicle returns its new headlight phase, which is passed on to main.
				phase = main.vehicle.HeadlightSwitch();
				main.HeadlightsPhase(phase);
				switch_phase = true;
			}
		}

		//Wipers
		else if(wipers) {
			if(isDown) {
				main.vehicle.WiperSwitch();
			}
		}

		//Pause menu - resume
		else if(pause_btn_resume) {
			main.Pause(false);
		}

		//Pause menu - restart
		else if(pause_btn_restart) {
			Level.loadGame = 1;
			// Normal time scale is restored before the gameplay scene is reloaded.
			Time.timeScale = 1;
			Application.LoadLevel("LoadGameplay");
		}

		//Pause menu - main menu
		else if(pause_btn_mainmenu) {
			//Add xp only if multiplayer
			if(Level.multiplayer == 1) {
				// The match XP is added to the stored total before the room is left and the scene
				// is loaded.
				Level.SetTotalXP(Level.GetTotalXP() + main.xp_points);
				GoogleGPGS.Instance().LeaveRoom(main.mp_room_id);
			}

			Level.loadGame = 0;
			Application.LoadLevel("LoadGameplay");
		}

		//Options menu - tilt
		else if(options_tilt) {
			if(isDown == false) {
				Level.SetDrivingMode(0);
				main.DrivingModeSet();
			}
		}

		//Options menu - buttons
		else if(options_buttons) {
			if(isDown == false) {
				Level.SetDrivingMode(1);
				main.DrivingModeSet();
			}
		}

		//Options menu - wheels
		else if(options_wheels) {
			if(isDown == false) {
				Level.SetDrivingMode(2);
				main.DrivingModeSet();
			}
		}

		//Tutorial - skip
		else if(tut_skip) {
			if(isDown == false) {
				main.Tutorial(true);
			}
		}

		//Tutorial - next
		else if(tut_next) {
			if(isDown == false) {
				main.Tutorial(false);
			}
		}

		//WF - next level btn
		else if(wf_btn_nextlevel) {
			// Advances the route, then loads gameplay with loadGame set to 1, the same value
			// restart uses.
			Level.route++;
			Level.loadGame = 1;
			Application.LoadLevel("LoadGameplay");
		}

		//Share google
		else if(share_google) {
			if(isDown == false) {
				Application.OpenURL("https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.example.bussimulator2015");
			}
		}

		//Share facebook
		else if(share_facebook) {
			if(isDown == false) {
				Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.bussimulator2015");
			}
		}

		else if(!pause_more_games) {
			//Network games stats
			if(mp_show_players) {
				if(isDown == false) {
					main.ShowMultiplayerStats();
				}
			}

			//Horn
			else if(horn) {
				if(isDown) {
					main.vehicle.Horn(true);
				}
				else {
					main.vehicle.Horn(false);
				}
			}

			//Hazard lights
			else if(hazards) {
				if(isDown == false) {
					main.vehicle.Hazards();
				}
			}
		}
	}

	/// <summary>
	/// While steering is held, the steer value is rewritten every frame. If both sides are held,
	/// right wins because it is written last.
	/// </summary>
	void Update() {
		//Steer control
		if(steer_left || steer_right) {
			if(goLeft) {
				main.vController.steer = -1;
			}
			if(goRight) {
				main.vController.steer = 1;
			}
		}

		//Gear control
		if(gear_up || gear_down) {
			// Trace for gear up, starting at y 0.2: the knob rises 0.01 per frame until y reaches
			// 0.25, then returning becomes 1. It then falls until y is at most 0.2, and both state
			// fields reset to 0. Gear down mirrors this with a 0.15 limit. The steps are per
			// frame, so the timing depends on frame rate.
			if(direction_manual != 0) {
				if(direction_manual == 1) {
					//Going up
					if(returning == 0) {
						if(gear_knob.position.y < 0.25f) {
							gear_knob.position = new Vector3(gear_knob.position.x, gear_knob.position.y + 0.01f, gear_knob.position.z);
						}
						else {
							returning = 1;
						}
					}
				}
				else if(direction_manual == -1) {
					//Going down
					if(returning == 0) {
						if(gear_knob.position.y > 0.15f) {
							gear_knob.position = new Vector3(gear_knob.position.x, gear_knob.position.y - 0.01f, gear_knob.position.z);
						}
						else {
							returning = -1;
						}
					}
				}

				if(returning != 0) {
					if(returning == 1) {
						if(gear_knob.position.y > 0.2f) {
							gear_knob.position = new Vector3(gear_knob.position.x, gear_knob.position.y - 0.01f, gear_knob.position.z);
						}
						else {
							returning = 0;
							direction_manual = 0;
						}
					}

					if(returning == -1) {
						if(gear_knob.position.y < 0.2f) {
							gear_knob.position = new Vector3(gear_knob.position.x, gear_knob.position.y + 0.01f, gear_knob.position.z);
						}
						else {
							returning = 0;
							direction_manual = 0;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears all eight shared pressed flags.
	/// </summary>
	public static void RestartPressed() {
		gasPressed = false;
		brakePressed = false;
		leftPressed = false;
		rightPressed = false;
		sWheelPressed = false;
		gearPressed = false;
		blinkerPressed = false;
		seatbeltPressed = false;
	}

	/// <summary>
	/// Returns true if any of the eight shared flags is set, checking them in order and stopping at
	/// the first one that is set.
	/// </summary>
	public static bool CheckSomethingPressed() {
		if(gasPressed) {
			return true;
		}
		if(brakePressed) {
			return true;
		}
		if(leftPressed) {
			return true;
		}
		if(rightPressed) {
			return true;
		}
		if(sWheelPressed) {
			return true;
		}
		if(gearPressed) {
			return true;
		}
		if(blinkerPressed) {
			return true;
		}
		if(seatbeltPressed) {
			return true;
		}
		return false;
	}
}
