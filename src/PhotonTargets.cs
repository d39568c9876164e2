/// <summary>
/// Values are implicit, 0 to 4 in this order, so inserting or reordering members renumbers every
/// later target; append new ones at the end.
/// </summary>
public enum PhotonTargets
{
    /// <summary>Sends the RPC or event to all.</summary>
    All,

    /// <summary>Sends the RPC or event to the other players. If you are the only player in a room, the RPC or event is not executed.</summary>
    Others,

    /// <summary>Sends the RPC or event to the master client only.</summary>
    MasterClient,

    /// <summary>Sends the RPC or event to all, including the past. All receives will execute the RPC. Careful: Event-cache can become big.</summary>
    AllBuffered,

    /// <summary>Sends the RPC or event to others, including the past. All receives will execute the RPC. Careful: Event-cache can become big.</summary>
    OthersBuffered,
}
