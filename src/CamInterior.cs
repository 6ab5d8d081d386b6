/*
 * Puts the camera at the target's position with the target's rotation plus a touch-dragged look
 * offset. The player can look around inside the vehicle, and the offset snaps back to zero when
 * the touch ends.
 */
using UnityEngine;

public class CamInterior : MonoBehaviour {
	public Transform target;
	public GameObject vehicle;
	public float yawAngle;
	
	public float pitchAngle = -2.5f;
	float deltaPitchAngle; 

	public float distance = 10.0f;
	public float height = 2.5f;
	
	private float x = 0.0f;
    private float y = 0.0f;
	private float z = 0.0f;

	private float xSpeed = 10.0f;
	private float ySpeed = 10.0f;

	private float yMinLimit = -8;
	private float yMaxLimit = 20;
	
	private float rotationX;
	private Quaternion rotation;

	private Vector3 deltaMovement;
	private Vector3 oldVelocity;
	private Vector3 deltaVelocity;
	private Vector3 velocity;
	private Vector3 accel;
	private float centrifugalAccel;

	void Start () {
		y = 0;
	}

	void LateUpdate () 
	{
		if(target == null)
			return;
				
		// Only the first touch is read, and only while InputController reports no control pressed.
		if(Input.touchCount>0 && !InputController.CheckSomethingPressed())
		{			
			Touch touch = Input.GetTouch(0);
	        if (touch.phase == TouchPhase.Moved) 
			{
				// Drag is divided by 4, so a 40-pixel horizontal drag turns the view 10 degrees.
				x += touch.deltaPosition.x / 4f;
				y -= touch.deltaPosition.y / 4f;
	        }
			else if (touch.phase == TouchPhase.Ended)
			{
				x = 0;
				y = 0;
			}
		}
		
		// The sideways look is held to -35..40 degrees and the vertical look to -8..20.
		x = ClampAngle(x, -35, +40f);
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		
		// Offsets are added to the target's pitch and yaw, and the target's roll is copied
		// unchanged.
		transform.localEulerAngles = new Vector3(y + target.eulerAngles.x, x + target.eulerAngles.y, target.eulerAngles.z);
		transform.position = target.position;
		
	}
	
	
	
	/// <summary>
	/// Wraps once by 360 before clamping, so 370 becomes 10, then falls into [min, max].
	/// </summary>
	static float ClampAngle (float angle, float min, float max) 
	{
		if (angle < -360F) 
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		return Mathf.Clamp (angle, min, max);
	}
}
