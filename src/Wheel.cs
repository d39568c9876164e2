using UnityEngine;

/// <summary>
/// One wheel of a car, on a child object of it. A ray cast down the car's up axis through the
/// wheel's rest point finds the ground; a spring and damper there push the car up. The wheel object
/// itself is moved to the contact, turned by the steering (wheelTurnAngle) and rolled.
/// </summary>
public class Wheel : MonoBehaviour
{
	public float radius = 0.4f;
	public float suspensionLength = 0.5f;
	// Per wheel, in m/s² per metre of compression and per m/s of compression speed (times the
	// car's mass). With four wheels the car sits about 0.12 m into the travel.
	public float suspensionSpring = 20;
	public float suspensionDamper = 4.5f;
	// Compression speed (m/s) that plays the suspension sound.
	public float hardLandingSpeed = 4;
	// Degrees the wheel turns at full steering; 0 for wheels that don't steer.
	public float wheelTurnAngle;
	// Bounce: the rest length swings up to this much longer, at this speed (rad/s).
	[System.NonSerialized] public float suspensionGangstaAmount;
	[System.NonSerialized] public float suspensionGangstaSpeed;

	Vector3 restPosition;
	Quaternion restRotation;
	float rollAngle;
	VehicleSound sound;
	// This step's end-of-travel stop: where it pushes, 1 / the car's mass as felt there, and the
	// impulse given so far (-1 when the wheel is not at the end of its travel).
	Vector3 stopPoint;
	float stopFelt;
	float stopImpulse;

	void Awake()
	{
		restPosition = transform.localPosition;
		restRotation = transform.localRotation;
	}

	/// <summary>
	/// Applies this wheel's suspension force to the car and returns whether it touches the ground.
	/// </summary>
	public bool UpdateSuspension(VehiclePhysics car)
	{
		Rigidbody body = car.rigidbody;
		Transform carTransform = car.transform;
		Vector3 up = carTransform.up;
		Vector3 origin = transform.parent.TransformPoint(restPosition);
		stopImpulse = -1;
		float rest = suspensionLength + suspensionGangstaAmount * (0.5f + 0.5f * Mathf.Sin(Time.time * suspensionGangstaSpeed));

		// The ray starts level with the car's centre, inside its own box, which it therefore does
		// not hit.
		float lift = Vector3.Dot(carTransform.position - origin, up);
		RaycastHit hit;
		bool onGround = Physics.Raycast(origin + up * lift, -up, out hit, lift + rest + radius);
		float compression = onGround ? lift + rest + radius - hit.distance : 0;
		if (onGround && !body.isKinematic)
		{
			float speed = -Vector3.Dot(body.GetPointVelocity(origin), up);
			// Out of travel the spring stiffens (up to a limit, so a wheel that comes down deep
			// does not throw the car) and this corner stops falling at once (StopCorner).
			float spring = Mathf.Min(compression, rest + 0.25f);
			float damped = speed;
			if (compression > rest)
			{
				Vector3 arm = carTransform.InverseTransformDirection(Vector3.Cross(origin - body.worldCenterOfMass, up));
				Vector3 inertia = body.inertiaTensor;
				stopFelt = 1 / body.mass + arm.x * arm.x / inertia.x + arm.y * arm.y / inertia.y + arm.z * arm.z / inertia.z;
				stopPoint = origin;
				stopImpulse = 0;
				damped = Mathf.Min(speed, 0);
			}
			float force = suspensionSpring * spring + suspensionDamper * damped;
			if (compression > rest)
			{
				force += (spring - rest) * suspensionSpring * 4;
			}
			body.AddForceAtPosition(up * Mathf.Max(0, force) * body.mass, origin);

			if (speed > hardLandingSpeed)
			{
				if (sound == null)
				{
					sound = car.GetComponent<VehicleSound>();
				}
				if (sound != null)
				{
					sound.PlaySuspensionSound();
				}
			}
		}

		float drop = onGround ? Mathf.Clamp(rest - compression, 0, rest) : rest;
		transform.localPosition = restPosition + transform.parent.InverseTransformDirection(-up) * drop;
		rollAngle = Mathf.Repeat(rollAngle + car.chassis.forwardVelocity / radius * Time.fixedDeltaTime * Mathf.Rad2Deg, 360);
		transform.localRotation = Quaternion.Euler(rollAngle, wheelTurnAngle * car.steering.wheelTurnAmount, 0) * restRotation;
		return onGround;
	}

	/// <summary>
	/// At the end of its travel, adds to this corner's stop the impulse that brings it to rest
	/// along the car's up axis, or takes back what now throws it up (a stop only pushes). Run in
	/// rounds over all the wheels of the car, the stops settle on the ones that bring every such
	/// corner to rest together, whatever the order of the wheels: a level landing adds no roll.
	/// </summary>
	public void StopCorner(VehiclePhysics car)
	{
		if (stopImpulse < 0)
		{
			return;
		}
		Rigidbody body = car.rigidbody;
		Vector3 up = car.transform.up;
		float speed = -Vector3.Dot(body.GetPointVelocity(stopPoint), up);
		float total = Mathf.Max(0, stopImpulse + speed / stopFelt);
		body.AddForceAtPosition(up * (total - stopImpulse), stopPoint, ForceMode.Impulse);
		stopImpulse = total;
	}
}
