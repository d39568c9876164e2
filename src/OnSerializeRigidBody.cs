/*
 * Chooses which rigidbody velocities are serialized: linear only, angular only, or all.
 */
using UnityEngine;

public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All,
}
