/*
 * Options screen that shows the stored driving settings on start and cycles or toggles them when
 * its Change methods are called. Each setting is read from and written to Level, and the matching
 * objects or labels are switched in the same branch, so the screen and the stored value change
 * together.
 */
using UnityEngine;

public class Options : MonoBehaviour {

	public GameObject steering_tilt;
	public GameObject steering_buttons;
	public GameObject steering_wheel;
	
    public UILabel metrics; 
    public UILabel transmission; 
    public GameObject engine_on; 
    public GameObject engine_off;	
    public UISlider sensitivity_slider;

	void Start(){
		
		// Driving mode 0 is tilt, 1 is buttons and 2 is wheel; any other stored value leaves all
		// three objects in their authored state.
		if(Level.GetDrivingMode() == 0){ 
			//tilt
			steering_tilt.SetActive(true);
			steering_buttons.SetActive(false);
			steering_wheel.SetActive(false);
		} else if(Level.GetDrivingMode() == 1){
			//buttons
			steering_tilt.SetActive(false);
			steering_buttons.SetActive(true);
			steering_wheel.SetActive(false);
		} else if(Level.GetDrivingMode() == 2){ 
			//steering wheel
			steering_tilt.SetActive(false);
			steering_buttons.SetActive(false);
			steering_wheel.SetActive(true);
		}
		
		 if(Level.GetSpeed() == 0){ 
			metrics.text = ("KMH");			
		 } else {
			metrics.text = ("MPH");
		 }

		 if(Level.GetGear() == 0){ 
			transmission.text = ("AUTO");			
		 } else {
			transmission.text = ("MANUAL");
		 }
		
		 if(Level.GetAutoStartEngine() == 0){ 
			engine_on.SetActive(false);
			engine_off.SetActive(true);
		 } else {
			engine_on.SetActive(true);
			engine_off.SetActive(false);
		 }		
		 
		 // The slider holds the stored sensitivity minus 0.5, the inverse of the plus 0.5 that
		 // SliderSensitivity adds when saving; a stored 1.2 shows as 0.7.
		 sensitivity_slider.value = Level.GetSensitivity() - 0.5f;

	}
	

	/// <summary>
	/// When right is true, the mode steps forward from 0 to 1 to 2 and back to 0. Otherwise it
	/// steps backward from 0 to 2 to 1 and back to 0.
	/// </summary>
	public void ChangeSteering(bool right){
		if(right){
			if(Level.GetDrivingMode() == 0){ 
				steering_tilt.SetActive(false);
				steering_buttons.SetActive(true);
				steering_wheel.SetActive(false);
				Level.SetDrivingMode(1);
			} else if (Level.GetDrivingMode() == 1){
				steering_tilt.SetActive(false);
				steering_buttons.SetActive(false);
				steering_wheel.SetActive(true);
				Level.SetDrivingMode(2);
			} else if (Level.GetDrivingMode() == 2){ 
				steering_tilt.SetActive(true);
				steering_buttons.SetActive(false);
				steering_wheel.SetActive(false);
				Level.SetDrivingMode(0);
			}

		} else {

			if(Level.GetDrivingMode() == 0){ 
				steering_tilt.SetActive(false);
				steering_buttons.SetActive(false);
				steering_wheel.SetActive(true);
				Level.SetDrivingMode(2);
			} else if (Level.GetDrivingMode() == 1){
				steering_tilt.SetActive(true);
				steering_buttons.SetActive(false);
				steering_wheel.SetActive(false);
				Level.SetDrivingMode(0);
			} else if (Level.GetDrivingMode() == 2){ 
				steering_tilt.SetActive(false);
				steering_buttons.SetActive(true);
				steering_wheel.SetActive(false);
				Level.SetDrivingMode(1);
			}		
		
		}
		
	}
	
	
    /// <summary>
    /// The right argument is not read: the speed unit has two states, so either direction flips it
    /// between 0 (KMH) and 1 (MPH).
    /// </summary>
    public void ChangeMetrics(bool right){
		if(Level.GetSpeed() == 0){ 
			metrics.text = ("MPH");	
			Level.SetSpeed(1);		
		 } else {
			metrics.text = ("KMH");
			Level.SetSpeed(0);			
		 }
	}
	
	
    /// <summary>
    /// Same two-state flip as ChangeMetrics: 0 is AUTO and 1 is MANUAL.
    /// </summary>
    public void ChangeGear(bool right){
		if(Level.GetGear() == 0){ 
			transmission.text = ("MANUAL");	
			Level.SetGear(1);
		 } else {
			transmission.text = ("AUTO");
			Level.SetGear(0);
		 }
	}	
	
    /// <summary>
    /// Flips auto-start between 0 and 1; any nonzero stored value counts as on and is reset to 0.
    /// </summary>
    public void ChangeEngine(){
		if(Level.GetAutoStartEngine() == 0){ 
			Level.SetAutoStartEngine(1);
			engine_on.SetActive(true);
			engine_off.SetActive(false);
		 } else {
			Level.SetAutoStartEngine(0);
			engine_on.SetActive(false);
			engine_off.SetActive(true);
		 }
	}		 
	
}
