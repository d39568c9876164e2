/*
 * While its renderer is visible, turns this object toward the main camera each frame. Checkpoints
 * turn only around the vertical axis, and only when more than 60 units away. Other objects face
 * the camera fully when more than 20 units away. Closer than that, the rotation is left as it was,
 * unless checkDistance is false.
 */
using UnityEngine;

public class BilletjesScript : MonoBehaviour {
	
	Camera cam;
	Transform camTrans;
	Transform thisTrans;
	
	public Renderer ren;
	
	public bool checkpoint;
	public bool checkDistance= true;
	
	void Awake(){
		if(ren == null){
			ren = renderer;
		}
		cam = Camera.main;
		camTrans = cam.transform;
		thisTrans = transform;
	}
	
	void Update(){
		if(ren.isVisible){
			if(checkpoint){
				if(!checkDistance || Vector3.Distance(camTrans.position,thisTrans.position) > 60) { 
					Vector3 toHorizon = camTrans.position - thisTrans.position;
					// Zeroing x and z leaves only the height gap, so the target is the camera's
					// position at this object's height. For example, object (0,0,0) and camera
					// (10,5,0) give the target (10,0,0), which keeps the object upright.
					toHorizon.x = toHorizon.z = 0;
					
					thisTrans.LookAt( camTrans.position - toHorizon);
				}
			}
			else{
				if(!checkDistance || Vector3.Distance(camTrans.position,thisTrans.position) > 20){
					thisTrans.LookAt( camTrans.position );
				}
			}
		}
	}
}
