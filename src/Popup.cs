/*
 * Shows one coloured feedback message at a time. Go sets the text and colour, and LateUpdate then
 * grows the label, floats it upward, and finally hides and resets it. A message sent while another
 * is showing waits in a single slot and appears on the frame the current one finishes, and a later
 * call overwrites any message still waiting. Colour code 0 also records a mistake on main.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

	public MainGameplay main;
	public UILabel popup;
	
	public Color green;
	public Color red;
	public Color blue;
	
	private float target_scale = 2.0f;
	private float scale_speed = 0.6f;
	
	private string next_msg;
	private int next_col;
	private bool isNext = false;
	
	private bool go = false;
	private bool go_up = false;

	public void Go(string m, int c){
		
		// The mistake is counted when Go is called, even if the message is only queued.
		if(c == 0){
			
			main.tot_mistakes++;
			main.bad_action = true;
			
		}
		
		if(!go){
			
			popup.text = m;
			if(c == 1){
				
				popup.color = green;
				
			}else if(c == 0){
				
				popup.color = red;
				
			}else{
				
				//blue or other, because switch statements did not work here then..
				popup.color = blue;
				
			}
			popup.gameObject.SetActive(true);
			
			go = true;
			
		}else{
			
			next_msg = m;
			next_col = c;
			
			isNext = true;
			
		}
	}
	
	void LateUpdate(){

	
		if(go){
			
			// The lerp factor depends on frame rate. At 60 fps it is about 0.01, so starting from
			// the reset scale of 1.2, the gap to 2.0 shrinks by about 1% a frame and drops below
			// 0.5 after roughly 47 frames.
			popup.gameObject.transform.localScale = new Vector3(Mathf.Lerp(popup.gameObject.transform.localScale.x, target_scale, Time.deltaTime * scale_speed), 
			                                                    Mathf.Lerp(popup.gameObject.transform.localScale.y, target_scale, Time.deltaTime * scale_speed), 
			                                                    popup.gameObject.transform.localScale.z);
			
			if(popup.gameObject.transform.localScale.x > target_scale - 0.5f){
				
				go_up = true;
				
			}
			
		}
		
		if(go_up){
			
			popup.transform.position = new Vector3(0, Mathf.Lerp(popup.transform.position.y, 2.0f, Time.deltaTime * 1.0f), 0.0f);
			
			if(popup.transform.position.y >= 1.3f){
				
				// Resetting the scale to 1.2 makes the next message grow from the same starting
				// size.
				popup.transform.position = new Vector3(0, 0, 0);
				popup.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 0); 
				go = false;
				go_up = false;
				popup.gameObject.SetActive(false);
			}
			
		}
		
		if(isNext && !go){
			
			isNext = false;
			
			popup.text = next_msg;
			if(next_col == 1){
				
				popup.color = green;
				
			}else if(next_col == 0){
				
				popup.color = red;
				
			}else{
				
				//blue or other, because switch statements did not work here then..
				popup.color = blue;
				
			}
			popup.gameObject.SetActive(true);
			
			go = true;
			
		}
		
	}
	
}
