/*
 * Holds per-vehicle camera data read by CameraControl: anchor transforms, orbit distance and
 * height limits, and flags saying whether interior views must swap meshes or hide the driver mesh.
 */
using UnityEngine;

public class CarCameras : MonoBehaviour 
{
	public bool needs_interior_change = false;
	public bool needs_human_hide = false;

	public GameObject interiorMesh;
	public GameObject exteriorMesh;

	public GameObject human_mesh;
	
	public Transform interiorCamera;
	public Transform topCamera;
	public Transform interiorCamera2;
	
	public Transform CameraLookAtPoint;
	
	public float viewDistance = 10.0f;
	public float viewHeight = 20.0f;
	public float viewDamping = 3.0f;
	public float viewMinHeight = 0.0f;
	public float viewMinDistance = 3.8f;
	
	private int m_currentFixedCam;	
}
