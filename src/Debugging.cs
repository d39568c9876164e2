/*
 * Declares only a private VehiclePhysics field and has no methods.
 */
using UnityEngine;

public class Debugging : MonoBehaviour {
	
	VehiclePhysics player;
	
}
