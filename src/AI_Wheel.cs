/*
 * Holds a WheelCollider reference and a rotation value as inspector data.
 */
using UnityEngine;

public class AI_Wheel : MonoBehaviour 
{
	public WheelCollider CorrespondingCollider;
	
	public float RotationValue;
	
}
