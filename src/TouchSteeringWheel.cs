/*
 * Draws an on-screen steering wheel and tracks the one finger that grabs it. Movement of that
 * finger around the wheel's centre becomes a clamped angle, which Update turns into a speed-scaled
 * steer value on main.vController. OnGUI only draws the angle, and InputController.sWheelPressed
 * mirrors whether the wheel is held. When released, the wheel returns to zero at wheelFreeSpeed
 * degrees per second.
 */
using UnityEngine;

public class TouchSteeringWheel : MonoBehaviour {

	public MainGameplay main;

	public Texture2D wheelTexture;
	public bool visible=true;
	public float maximumAngle=500;
	private float wheelAngle=0;
	
	private float wheelSize=256;
	private bool wheelBeingHeld=false;
	
	public Vector2 deltaPivot=Vector2.zero;
	private Rect wheelPosition;
	private Vector2 wheelCenter;
	private float wheelTempAngle;
	
	public float wheelFreeSpeed=200;
	
	private int touchId = -1;

	void Start () {
		
		// Screen widths from 801 to 1279 keep the default size of 256.
		if(Screen.width <= 800){
			
			wheelSize = 190;
			
		}else if(Screen.width >= 1280 && Screen.width < 1750){
			
			wheelSize = 270;
			
		}else if(Screen.width >= 1750){
			
			wheelSize = 450;
			
		}
		
		wheelBeingHeld=false;
		wheelPosition=new Rect(10, Screen.height-wheelSize-10, wheelSize, wheelSize);
		// The rect uses GUI coordinates with a top-left origin, while touches use a bottom-left
		// origin, so the centre's y is flipped. For example, on 1920x1080 the 450 wheel has rect y
		// 620 and centre (235, 235).
		wheelCenter=new Vector2(wheelPosition.x+wheelPosition.width*0.5f , Screen.height - wheelPosition.y - wheelPosition.height*0.5f);
		wheelAngle=0;
		
	}
	public float GetAngle(){
		return wheelAngle;
	}
	void Update(){

		if(wheelBeingHeld == true){ 

			InputController.sWheelPressed = true;

			Vector2 currentTouch=new Vector2();
			
			foreach(Touch touch in Input.touches){

				if(touch.fingerId == touchId){
				
					currentTouch=touch.position;
					
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						wheelBeingHeld=false;

				}
				
			}
			
			// Vector2.Angle is unsigned (0 to 180), so the touch's side of the centre chooses the
			// sign. Touches within 20 pixels of the centre are ignored.
			float newAngle=Vector2.Angle(Vector2.up, currentTouch-wheelCenter);
			
			if(Vector2.Distance(currentTouch, wheelCenter) > 20)
					if(currentTouch.x > wheelCenter.x)
						wheelAngle-=(newAngle-wheelTempAngle);
					else
						wheelAngle+=(newAngle-wheelTempAngle);

				
			if(wheelAngle > maximumAngle)
				wheelAngle=maximumAngle;
			else if(wheelAngle < -maximumAngle)
				wheelAngle = -maximumAngle;
				// This line runs on every held frame whatever the clamp does, because it sits
				// outside the if chain.
				wheelTempAngle=newAngle;
				
			
		}else{

			InputController.sWheelPressed = false;

			foreach(Touch touch in Input.touches){
			  
				if(touch.phase == TouchPhase.Began) 
					if (wheelPosition.Contains(new Vector2( touch.position.x, Screen.height - touch.position.y) ) ){
						wheelBeingHeld = true;
						wheelTempAngle = Vector2.Angle( Vector2.up, touch.position - wheelCenter);
						touchId=touch.fingerId;
				}
				
			}

			if(!Mathf.Approximately(0, wheelAngle)){
				
				float changeValue=wheelFreeSpeed*Time.deltaTime;
				
				// Snapping to zero prevents overshooting past centre. The return skips the steer
				// update for that frame.
				if(Mathf.Abs(changeValue) > Mathf.Abs(wheelAngle)){
					wheelAngle = 0;
					return;
				}
				
				if(wheelAngle > 0)
					wheelAngle -= changeValue;
				else
					wheelAngle += changeValue;
			}
				
		}

		// steer = -(angle / (max/2)) * factor, and the factor falls as speed rises. With max 500,
		// an angle of 250 at speed 30 gives -0.5. A negative speed leaves steer unchanged.
		if(main.vController.vehicleSpeed >= 0 && main.vController.vehicleSpeed < 25){
			main.vController.steer = -(((wheelAngle*1)/(maximumAngle/2)))*0.7f;
		}else if(main.vController.vehicleSpeed >= 25 && main.vController.vehicleSpeed < 50){
			main.vController.steer = -(((wheelAngle*1)/(maximumAngle/2)))*0.5f;
		}else if(main.vController.vehicleSpeed >= 50 && main.vController.vehicleSpeed < 80){
			main.vController.steer = -(((wheelAngle*1)/(maximumAngle/2)))*0.3f;
		}else if(main.vController.vehicleSpeed >= 80){
			main.vController.steer = -(((wheelAngle*1)/(maximumAngle/2)))*0.1f;
		}

	}
	void OnGUI () {
		
		if(visible==false)
			return;
		
		Matrix4x4 temp=GUI.matrix;
		
		GUIUtility.RotateAroundPivot(-wheelAngle, wheelPosition.center+deltaPivot);
		GUI.DrawTexture(wheelPosition, wheelTexture);
		
		// Restoring the saved matrix keeps later GUI drawing unrotated.
		GUI.matrix=temp;
		
		
		
	}
}
