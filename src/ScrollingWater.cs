/*
 * Scrolls the main texture diagonally and bobs the object vertically while camera control is not
 * active.
 */
using UnityEngine;

public class ScrollingWater : MonoBehaviour {
	
	float offsetx; 
	public float speed = 1;
	public float height = 0;
	public float waterRiseSpeed = 0.1f;
	public bool moveWater = true;
	
	void Update () {
        
		if(CameraControl.SP != null && CameraControl.SP.enabled){
			//als het racen aan de gang is, niet cpu bezig houden
			return;
		}
        
		offsetx+= Time.deltaTime * speed /10;
      
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetx,offsetx));
		
      // Wraps the offset back to 0 once it reaches 1, so it stays within one texture repeat.
      if (offsetx >= 1.0f) {
            offsetx = 0;
        }
		
		if(moveWater){
			height += Time.deltaTime * waterRiseSpeed;
			if(height >= 1){
				height = -1;
			}
			// height runs from -1 to 1 and its absolute value is used, so y rises from 0 to 1 and
			// falls back to 0. That takes 20 s at the default speed of 0.1. The local x and z are
			// held at 0.
			transform.localPosition = new Vector3(0,Mathf.Abs(height),0);
		}
	}
}
