/*
 * Animates a door's local Y rotation between closed (0) and open (-90 or 90, chosen by
 * open_degrees). Open and Close only set dir; LateUpdate then eases toward the goal each frame and
 * snaps to it, clearing dir, once close enough. doors_open turns true only when fully open and
 * false shortly before fully closed. Any other open_degrees leaves the door still.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	[HideInInspector]
	public int dir;
	public bool doors_open;
	public float open_degrees = -90.0f;

	public void Open()
	{
		dir = 1;
	}
	
	public void Close()
	{
		dir = -1;
	}

	void LateUpdate () 
	{
		if(dir == 1)
		{
			if(open_degrees == -90)
			{
				// LerpAngle with t = deltaTime covers a fraction of the remaining angle per frame,
				// slowing near the goal. Unity reports y in 0..360, so -90 reads as 270, and 271
				// means within a degree.
				transform.localEulerAngles = new Vector3(0, Mathf.LerpAngle(transform.localEulerAngles.y, -90, Time.deltaTime * 1), 0);	
				
				if(transform.localEulerAngles.y <= 271)
				{
					transform.localEulerAngles = new Vector3(0, -90, 0);	
					dir = 0;
					doors_open = true;
				}
			}
			else if(open_degrees == 90)
			{
				transform.localEulerAngles = new Vector3(0, Mathf.LerpAngle(transform.localEulerAngles.y, 90, Time.deltaTime * 1), 0);	
				
				if(transform.localEulerAngles.y >= 89)
				{
					transform.localEulerAngles = new Vector3(0, 90, 0);	
					dir = 0;
					doors_open = true;
				}
			}
		}
		else if(dir == -1)
		{
			if(open_degrees == -90)
			{
				transform.localEulerAngles = new Vector3(0, Mathf.LerpAngle(transform.localEulerAngles.y, 0, Time.deltaTime * 1), 0);	
				
				// Closing from 270 upward toward 360: the door counts as shut within 10 degrees
				// and snaps within 1.
				if(transform.localEulerAngles.y >= 350)
					doors_open = false;
				
				if(transform.localEulerAngles.y >= 359)
				{
					transform.localEulerAngles = new Vector3(0, 0, 0);	
					dir = 0;
				}
			}
			else if(open_degrees == 90)
			{
				transform.localEulerAngles = new Vector3(0, Mathf.LerpAngle(transform.localEulerAngles.y, 0, Time.deltaTime * 1), 0);	
				
				// Mirror of the negative side: shut below 10 degrees, snapped below 1.
				if(transform.localEulerAngles.y <= 10f)
					doors_open = false;
				
				if(transform.localEulerAngles.y <= 1f)
				{
					transform.localEulerAngles = new Vector3(0, 0, 0);	
					dir = 0;
				}
			}
		}
	}
}
