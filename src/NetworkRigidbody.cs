using UnityEngine;

/// <summary>
/// Owner sends its rigidbody state. Remote copies buffer it and play it back, either interpolated
/// or extrapolated.
/// </summary>
public class NetworkRigidbody : Photon.MonoBehaviour
{
    internal struct State
    {
        internal double timestamp;
        internal Vector3 pos;
        internal Vector3 velocity;
        internal Quaternion rot;
		
		internal Vector3 angularVelocity;
		internal float wheelTurning;
    }
 
 
    public double m_ExtrapolationLimit = 0.5; // How many seconds we can extrapolate before we can't continue extrapolating.
    State[] m_BufferedState = new State[20]; // Buffer at 10 states per 1 seconds. Message sending rate should be higher than this (15 per second seems good).
    int m_TimestampCount;  //Keep track of what slots are used
	
	/// <summary>
	/// At 0 the playback time equals PhotonNetwork.time, so interpolation only happens when the
	/// newest state is stamped later than that.
	/// </summary>
	double m_InterpolationBackTime;
	
	VehiclePhysics physics;
    
    void Awake()
    {
		if( GameManager.SP != null )
		{
        	GameManager.SP.CheckMyViewID( gameObject );
		}
		
		physics = GetComponent<VehiclePhysics>();

		// Owned or ownerless cars are driven locally. Remote copies turn off their physics so only
		// this component moves them.
		if ( photonView.isMine || photonView.owner == null )
		{
            enabled = false;
		}
		else
		{
			physics.enabled = false;
		}
    }
 
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if( stream.isWriting )
        {
			Vector3 pos = transform.position;
			Quaternion rot = transform.rotation;
			Vector3 velocity = rigidbody.velocity;
			Vector3 angularVelocity = rigidbody.angularVelocity;

			// Adds the steering turn applied per fixed step, in world space, so receivers
			// extrapolate the turn being steered into.
			Vector3 targetTurnSpeed = GetComponent<VehiclePhysics>().steering.turnSpeed * Time.fixedDeltaTime;
			angularVelocity += transform.TransformDirection( targetTurnSpeed );

            stream.Serialize( ref pos );
            stream.Serialize( ref velocity );
            stream.Serialize( ref rot );
			stream.Serialize( ref angularVelocity );

			// Field order must match the reading side exactly: pos, velocity, rot,
			// angularVelocity, wheel turn.
			stream.Serialize( ref physics.steering.wheelTurnAmount );
        }
        else
        {
            // We're the client. Receive and buffer the information
            Vector3 receivedPos = Vector3.zero;
            Vector3 lastVelocity = Vector3.zero;
            Quaternion receivedRot = Quaternion.identity;
            Vector3 angularVelocity = Vector3.zero;
			float receivedTurnAmount = 0;

            // Receive latest state information
            stream.Serialize( ref receivedPos );
            stream.Serialize( ref lastVelocity );
            stream.Serialize( ref receivedRot );
			stream.Serialize( ref angularVelocity );
			
			stream.Serialize( ref receivedTurnAmount );
            
            // Shift the buffer sideways, deleting state 20
            for (int i=m_BufferedState.Length-1;i>=1;i--)
            {
                m_BufferedState[i] = m_BufferedState[i-1];
            }
 
            // Record current state in slot 0
            State state;
			
			state.timestamp = info.timestamp;
            
            state.pos = receivedPos;
            state.velocity = lastVelocity;
            state.rot = receivedRot;
			state.angularVelocity = angularVelocity;
			state.wheelTurning = receivedTurnAmount;

            m_BufferedState[0] = state;
 
            // Update used slot count, however never exceed the buffer size
            // Slots aren't actually freed so this just makes sure the buffer is
            // filled up and that uninitalized slots aren't used.
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);
 
            // Check if states are in order, if it is inconsistent you could reshuffel or
            // drop the out-of-order state. Nothing is done here
            for (int i=0;i<m_TimestampCount-1;i++)
            {
                // Out-of-order states are only logged and stay in the buffer.
                if (m_BufferedState[i].timestamp < m_BufferedState[i+1].timestamp)
				{
                    Debug.Log("State inconsistent");
				}
            }
        }
    }
 
 
    // This only runs where the component is enabled, which is only on remote peers (server/clients).
    void FixedUpdate() 
    {		
        // Nothing to play back before the first state arrives.
        if (m_TimestampCount == 0)
            return;

        // This is the target playback time of the rigid body
        double interpolationTime = PhotonNetwork.time - m_InterpolationBackTime;

		// Scans from newest to oldest for the first state at or before playback time, falling back
		// to the oldest used slot.
		if (m_BufferedState[0].timestamp > interpolationTime)
        {
            for (int i=0;i<m_TimestampCount;i++)
            {
                // Find the state which matches the interpolation time (time+0.1) or use last state
                if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1) 
                {
                        // The state one slot newer (<100ms) than the best playback state
                    State rhs = m_BufferedState[Mathf.Max(i-1, 0)];
                        // The best playback state (closest to 100 ms old (default time))
                    State lhs = m_BufferedState[i];
                    
						// Use the time between the two slots to determine if interpolation is necessary
                    double length = rhs.timestamp - lhs.timestamp;
                    float t = 0.0F;
                    // As the time difference gets closer to 100 ms t gets closer to 1 in 
                    // which case rhs is only used
                    // Example:
                    // Time is 10.000, so sampleTime is 9.900 
                    // lhs.time is 9.910 rhs.time is 9.980 length is 0.07
                    // t is 0.01/0.07 = 0.1428
                    if (length > 0.0001)
                        t = (float)((interpolationTime - lhs.timestamp) / length);
                        
						// if t=0 => lhs is used directly
                    transform.localPosition = Vector3.Lerp(lhs.pos, rhs.pos, t);
                    transform.localRotation = Quaternion.Slerp(lhs.rot, rhs.rot, t);
                    // Returning here skips the wheel, chassis and suspension update below, which
                    // only runs after extrapolation.
                    return;
                }
            }
        }
        else
        {
			// If this is lhs
			State latest = m_BufferedState[0];
			
			// Calculate time delta
			float delta = (float)(interpolationTime - latest.timestamp);
			// Extrapolates no further than the limit, so a silent owner's copy stops there.
			delta = Mathf.Min(delta, (float)m_ExtrapolationLimit);
			// Calculate angle to rotate
			float angle = delta * latest.angularVelocity.magnitude * Mathf.Rad2Deg;
			// Turn towards destoination, extrapolate
			Quaternion angleDelta = Quaternion.AngleAxis( angle, latest.angularVelocity );
			Quaternion targetRotation = angleDelta * latest.rot;
			
			// Put player in the middle of the interpolation time when extrapolating
			Vector3 targetPos = latest.pos + latest.velocity * delta;
			
			// Within half a second of travel at current speed (10 at speed 20), it eases 30% per
			// step. Farther away, it snaps.
			float dist = rigidbody.velocity.magnitude * 0.5f;
			if ( ( transform.position - targetPos ).magnitude < dist )
			{
				transform.position -= ( transform.position - targetPos ) * 0.3f;
			}
			else
			{
				transform.position = targetPos;
			}
			
			rigidbody.rotation = Quaternion.Slerp( rigidbody.rotation, targetRotation, 0.3f );
			rigidbody.velocity = latest.velocity;
			rigidbody.angularVelocity = latest.angularVelocity;
        }
		
		// Wheel turn closes 25% of the gap to the newest received value per step.
		physics.steering.wheelTurnAmount -= (physics.steering.wheelTurnAmount - m_BufferedState[0].wheelTurning ) * 0.25f;

		Vector3 relativeVelocity = transform.InverseTransformDirection( rigidbody.velocity );
		
		physics.chassis.forwardVelocity = relativeVelocity.z;
		// sideAccel must be read before sideVelocity is overwritten. It is the change in local
		// sideways velocity over one step.
		physics.chassis.sideAccel = relativeVelocity.x - physics.chassis.sideVelocity;
	    physics.chassis.sideVelocity = relativeVelocity.x;

		// Needed here because VehiclePhysics is disabled on remote copies.
		physics.ApplySuspension();
	}
}
