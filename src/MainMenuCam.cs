/*
 * Sways the menu camera with a random drifting angular velocity, while pulling it steadily back to
 * its starting local rotation. Because of that pull, the drift never wanders far.
 */
using UnityEngine;

public class MainMenuCam : MonoBehaviour {

	Quaternion origRotation;
	Vector3 vel = Vector3.zero;
	
	public float velocityMultiplier = 1;
	
	// Use this for initialization
	void Start () {
		
		origRotation = transform.localRotation;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		Vector3 randomVelocity = Random.insideUnitSphere;
		// Dropping z means the random kicks never add roll, only pitch and yaw, in degrees.
		randomVelocity.z =0;
		
		vel += randomVelocity * 0.01f;
		
		// Damping is scaled by the physics step: at 0.02 s, vel loses 0.6% per step.
		vel -= vel * Time.fixedDeltaTime * 0.3f;
		
		Quaternion newRotation = transform.localRotation;
		
		newRotation *= Quaternion.Euler( vel * velocityMultiplier );
		
		
		// Moves a fraction fixedDeltaTime of the way back to origRotation each step, 2% at 0.02 s.
		newRotation = Quaternion.Slerp(newRotation, origRotation, 1 * Time.fixedDeltaTime);
		transform.localRotation = newRotation;
		
	}
}
