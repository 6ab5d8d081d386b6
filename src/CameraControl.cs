/*
 * Switches the camera between four modes by enabling one of three camera scripts: orbit (0),
 * interior look-around (1), fixed at top_camera (2) and fixed at interior_camera2 (3). Next cycles
 * 0→1→2→3→0. Each mode also swaps the target's interior and exterior meshes and driver mesh, and
 * toggles mirrors and rain on main.vehicle. UpdateTarget copies anchors and orbit limits from the
 * target's CarCameras at Start and whenever Target changes.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	public MainGameplay main;
	public Transform Target;
	
	public int DefaultCamera;
	private MonoBehaviour[]	m_cameraScript;
	
	private int m_numCameras = 4;
	private int m_currCamera;

	public CamInterior m_camInt;
	public CamMouseOrbit m_scrMouseOrbit;
	public CamFixed m_camFixed;
	
	private Transform m_lastTarget;
	private CarCameras m_targetCams;
	
	private int last_used_cam;
	
	public Transform top_camera;
	public Transform interior_camera2;

	void UpdateTarget () 
	{
		// Target must carry a CarCameras component, because every mode method dereferences
		// m_targetCams.
		m_targetCams = Target.GetComponent<CarCameras>();
		
		m_camInt.target = m_targetCams.interiorCamera;
		
		m_scrMouseOrbit.target = m_targetCams.CameraLookAtPoint;
		m_scrMouseOrbit.distance = m_targetCams.viewDistance;
		m_scrMouseOrbit.height_adjustment = m_targetCams.viewHeight;
		m_scrMouseOrbit.distMinLimit = m_targetCams.viewMinDistance;
		m_scrMouseOrbit.yMinLimit = m_targetCams.viewMinHeight;
	}
	
	void Start () 
	{
		m_currCamera = DefaultCamera;
		m_lastTarget = Target;
	
		// Replaces any inspector values with the components on this same object; m_camFixed stays
		// as assigned.
		m_camInt = (CamInterior)GetComponent(typeof(CamInterior));
		m_scrMouseOrbit = (CamMouseOrbit)GetComponent(typeof(CamMouseOrbit));
	
		m_cameraScript = new MonoBehaviour[m_numCameras];
		m_cameraScript[0] = m_scrMouseOrbit;
		m_cameraScript[1] = m_camInt;
	
		// This value is overwritten by UpdateTarget with the interior anchor when Target is set.
		m_camInt.target = Target;
		if (Target) 
		{
			UpdateTarget ();
		}
		
		// Orbit is enabled whatever DefaultCamera holds; DefaultCamera only sets the mode Next
		// advances from.
		m_camInt.enabled = false;
		m_camFixed.enabled = false;
		m_scrMouseOrbit.enabled = true;
	}
	
	void Update () 
	{
		// Polled every frame, so assigning a new Target from outside reapplies its camera
		// settings.
		if (m_lastTarget != Target) {
			UpdateTarget ();
			m_lastTarget = Target;
		}
	}
	
	public void BusStopCam(bool on, Transform pos)
	{
		if(on)
		{
			if(m_targetCams.needs_interior_change)
			{
				m_targetCams.interiorMesh.SetActive(false);
				m_targetCams.exteriorMesh.SetActive(true);
			}
			// Remembers the mode to restore; all three scripts are disabled so none moves the
			// camera away from pos.
			last_used_cam = m_currCamera;

			m_scrMouseOrbit.enabled = false;
			m_camInt.enabled = false;
			m_camFixed.enabled = false;
			transform.position = pos.position;
			transform.rotation = pos.rotation;
		}	
		else
		{
			// 0 returns to orbit; any other value, including fixed modes 2 and 3, returns to
			// interior mode 1.
			if(last_used_cam == 0)
				ExteriorCamera();
			else
				InteriorCamera();		
		}
	}
	
	public void Next()
	{
		// Values outside 0 to 3 leave the camera unchanged.
		if(m_currCamera == 0)
			InteriorCamera();
		else if(m_currCamera == 1)
			TopCamera();		
		else if(m_currCamera == 2)
			InteriorCamera2();
		else if(m_currCamera == 3)
			ExteriorCamera();	
	}
	
	void	ExteriorCamera () 
	{
		m_camInt.enabled = false;
		m_scrMouseOrbit.enabled = true;
		m_camFixed.enabled = false;
		
		if(m_targetCams.needs_interior_change)
		{
			m_targetCams.interiorMesh.SetActive(false);
			m_targetCams.exteriorMesh.SetActive(true);
		}
		
		if(m_targetCams.needs_human_hide)
			m_targetCams.human_mesh.SetActive(true);
				
		main.vehicle.SwitchMirrors(false);
		main.vehicle.SwitchRain(false);
		
		m_currCamera = 0;
	}
	
	/// <summary>
	/// Interior views show the interior mesh, hide the driver mesh and turn mirrors and rain on;
	/// exterior views do the reverse.
	/// </summary>
	void	InteriorCamera () 
	{
		m_scrMouseOrbit.enabled = false;
		m_camInt.enabled = true;
		m_camFixed.enabled = false;
		
		// Re-pointed here because Start first assigns the interior script to Target itself.
		m_camInt.target = m_targetCams.interiorCamera;
		
		if(m_targetCams.needs_interior_change)
		{
			m_targetCams.interiorMesh.SetActive(true);
			m_targetCams.exteriorMesh.SetActive(false);
		}
		if(m_targetCams.needs_human_hide)
			m_targetCams.human_mesh.SetActive(false);
		
		main.vehicle.SwitchMirrors(true);
		main.vehicle.SwitchRain(true);
		
		m_currCamera = 1;
	}
	
	void	TopCamera () 
	{
		m_camInt.enabled = false;
		m_scrMouseOrbit.enabled = false;
		m_camFixed.enabled = true;
		
		m_camFixed.target = top_camera;
		
		if(m_targetCams.needs_interior_change)
		{
			m_targetCams.interiorMesh.SetActive(false);
			m_targetCams.exteriorMesh.SetActive(true);
		}
		if(m_targetCams.needs_human_hide)
			m_targetCams.human_mesh.SetActive(true);
		
		main.vehicle.SwitchMirrors(false);
		main.vehicle.SwitchRain(false);
		
		 m_currCamera = 2;
	}
	
	void	InteriorCamera2 () 
	{
		m_scrMouseOrbit.enabled = false;
		m_camInt.enabled = false;
		m_camFixed.enabled = true;
		
		m_camFixed.target = interior_camera2;
		
		if(m_targetCams.needs_interior_change)
		{
			m_targetCams.interiorMesh.SetActive(true);
			m_targetCams.exteriorMesh.SetActive(false);
		}
		if(m_targetCams.needs_human_hide)
			m_targetCams.human_mesh.SetActive(false);
		
		main.vehicle.SwitchMirrors(true);
		main.vehicle.SwitchRain(true);
		
		m_currCamera = 3;
	}
}
