/*
 * Cycles traffic light parts in order, one green at a time, turning it yellow after nine whole
 * seconds and passing green on at eleven.
 */
using UnityEngine;

public class Semafor : MonoBehaviour {

	public SemaforPart[] semafoare;
	private int semOn;
	private int startTime;
	private int passedSeconds;
	private int greenTime = 11;

	public void Start () {
		semOn = 0;
		ChangeLights();
		startTime = (int)Time.time;
	}

	public void LateUpdate () {
		passedSeconds = (int)Time.time  - startTime;
		if(passedSeconds == greenTime-2) //yellow time is 2 secs
		{
			semafoare[semOn].SetYellow();
		}
		else if(passedSeconds == greenTime)
		{
			startTime = (int)Time.time;
			semOn ++;
			// Wraps back to the first part after the last one.
			semOn %= semafoare.Length;
			ChangeLights();
		}
	
	}

	public void ChangeLights()
	{
		for(int i=0;i<semafoare.Length;i++)
		{
			if(semOn == i)
				semafoare[i].SetGreen();
			else
				semafoare[i].SetRed();
		}
	}
}
