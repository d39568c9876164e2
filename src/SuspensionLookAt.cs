/*
 * Each frame aims this part, using the parent's up, at a point beside the target offset by half
 * its render extent. The offset is flipped when this part sits at positive local x. The part then
 * gets a 90 degree yaw toward its side plus an extraAngle roll.
 */
using UnityEngine;

public class SuspensionLookAt : MonoBehaviour {

	public Transform target;
	public float extraAngle;

	Quaternion addedRotation;
	float addedRightVector;


	void Start()
	{
		addedRightVector = target.renderer.bounds.extents.x/2;
		
		if( transform.localPosition.x > 0 )
		{
			addedRightVector *= -1;
		}
	}

	void Update () 
	{

		Debug.DrawLine( target.position + target.right * addedRightVector, transform.position, Color.green );
		Debug.DrawRay( target.position, target.right * addedRightVector, Color.yellow );

		transform.LookAt(target.position + target.right * addedRightVector, transform.parent.up);

		if( transform.localPosition.x > 0 )
		{
			transform.rotation *= Quaternion.Euler( 0, -90 , extraAngle );
		}
		else
		{
			transform.rotation *= Quaternion.Euler( 0, 90, extraAngle );
		}
	}

}
