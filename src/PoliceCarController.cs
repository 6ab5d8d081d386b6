using UnityEngine;

/// <summary>
/// Plain drive for the escort and police cars: no wheel physics, the speed cap is left to the driver.
/// </summary>
public class PoliceCarController : MonoBehaviour {

	public float steerVal;
	public float brakeVal;
	public float gas;
	public float brake;

	public float acceleration = 8f;
	public float brake_force = 6f;
	public float turn_speed = 60f;

	void FixedUpdate () {
		float v = Vector3.Dot(rigidbody.velocity, transform.forward);
		v += gas * acceleration * Time.deltaTime;
		v = Mathf.MoveTowards(v, 0, (brakeVal + brake) * brake_force * Time.deltaTime);
		transform.Rotate(0, Mathf.Clamp(steerVal, -1, 1) * turn_speed * Time.deltaTime, 0);
		rigidbody.velocity = transform.forward * v;
	}
}
