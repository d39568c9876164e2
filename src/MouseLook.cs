using UnityEngine;

/// MouseLook rotates the transform based on the mouse delta.
/// Minimum and Maximum values can be used to constrain the possible rotation
/// To make an FPS style character:
/// - Create a capsule.
/// - Add a rigidbody to the capsule
/// - Add the MouseLook script to the capsule.
///		-> Set the mouse look to use MouseX. (You want to only turn character but not tilt it)
/// - Add FPSWalker script to the capsule

/// - Create a camera. Make the camera a child of the capsule. Reset it's transform.
/// - Add a MouseLook script to the camera.
///		-> Set the mouse look to use MouseY. (You want the camera to tilt up and down like a head. The character already turns.)
[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	float rotationY = 0F;
	
	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw is read back from the transform each frame, so any other change to the y
			// rotation is kept, and yaw is never clamped here.
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			// Pitch is accumulated in its own field because localEulerAngles.x comes back as
			// 0..360, so a pitch of -10 reads as 350 and would clamp wrongly.
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			// Negated so that a positive mouse Y tilts the view up. Roll is forced to zero.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			// Turns about the local y axis relative to the current rotation, leaving pitch to a
			// separate MouseY look on a child.
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Keeps the current yaw so that only the tilt changes, like a head on a turning body.
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Freezing the rigidbody's rotation stops physics from fighting the rotation set by the mouse.
	/// </summary>
	void Start ()
	{
		// Make the rigid body not change rotation
		   if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
