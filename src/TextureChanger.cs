/*
 * At start, puts one of two texture sets on the asphalt and grass materials: the 1 textures when
 * Level.map is 1 or 2, and the 0 textures otherwise.
 */
using UnityEngine;

public class TextureChanger : MonoBehaviour {

	public Texture asphalt0;
	public Texture asphalt1;

	public Texture grass0;
	public Texture grass1;

	public Material[] asphalt_mats;
	public Material grass_mat;
	
	void Start () {
	
		if(Level.map == 1 || Level.map == 2){
			
			for(int i = 0; i < asphalt_mats.Length; i++){
				
				asphalt_mats[i].mainTexture = asphalt1;
				
			}
			
			grass_mat.mainTexture = grass1;
			
		}else{
			
			for(int i = 0; i < asphalt_mats.Length; i++){
				
				asphalt_mats[i].mainTexture = asphalt0;
				
			}
			
			grass_mat.mainTexture = grass0;
			
		}
		
	}

}
