/// <summary>Options how OnPhotonSerializeView should synchronize in PUN.</summary>
public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    /// <summary>
    /// PositionAndRotation leaves scale out, and All adds scale.
    /// </summary>
    PositionAndRotation,
    All
}
