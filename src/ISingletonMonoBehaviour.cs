/*
 * Exposes a single read-only boolean, isSingletonObject, for implementers to report.
 */
using UnityEngine;

interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
