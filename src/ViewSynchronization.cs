/// <summary>
/// Options how OnPhotonSerializeView should synchronize in PUN (used by PhotonView's ObservedComponent(s) code).
/// </summary>
/// <remarks>
/// Unreliable sends each synchronization update as unreliable message. These are not guaranteed to arrive
/// and may come in a different order than they were sent.
/// Reliable sends every synchronization update as reliable message. These will be sent in order, which 
/// might cause ugly jumps in movement.
/// While sending updates reliable, the delta compression will check if some values are the same as before. 
/// This creates messages that  vary in size.
/// </remarks>
public enum ViewSynchronization
{
    /// <summary>No synchronization. Can be used to RPC only.</summary>
    Off,
    
    /// <summary>Uses WriteDeltaCompressed over a reliable connection (the previous state must arrive).</summary>
    ReliableDeltaCompressed,
    
    /// <summary>Uses UDP-like unreliable transfer for the OnSerilizePhotonView calls.</summary>
    Unreliable

}
