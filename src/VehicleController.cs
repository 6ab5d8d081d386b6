using UnityEngine;

/// <summary>
/// Plain drive of the bus: no wheel physics. gear is 1 drive or -1 reverse with the automatic gearbox,
/// -1 to 5 with the manual one, where each gear caps the speed.
/// </summary>
public class VehicleController : MonoBehaviour {

	public float gas;
	public float brakeValue;
	public float steer;
	[HideInInspector]
	public float vehicleSpeed;

	public bool engine_on;
	public int gear = 1;
	public bool manual;

	public float acceleration = 3f;
	public float brake_force = 8f;
	public float rolling_drag = 0.3f;
	public float turn_speed = 2.5f;
	public float max_speed = 100f;

	void Start () {
		manual = Level.GetGear() == 1;
	}

	public void ManualUp () {
		if(gear < 5)
			gear++;
	}

	public void ManualDown () {
		if(gear > -1)
			gear--;
	}

	float MaxSpeed () {
		if(gear < 0)
			return 15f;
		if(manual)
			return gear * 20f;
		return max_speed;
	}

	void FixedUpdate () {
		// Signed speed along the bus, in m/s.
		float v = Vector3.Dot(rigidbody.velocity, transform.forward);
		if(engine_on && gear != 0 && Mathf.Abs(v) * 3.6f < MaxSpeed())
			v += Mathf.Sign(gear) * gas * acceleration * Time.deltaTime;
		v = Mathf.MoveTowards(v, 0, (brakeValue * brake_force + rolling_drag) * Time.deltaTime);
		transform.Rotate(0, steer * turn_speed * v * Time.deltaTime, 0);
		rigidbody.velocity = transform.forward * v;
		vehicleSpeed = Mathf.Abs(v) * 3.6f;
	}
}
