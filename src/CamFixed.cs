/*
 * Each frame after movement, copies the target's position and rotation onto this camera exactly.
 */
using UnityEngine;

public class CamFixed : MonoBehaviour {
	public Transform target;
	
	void LateUpdate () 
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
