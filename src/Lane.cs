/*
 * Marks a lane with a public flag saying whether it is occupied.
 */
using UnityEngine;

public class Lane : MonoBehaviour {
	public bool occupied;
}
