/*
 * Switches one traffic light's lamps to red, green or yellow, lighting only that colour's lamps,
 * and keeps isOn and its collider tag in step.
 */
using UnityEngine;

public class SemaforPart : MonoBehaviour {

	public VehicleLight[] greens;
	public VehicleLight[] yellows;
	public VehicleLight[] reds;
	public bool isOn;
	
	public void SetRed()
	{
		isOn = false;
		for(int i=0;i<greens.Length;i++)
			greens[i].TurnLight(false);
		
		for(int i=0;i<reds.Length;i++)
			reds[i].TurnLight(true);
		
		for(int i=0;i<yellows.Length;i++)
			yellows[i].TurnLight(false);

		// Red is the only state tagged off.
		collider.tag = "semaforOff";
	}
	
	public void SetGreen()
	{
		isOn = true;
		for(int i=0;i<greens.Length;i++)
			greens[i].TurnLight(true);
		
		for(int i=0;i<reds.Length;i++)
			reds[i].TurnLight(false);
		
		for(int i=0;i<yellows.Length;i++)
			yellows[i].TurnLight(false);

		collider.tag = "semaforOn";
	}
	
	
	public void SetYellow()
	{
		// Yellow counts as on, like green, so the part stays marked on until SetRed runs.
		isOn = true;
		for(int i=0;i<greens.Length;i++)
			greens[i].TurnLight(false);
		
		for(int i=0;i<reds.Length;i++)
			reds[i].TurnLight(false);

		for(int i=0;i<yellows.Length;i++)
			yellows[i].TurnLight(true);
		
		collider.tag = "semaforOn";
	}
}
