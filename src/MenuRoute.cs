/*
 * Shows one of three state markers for a route, chosen from Level's stored value for it, and
 * starts the game on that route when it is clicked and playable.
 */
using UnityEngine;

public class MenuRoute : MonoBehaviour {
	public GameObject locked;
	public GameObject unlocked;
	public GameObject done;
	public int map_id;
	public int route_id;
	public MainMenu mainMenu;
	private bool can_play;

	// Use this for initialization
	private void Start () {
		// A value of 0 means locked, while 1 and 2 both allow play; any other value leaves the
		// markers untouched and can_play false.
		if(Level.GetRoutesInfo(map_id,route_id)==0){
			locked.SetActive(true);
			unlocked.SetActive(false);
			done.SetActive(false);
			can_play=false;
		}
		else if(Level.GetRoutesInfo(map_id,route_id)==1){
			locked.SetActive(false);
			unlocked.SetActive(true);
			done.SetActive(false);
			can_play=true;
		}
		else if(Level.GetRoutesInfo(map_id,route_id)==2){
			locked.SetActive(false);
			unlocked.SetActive(false);
			done.SetActive(true);
			can_play=true;
		}
	}
	

	private void OnClick(){
		// Clicks on a locked route do nothing.
		if(can_play){
			Level.route=route_id;
			MainMenu.StartGame();
		}
	}

}
