/*
 * Moves a red highlight one arrow along every half second, turning the previous arrow white.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	
	public Material arrow_white;
	public Material arrow_red;
	public GameObject[] arrows;
	
	int index;
	float late_update;
	
	void LateUpdate() {
		if (Time.time - late_update > 0.5f) {
			late_update = Time.time;
			arrows[index].renderer.material = arrow_white;
			// Wraps from the last arrow back to 0.
			index = (index + 1) % arrows.Length;
			arrows[index].renderer.material = arrow_red;
		}
	}
}
