/*
 * Per-model stats that VehicleChooser reads to fill its info panel labels.
 */
using UnityEngine;

public class ShowroomVehicle : MonoBehaviour {

    public int horsepower;	
    public int torque;	
    public int max_passengers;	
}
