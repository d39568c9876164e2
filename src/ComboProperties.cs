/*
 * A serializable data holder with no behaviour of its own. Fields without NonSerialized are saved
 * and editable in the Inspector with the defaults shown. Fields marked NonSerialized are skipped
 * by Unity serialization and start from their initializers each run, so they act as runtime
 * scratch state.
 */
using UnityEngine;

[System.Serializable]
public class ComboProperties
{
    public float distance = 6;
    public float yOffset = 4;
    public float xAngleOffset = 20;

    public float rotationSmoothing_Follow = 5;
    public float positionSmoothing_Follow = 7;

    public float rotationSmoothing_Smooth = 5;
    public float positionSmoothing_Smooth = 3;

    [System.NonSerialized]
    public float lerpValue = 0;

    public float smoothingFromFollowToSmooth = 1;
    public float smoothingFromSmoothToFollow = 1;


    public float maxRotationSpeed = 200;

    [System.NonSerialized]
    public bool goingBackwards = false;

    [System.NonSerialized]
    public float directionMultiplier = 0;

    [System.NonSerialized]
    public float lastRotationAngle =0;

    [System.NonSerialized]
    public float extraTilt = 0;

    [System.NonSerialized]
    public float displacement = 0;

    [System.NonSerialized]
    public Vector3 lastDirection = Vector3.zero;

    [System.NonSerialized]
    public bool reset = false;

    [System.NonSerialized]
    public float resetTime = 0.0f;

    [System.NonSerialized]
    public float smoothingMultiplier = 1;

    [System.NonSerialized]
    public float smoothingMultiplier2 = 1;

    /// <summary>
    /// Starts at 1, not at the configured distance of 6, so it holds no meaningful value until
    /// runtime code writes it.
    /// </summary>
    [System.NonSerialized]
    public float currentDistance = 1;
}
