/*
 * Turns the object each fixed step to face the main camera, using the camera's up vector. It can
 * first level the target to its own height and then add an extra yaw, where 180 turns its forward
 * axis away.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

    public bool dontLookYAxis = true;
    public float addedAngle = 0;
	
	void FixedUpdate () {
        Vector3 targetPosition = Camera.main.transform.position;
        Vector3 upVector = Camera.main.transform.up;


        if (dontLookYAxis)
        {
            // Moving the target to the object's own height keeps it from pitching toward a camera
            // above or below it.
            targetPosition.y = this.transform.position.y;
        }
        this.transform.LookAt(targetPosition,upVector);
        if(addedAngle != 0)
        {
            this.transform.Rotate(0, addedAngle, 0);
        }
	}
}
