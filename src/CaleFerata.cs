/*
 * Runs a one-time level crossing. Initiate retags both blocking colliders to stop traffic, lowers
 * the barriers and starts the train. The train entering this trigger starts raising the barriers,
 * and the train leaving it stops and destroys the train. All motion runs in LateUpdate and waits
 * while the game is paused.
 */
using UnityEngine;

public class CaleFerata : MonoBehaviour {
	public Collider dont_cross0;
	public Collider dont_cross1;
	
	public Transform bariera0;
	public Transform bariera1;
	
	public GameObject train;
	
	public bool already_done;
	
	bool close_barriers;
	bool open_barriers;
	bool train_go;
	public bool traffic_go = true;
	
	public void Initiate() {
		if (!already_done) {
			already_done = true;
			close_barriers = true;
			train_go = true;
			dont_cross0.tag = "caleferata_stop";
			dont_cross1.tag = "caleferata_stop";
			traffic_go = false;
		}
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.tag == "train") {
			open_barriers = true;
		}
	}
	
	void OnTriggerExit(Collider col) {
		if (col.tag == "train") {
			train_go = false;
			Destroy(train);
		}
	}
	
	void LateUpdate() {
		if (!MainGameplay.paused) {
			if (close_barriers) {
				// Lerp with deltaTime eases z toward 0, so closing slows near the bottom, and
				// reaching 5 degrees or less ends it.
				bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x, bariera0.localEulerAngles.y, Mathf.Lerp(bariera0.localEulerAngles.z, 0, Time.deltaTime * 1));//close barriers
				bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x, bariera1.localEulerAngles.y, Mathf.Lerp(bariera1.localEulerAngles.z, 0, Time.deltaTime * 1));
				if (bariera1.localEulerAngles.z <= 5) {
					close_barriers = false;
				}
			}
			if (open_barriers) {
				// Opening adds a fixed 2 degrees each frame until 85, where the colliders are
				// retagged to let traffic go.
				bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x, bariera0.localEulerAngles.y, bariera0.localEulerAngles.z + 2);//open barriers
				bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x, bariera1.localEulerAngles.y, bariera1.localEulerAngles.z + 2);
				if (bariera1.localEulerAngles.z >= 85) {
					open_barriers = false;
					dont_cross0.tag = "caleferata_go";
					dont_cross1.tag = "caleferata_go";
					traffic_go = true;
				}
			}
			if (train_go) {
				train.rigidbody.AddRelativeForce(Vector3.up * 30, ForceMode.Acceleration);
				// Speed is clamped by keeping the direction and rescaling it to 15, so a velocity
				// of 20 becomes 15.
				if (train.rigidbody.velocity.magnitude > 15) {
					Vector3 vel = train.rigidbody.velocity.normalized;
					vel *= 15;
					train.rigidbody.velocity = vel;
				}
			}
		}
	}
}
