/*
 * Holds two public GameObject references, Front and Rear, with no behaviour of its own.
 */
using UnityEngine;

public class DoubleBus : MonoBehaviour {
	
	public GameObject Front;
	public GameObject Rear;
}
