/*
 * Walks a passenger along a spline path with an animation. On arrival, the passenger is either
 * seated in the stored vehicle or sent back to a pool. GoToBus must run before a boarding
 * passenger arrives, because the boarding branch of LateUpdate uses the vehicle it stores.
 */
using UnityEngine;
using SWS;  //SPLINE WAYPOINTS!!!
using PathologicalGames;  //POOLS!!!

public class Pasager : MonoBehaviour {
	
	public int tip_pasager;
	
	public bool exit_bus = false;
	
	private Vehicle veh;
	
	public Transform[] path_points;

	public splineMove path_follow;
	
	public Animation anim;

	public string anim_name = "Michael";

	public void GoToBus(Vehicle v){

		
		veh = v;
		
		anim.CrossFade(anim_name);
		
		path_follow.StartMove();
		
	}


	public void ExitBus(){

		
		anim.CrossFade(anim_name);
		
		path_follow.StartMove();
		
	}

	void LateUpdate(){

		
		if(!exit_bus){
			
			// Boarding ends within 0.25 units of path_points[4], so the array needs at least five
			// points.
			if(Vector3.Distance(path_points[4].position, path_follow.transform.position) < 0.25f){

				
				veh.AddPassengerSitDown(tip_pasager);
				
				anim.Stop();
				
				gameObject.SetActive(false);

				
				
			}
			
		}else{
			
			if(Vector3.Distance(path_points[3].position, path_follow.transform.position) < 0.25f){
				anim.Stop();
				// Exiting passengers return to the exitpass pool rather than being deactivated.
				PathologicalGames.PoolManager.Pools["exitpass"].Despawn(transform);
			}
			
		}
		
	}
	
}
