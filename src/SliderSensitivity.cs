/*
 * Saves the slider value plus 0.5 as the sensitivity in Level on background or foreground press
 * and drag, and on release.
 */
using UnityEngine;

public class SliderSensitivity : MonoBehaviour {

	public UISlider slider;

	void OnPressBackground (bool isDown){
		ChangeSlider();
	}		
	void OnDragBackground (){
		ChangeSlider();
	}		
	void OnPressForeground (bool isDown){
		ChangeSlider();
	}		
	void OnDragForeground (){
		ChangeSlider();
	}	
	/// <summary>
	/// Only the release fires an update here, not the press.
	/// </summary>
	void OnPress(bool down){
		if (!down){
			ChangeSlider();
		}
	}	
	
	
	private void ChangeSlider(){
		Debug.Log (( slider.value + 0.5f));
		Level.SetSensitivity(slider.value + 0.5f);
	}

}
