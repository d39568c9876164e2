/*
 * Each fixed step positions this camera around the target vehicle by blending two candidate poses.
 * The follow pose uses the vehicle's own axes and can swing from behind to beside to in front. The
 * behind pose trails a smoothed travel direction. The blend weight combo.lerpValue drifts toward
 * the follow pose while the vehicle is grounded and not skidding, and toward the behind pose
 * otherwise. After SetTarget or ResetCamera, the follow pose alone is used for resetTime seconds,
 * snapping on the first step. Speed then shortens the distance, widens the field of view and adds
 * shake. physics is assigned only in SetTarget.
 */
using System.Xml.XPath;
using UnityEngine;

public class FollowCamera : MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so the last FollowCamera to wake is the one reachable here.
	/// </summary>
	public static FollowCamera SP;
	
	public Transform target;
	
	VehiclePhysics physics;

	Camera mainCam;
	Camera secondCam;

	public MonoBehaviour script;
	public MonoBehaviour script2;

	public GameObject cameraEnvEffect;


	public ComboProperties combo = new ComboProperties();

	void Awake()
	{
		SP = this;
		
		mainCam = Camera.main;
		// The first child camera of the main camera; its field of view is kept equal to the main
		// one on non-mobile builds.
		secondCam = mainCam.transform.GetChild(0).GetComponent<Camera>();
		
		if( GameUtils.IsStandalone() )
		{
			script.enabled = true;
			script2.enabled = true;
		}

		if( cameraEnvEffect != null && !GameUtils.IsMobile() )
		{
			// Only on non-mobile builds; the effect is parented to the camera at local offset (0,
			// 6, 12).
			GameObject newEnv = (GameObject)Object.Instantiate( cameraEnvEffect, transform.position, transform.rotation );

			newEnv.transform.parent = transform;
			newEnv.transform.localPosition = new Vector3( 0, 6, 12 );
		}
	}

	void FixedUpdate()
	{
		if ( target )
		{
			float oldVal = combo.directionMultiplier;
			float dirChangeVal = 0;
			// Forward speed pushes the multiplier toward 1 (behind) and reverse toward -1 (in
			// front), e.g. forwardVelocity 20 at a 0.02 step adds 0.06.
			if( physics.chassis.onGround && !physics.chassis.skidding )
			{
				combo.directionMultiplier += physics.chassis.forwardVelocity * Time.fixedDeltaTime * 0.15f;

				dirChangeVal = combo.directionMultiplier - oldVal;
			}
			else
			{
				// Projects the camera onto a segment running forward from backPos for twice the
				// distance: at backPos dir is 0 and val is 1, at the far end dir is 1 and val is
				// -1; the multiplier then eases toward val.
				Vector3 backPos = target.position + target.up * combo.yOffset - target.forward * combo.currentDistance;

				Vector3 a = target.forward * combo.currentDistance*2;
				Vector3 b = transform.position - backPos;

				float dir = (Vector3.Dot( a.normalized, b ) / a.magnitude);
				float getDir = Mathf.Clamp01( dir );
				float val = -(getDir - 0.5f) * 2;

				combo.directionMultiplier -= (combo.directionMultiplier - val) * 0.5f * Time.fixedDeltaTime;
			}

			combo.directionMultiplier = Mathf.Clamp( combo.directionMultiplier, -1f, 1f );

			// Adds the last change scaled by 40, so the yaw and tilt react to a turn before the
			// multiplier itself gets there.
			float addedDir = Mathf.Clamp( combo.directionMultiplier + dirChangeVal * 40, -1f, 1f );
			// 1 when the camera is beside the car (addedDir 0), 0 when fully behind or in front.
			float extraTiltVal = 1f - Mathf.Abs( addedDir );
			
			Quaternion rot = target.rotation;

			// Which side of the car the camera is on, so the yaw swing and side offset go that
			// way.
			float tiltDir = Mathf.Sign( Vector3.Dot( target.right, target.position - transform.position ) );

			combo.extraTilt -= (combo.extraTilt - Mathf.SmoothStep(0, 1, extraTiltVal) * 40) * Time.fixedDeltaTime * 4f;


			// Yaw (1 - addedDir) * 90: 0 degrees at addedDir 1, 90 at 0, 180 at -1.
			rot *= Quaternion.Euler( combo.xAngleOffset + combo.extraTilt, (1f - addedDir) * 90 * tiltDir, 0 );

			Vector3 wantedPos = target.position + target.up * combo.yOffset - target.forward * combo.currentDistance * combo.directionMultiplier;
			
			float displaceVal = Mathf.Sin( extraTiltVal * Mathf.PI / 2 );
			combo.displacement -= (combo.displacement - displaceVal) * Time.fixedDeltaTime * 4f;

			// Shifts the camera up to 5 units sideways while it is beside the car.
			wantedPos += combo.displacement * target.right * -tiltDir * 5;
			
			rot *= Quaternion.Euler( 0, 0, physics.chassis.sideVelocity * 1f );

			Quaternion rotStep = QuaternionSmooth( transform.rotation, rot, combo.rotationSmoothing_Follow * Time.fixedDeltaTime * combo.smoothingMultiplier2  );
			Vector3 posStep = Vector3.Lerp( transform.position , wantedPos, combo.positionSmoothing_Follow * Time.fixedDeltaTime * combo.smoothingMultiplier );

			// A reset skips smoothing once so the camera jumps straight to the follow pose.
			if( combo.reset )
			{
				posStep = wantedPos;
				rotStep = rot;
				combo.reset = false;
			}
			
			//Lookat behind
			if( target.rigidbody.velocity.magnitude > 0.5f)
			{
				Vector3 velocity = target.rigidbody.velocity;

				if( physics.chassis.onGround )
				{
					// On the ground the stored direction turns toward velocity by at most dt*10
					// radians per step; in the air it takes velocity at once.
					combo.lastDirection = Vector3.RotateTowards( combo.lastDirection, velocity,  Time.fixedDeltaTime * 10, 10000 );
				}
				else
				{
					combo.lastDirection = velocity;
				}
				

				// Damps the vertical part so slopes and jumps tilt the behind view less.
				combo.lastDirection.y *= 0.75f;
				combo.lastDirection.Normalize();
			}

			Quaternion behindRot = Quaternion.LookRotation( combo.lastDirection ) * Quaternion.Euler( combo.xAngleOffset, 0, 0 );
			// An up vector perpendicular to the travel direction and lying in the plane it shares
			// with world up.
			Vector3 up = Vector3.Cross( combo.lastDirection, Vector3.Cross( Vector3.up, combo.lastDirection ) ).normalized;

			Vector3 behindPos = target.position + up * combo.yOffset - combo.lastDirection * combo.currentDistance;

			if( physics.chassis.onGround )
			{
				behindRot *= Quaternion.Euler( 0, 0, physics.chassis.sideVelocity * 0.75f );
			}

			Quaternion rotStep2 = QuaternionSmooth( transform.rotation, behindRot, combo.rotationSmoothing_Smooth * Time.fixedDeltaTime  );
			Vector3 posStep2 = Vector3.Lerp( transform.position , behindPos, combo.positionSmoothing_Smooth * Time.fixedDeltaTime  );

			// While resetTime counts down, only the follow pose is applied.
			if( combo.resetTime <= 0 )
			{
				if( physics.chassis.onGround && !physics.chassis.skidding )
				{
					combo.lerpValue = Mathf.Lerp( combo.lerpValue, 0, combo.smoothingFromSmoothToFollow * Time.fixedDeltaTime );
				}
				else
				{
					combo.lerpValue = Mathf.Lerp( combo.lerpValue, 1, combo.smoothingFromFollowToSmooth * Time.fixedDeltaTime );
				}

				transform.position = Vector3.Lerp( posStep , posStep2, combo.lerpValue );
				transform.rotation = Quaternion.Slerp( rotStep, rotStep2, combo.lerpValue );
			}
			else
			{
				transform.position = posStep;
				transform.rotation = rotStep;

				combo.resetTime -= Time.fixedDeltaTime;
			}
			
			float vel = target.rigidbody.velocity.magnitude;
			float maxSpeedSmoothness = Mathf.Lerp(combo.positionSmoothing_Follow, combo.positionSmoothing_Smooth, combo.lerpValue);
			// Faster means closer: distance 10, speed 30, smoothing 10 gives 10 - 3.3 = 6.7.
			combo.currentDistance = combo.distance - vel / maxSpeedSmoothness * 1.1f;

			
			// Field of view 60 at speed 20 or less, rising linearly to 100 at 80.
			float getFieldOfView = Mathf.InverseLerp( 20, 80, vel );
			float fieldOfView = Mathf.Lerp( 60, 100, getFieldOfView);

			if( physics.input.boostInput )
			{
				fieldOfView += 10;
			}
			if( GameUtils.IsMobile() )
			{
				combo.currentDistance = combo.distance - vel * 0.75f / maxSpeedSmoothness * 1.1f;
			}
			else
			{
				// Eases 10% of the gap per step.
				mainCam.fieldOfView -= (mainCam.fieldOfView - fieldOfView) * 0.1f;
				secondCam.fieldOfView = mainCam.fieldOfView;
			}

			// Shake grows from 0 at speed 40 to 1.75 degrees at 200.
			float getShaking = Mathf.InverseLerp( 40, 200, vel );
			float shaking = Mathf.Lerp( 0, 1.75f, getShaking);
			
			if( physics.input.boostInput )
			{
				shaking += 0.25f;
			}

			transform.Rotate(Random.onUnitSphere * shaking);
		}
	}

	public Quaternion QuaternionSmooth( Quaternion from, Quaternion to, float smoothing )
	{
		return Quaternion.Slerp( from , to, smoothing );
	}

	public void SetTarget( Transform newtransform )
	{
		target = newtransform;
		physics = target.GetComponent<VehiclePhysics>();
		combo.lastDirection = newtransform.forward;

		ResetCamera();
	}

	/// <summary>
	/// Restores the start state and holds the follow pose for 3 seconds.
	/// </summary>
	public void ResetCamera()
	{
		combo.reset = true;
		combo.resetTime = 3;
		combo.directionMultiplier = 1;
		combo.currentDistance = combo.distance;
		combo.lerpValue = 0;
		combo.extraTilt = 0;
		combo.displacement = 0;
	}
}
