using UnityEngine;

/// <summary>
/// Arcade car physics. Each fixed step the input becomes forces on the car's rigidbody: thrust and
/// boost along the car, friction, a steering turn, sideways grip, skids, tilt in the air and the
/// suspension of the Wheel children. Forces are scaled by the rigidbody's mass (and torques by its
/// inertia), so the handling does not depend on the mass.
/// </summary>
public class VehiclePhysics : MonoBehaviour
{
	[System.Serializable]
	public class Chassis
	{
		[System.NonSerialized] public bool onGround;
		[System.NonSerialized] public bool skidding;
		// The car's box touched something in the last physics step (a crash when the wheels are
		// not on the ground).
		[System.NonSerialized] public bool bodyContact;
		// Local velocity along the car (z) and to its right (x), in m/s.
		[System.NonSerialized] public float forwardVelocity;
		[System.NonSerialized] public float sideVelocity;
		// Change of sideVelocity over the last step (m/s per step).
		[System.NonSerialized] public float sideAccel;

		// Accelerations in m/s². Top speed on the ground is thrustForce / (forwardFriction + airFriction).
		public float thrustForce = 20;
		public float reverseThrust = 0.5f;
		public float forwardFriction = 0.5f;
		public float airFriction = 0.1f;
		public float boostForce = 15;
		public float handbrakeForce = 8;
		// Most sideways acceleration the tyres give, gripping and skidding.
		public float sideGrip = 35;
		public float skidGrip = 15;
		// m/s; the stop-skid acceleration is in m/s per step, as sideAccel.
		public float sidewaysVelocityToSkid = 8;
		public float sidewaysVelocityToStopSkid = 2;
		public float sidewaysAccelToStopSkid = 0.2f;
		// The handbrake starts a skid above this speed when steering.
		public float handbrakeSkidSpeed = 8;
	}

	[System.Serializable]
	public class InputState
	{
		// -1..1 (larger sums are clamped here).
		[System.NonSerialized] public float thrustInput;
		[System.NonSerialized] public float steeringInput;
		[System.NonSerialized] public bool handbrakeInput;
		[System.NonSerialized] public bool boostInput;
		[System.NonSerialized] public float tiltInput;
	}

	[System.Serializable]
	public class Stunting
	{
		// Yaw acceleration (rad/s²) from steering while skidding or in the air, and the yaw
		// friction (1/s) that limits it; in the air the friction is a quarter.
		public float griplessTurnAccel = 4;
		public float turnFriction = 4;
		// Pitch acceleration (rad/s²) from tiltInput in the air and its friction (1/s).
		public float tiltAccel = 6;
		public float tiltFriction = 1;
	}

	[System.Serializable]
	public class Steering
	{
		// rad/s² and rad/s of yaw while gripping; full turn rate from fullTurnSpeed m/s up.
		public float turnAccel = 6;
		public float maxTurnSpeed = 1.5f;
		public float fullTurnSpeed = 8;
		// How fast the wheels follow the steering (turn amounts per second).
		public float wheelTurnSpeed = 5;
		// Local turn rate of the car (rad/s, y is yaw).
		[System.NonSerialized] public Vector3 turnSpeed;
		// -1..1, the steered wheels turn by this times their wheelTurnAngle.
		[System.NonSerialized] public float wheelTurnAmount;
	}

	public Chassis chassis = new Chassis();
	public InputState input = new InputState();
	public Stunting stunting = new Stunting();
	public Steering steering = new Steering();

	Wheel[] wheels;
	bool touched;

	void FixedUpdate()
	{
		Rigidbody body = rigidbody;
		if (body == null || body.isKinematic)
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		chassis.bodyContact = touched;
		touched = false;

		ApplySuspension();

		Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
		chassis.sideAccel = localVelocity.x - chassis.sideVelocity;
		chassis.sideVelocity = localVelocity.x;
		chassis.forwardVelocity = localVelocity.z;

		float thrust = Mathf.Clamp(input.thrustInput, -1, 1);
		float steer = Mathf.Clamp(input.steeringInput, -1, 1);
		float tilt = Mathf.Clamp(input.tiltInput, -1, 1);
		Vector3 spin = transform.InverseTransformDirection(body.angularVelocity);
		Vector3 accel = Vector3.zero;
		Vector3 angularAccel = Vector3.zero;

		steering.wheelTurnAmount = Mathf.MoveTowards(steering.wheelTurnAmount, steer, steering.wheelTurnSpeed * dt);

		accel.z -= chassis.airFriction * chassis.forwardVelocity;
		if (input.boostInput)
		{
			accel.z += chassis.boostForce;
		}

		if (chassis.onGround)
		{
			float speed = Mathf.Abs(chassis.forwardVelocity);
			float force = thrust * chassis.thrustForce;
			if (thrust < 0 && chassis.forwardVelocity < 0.5f)
			{
				force *= chassis.reverseThrust;
			}
			accel.z += force - chassis.forwardFriction * chassis.forwardVelocity;
			if (input.handbrakeInput)
			{
				accel.z -= Mathf.Clamp(chassis.forwardVelocity / dt, -chassis.handbrakeForce, chassis.handbrakeForce);
			}

			// Skids start when the car slides too fast sideways, or by handbrake and steering.
			float sideSpeed = Mathf.Abs(chassis.sideVelocity);
			if (!chassis.skidding)
			{
				chassis.skidding = sideSpeed > chassis.sidewaysVelocityToSkid || (input.handbrakeInput && steer != 0 && speed > chassis.handbrakeSkidSpeed);
			}
			else if ((!input.handbrakeInput && sideSpeed < chassis.sidewaysVelocityToStopSkid && Mathf.Abs(chassis.sideAccel) < chassis.sidewaysAccelToStopSkid) || body.velocity.magnitude < 3)
			{
				chassis.skidding = false;
			}

			float grip = chassis.skidding || input.handbrakeInput ? chassis.skidGrip : chassis.sideGrip;
			accel.x -= Mathf.Clamp(chassis.sideVelocity / dt, -grip, grip);

			if (chassis.skidding)
			{
				angularAccel.y = steer * stunting.griplessTurnAccel - stunting.turnFriction * spin.y;
				steering.turnSpeed.y = spin.y;
			}
			else
			{
				// Reversing turns the other way; at low speed the car turns less.
				float direction = chassis.forwardVelocity < -0.5f ? -1 : 1;
				float wanted = steer * steering.maxTurnSpeed * direction * Mathf.Clamp01(speed / steering.fullTurnSpeed);
				steering.turnSpeed.y = Mathf.MoveTowards(steering.turnSpeed.y, wanted, steering.turnAccel * dt);
				angularAccel.y = (steering.turnSpeed.y - spin.y) / dt;
			}
		}
		else
		{
			chassis.skidding = false;
			angularAccel.y = steer * stunting.griplessTurnAccel - stunting.turnFriction * 0.25f * spin.y;
			angularAccel.x = tilt * stunting.tiltAccel - stunting.tiltFriction * spin.x;
			steering.turnSpeed.y = spin.y;
		}

		body.AddForce(transform.TransformDirection(accel) * body.mass);
		AddAngularAcceleration(body, angularAccel);
	}

	// The engine's messages while the car's box touches another box.
	void OnCollisionEnter()
	{
		touched = true;
	}

	void OnCollisionStay()
	{
		touched = true;
	}

	void AddAngularAcceleration(Rigidbody body, Vector3 localAccel)
	{
		body.AddTorque(transform.TransformDirection(Vector3.Scale(localAccel, body.inertiaTensor)));
	}

	/// <summary>
	/// Runs the suspension of every Wheel child and sets chassis.onGround when at least half of
	/// the wheels touch the ground. Also called for remote copies, whose physics is disabled.
	/// </summary>
	public void ApplySuspension()
	{
		if (wheels == null)
		{
			wheels = GetComponentsInChildren<Wheel>();
		}
		int grounded = 0;
		foreach (Wheel wheel in wheels)
		{
			if (wheel.UpdateSuspension(this))
			{
				grounded++;
			}
		}
		// The corners at the end of their travel are stopped together, in rounds (Wheel.StopCorner).
		for (int round = 0; round < 8; round++)
		{
			foreach (Wheel wheel in wheels)
			{
				wheel.StopCorner(this);
			}
		}
		chassis.onGround = wheels.Length > 0 && grounded * 2 >= wheels.Length;
	}

	/// <summary>
	/// Stops the car before it is put somewhere else (respawn); the stunts in progress end.
	/// </summary>
	public void Reset()
	{
		if (rigidbody != null)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		chassis.onGround = false;
		chassis.skidding = false;
		chassis.bodyContact = false;
		chassis.forwardVelocity = 0;
		chassis.sideVelocity = 0;
		chassis.sideAccel = 0;
		steering.turnSpeed = Vector3.zero;
		steering.wheelTurnAmount = 0;
		input.boostInput = false;
		input.tiltInput = 0;

		VehicleStunting stunts = GetComponent<VehicleStunting>();
		if (stunts != null && stunts.enabled)
		{
			stunts.EndSequence();
		}
	}
}
