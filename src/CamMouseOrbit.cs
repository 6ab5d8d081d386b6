/*
 * Each late frame, after the target has moved, sets the camera on a sphere of radius distance
 * around a point height_adjustment above the target and turns it to look at the target. A
 * single-finger drag changes yaw x and pitch y when InputController.CheckSomethingPressed reports
 * nothing pressed. Pitch stays within its limits, and yaw adds to the target's own heading, so the
 * view follows its turns.
 */
using UnityEngine;

/// <summary>
/// Outside view: orbits behind the target, turned by a one-finger drag.
/// </summary>
public class CamMouseOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height_adjustment = 2.0f;
	public float distMinLimit = 3.0f;
	public float yMinLimit = 0.0f;
	public float yMaxLimit = 80.0f;
	public float xSpeed = 0.25f;
	public float ySpeed = 0.25f;

	private float x = 0.0f;
	private float y = 15.0f;

	void LateUpdate () {
		if(target == null)
			return;

		if(Input.touchCount == 1 && !InputController.CheckSomethingPressed())
		{
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Moved)
			{
				x += touch.deltaPosition.x * xSpeed;
				y -= touch.deltaPosition.y * ySpeed;
			}
		}

		y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
		if(distance < distMinLimit)
			distance = distMinLimit;

		// With x at 0 and y at 15, rotation times (0,0,-distance) puts the camera straight behind
		// the target's heading, raised so it looks down 15 degrees.
		Quaternion rotation = Quaternion.Euler(y, x + target.eulerAngles.y, 0);
		transform.position = target.position + Vector3.up * height_adjustment + rotation * new Vector3(0, 0, -distance);
		transform.LookAt(target);
	}
}
