/*
 * Garage screen that spawns one vehicle prefab at a time from Resources, shows its stats and XP
 * unlock price, and lets the player page through the models, select one, or unlock one by sharing.
 * currVehicle is the shared state: each page change destroys the old instance, spawns the new
 * prefab, then refreshes the buttons, the info panel, the share button and the price. Every unlock
 * check compares the total XP to XpToUnlock.
 */
using UnityEngine;

public class VehicleChooser : MonoBehaviour {

	public MainMenu mainMenu;	
    public GameObject btn_select; 
    public GameObject btn_purchase; 

    public GameObject btn_share_unlock; 

	[HideInInspector]
	public int currVehicle;
	public UILabel vehicle_price;
	private GameObject vehicle;
	private ShowroomVehicle showroom_vehicle;
	public Transform vehicle_spawn_pos;

	public GameObject Panel_BusInfo;

    public UILabel val_horsepower;	
    public UILabel val_torque;	
    public UILabel val_maxpassengers;	

	/// <summary>
	/// Paging wraps currVehicle within 0 to 16, so it loads VehiclesGarage/bus0 to bus16.
	/// </summary>
	private int totVehicles = 17;


	void Start () {
			
		// Start does not set the select and purchase buttons; they keep their authored state until
		// the first page change.
		currVehicle = Level.GetVehicle();
		vehicle = (GameObject) Object.Instantiate(Resources.Load("VehiclesGarage/bus" + currVehicle),vehicle_spawn_pos.position, vehicle_spawn_pos.rotation);
		showroom_vehicle = vehicle.GetComponent<ShowroomVehicle>();
		
		ChangeVehiclePrice ();
		UpdateInfoPanel();
	    FBCheck();
	}
	
	
	public void ChangeVehicle(bool direction_right){
		Object.Destroy(vehicle);
		if(direction_right){
			// Forward paging wraps 16 to 0. Backward paging uses mod, so 0 becomes 16 instead of
			// -1.
			currVehicle = (++currVehicle)%totVehicles;
		} else {
			currVehicle = mod(--currVehicle,totVehicles);
		}
		vehicle = (GameObject) Object.Instantiate(Resources.Load("VehiclesGarage/bus" + currVehicle),vehicle_spawn_pos.position, vehicle_spawn_pos.rotation);
		showroom_vehicle = vehicle.GetComponent<ShowroomVehicle>();

		
		if(Level.GetTotalXP() >= XpToUnlock(currVehicle)){
			btn_select.SetActive(true); 
			btn_purchase.SetActive(false);
		}else{
			btn_select.SetActive(false); 
			btn_purchase.SetActive(true);
		}
		
		UpdateInfoPanel();
		FBCheck();
		ChangeVehiclePrice ();
	}
	
	
	public void SelectVehicle(){
		Level.SetVehicle(currVehicle);
	}
	
	
    /// <summary>
    /// The share button shows only for vehicle 1, while it is still locked and the share unlock has
    /// not been used.
    /// </summary>
    private void FBCheck(){
		if(Level.GetFbShareUnlockVehicle() == 1){
			btn_share_unlock.SetActive(false);
		} else if(currVehicle == 1){
			if(Level.GetTotalXP() >= XpToUnlock(1)){
				btn_share_unlock.SetActive(false);
			}else{ 
		        btn_share_unlock.SetActive(true);			
			}
		}else {
			btn_share_unlock.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Records the share and marks vehicle 1 as purchased, so XpToUnlock returns 0 for it and the
	/// price reads UNLOCKED.
	/// </summary>
	public void FbSharedToUnlock(){
		btn_share_unlock.SetActive(false);
		Level.SetFbShareUnlockVehicle(1);
		
		Level.SetPurchasedVehicle(1, 1);
	    ChangeVehiclePrice();
	
		btn_select.SetActive(true); 
		btn_purchase.SetActive(false);
	}
	
	
	private void UpdateInfoPanel(){
		val_horsepower.text = showroom_vehicle.horsepower.ToString() + " HP";
		val_torque.text = showroom_vehicle.torque.ToString() + " NM";
		val_maxpassengers.text = showroom_vehicle.max_passengers.ToString();
	}
	
	
	
	private void ChangeVehiclePrice(){
		   
		if(Level.GetTotalXP() >= XpToUnlock(currVehicle)){		
			vehicle_price.text = "UNLOCKED";
			vehicle_price.color = Color.green;
		} else {
			// The "#,###" format groups thousands, so 20000 shows as 20,000.
			vehicle_price.text = "UNLOCK AT\n" + XpToUnlock(currVehicle).ToString("#,###") + " XP";
			vehicle_price.color = Color.red;
		}
	
	}
	
	public void UpdateGUIPurchasedVehicle(){
		ChangeVehiclePrice();
		btn_select.SetActive(true); 
		btn_purchase.SetActive(false);
		UpdateInfoPanel();
	}
	
	
	/// <summary>
	/// Checks the purchase flag of currVehicle, not of b, but every call here passes b equal to
	/// currVehicle. A purchased model costs 0. Otherwise model 0 is free, model 1 costs 5000 until
	/// it is shared, and from model 2 each step adds 10000, with any value past 16 capped at
	/// 150000.
	/// </summary>
	private int XpToUnlock(int b){
		int ret = 0;
		if(Level.GetPurchasedVehicle(currVehicle) == 1) {
			ret = 0;
		} else {
		    switch(b)
		    {
		        case 0:
					ret = 0;
					break;			
		        case 1:
		        	if(Level.GetFbShareUnlockVehicle() == 0) {
		            	ret = 5000; //Share to unlock 
		        	 }
		        	else {
		            	ret = 0; 
		        	}
					break;
		                
		        case 2:
		            ret = 10000;
					break;			
		        case 3:
		            ret = 20000;
					break;			
		        case 4:
		            ret = 30000;
					break;			
		        case 5:
		            ret = 40000;
					break;			
		        case 6:
		            ret = 50000;
					break;			
		        case 7:
		            ret = 60000;
					break;			
		        case 8:
		            ret = 70000;
					break;			
		        case 9:
		            ret = 80000;
					break;			
		        case 10:
		            ret = 90000;
					break;			
		        case 11:
		            ret = 100000;
					break;			
		        case 12:
		            ret = 110000;
					break;			
		        case 13:
		            ret = 120000;
					break;			
		        case 14:
		            ret = 130000;
					break;			
		        case 15:
		            ret = 140000;
					break;			
		        case 16:
		            ret = 150000;
					break;			
		        default:
		            ret = 150000;
					break;			
		    }
		}
	    return ret;
	}
	
	
	
	
	/// <summary>
	/// Gives a remainder that stays non-negative for positive m: mod(-1, 17) is (-1 + 17) % 17 =
	/// 16.
	/// </summary>
	private int mod(int x, int m) {  
    return (x%m + m)%m;
	}


}
