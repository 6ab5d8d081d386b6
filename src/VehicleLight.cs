/*
 * Turns a vehicle lamp on or off by activating or deactivating its lamp_light object.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour {

	public GameObject lamp_light;

	public void TurnLight (bool on) {
		lamp_light.SetActive(on);
	}
}
