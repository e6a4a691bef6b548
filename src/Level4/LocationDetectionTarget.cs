/*
 * Detection target that also exposes a transform marking its location.
 */
using UnityEngine;

public class LocationDetectionTarget : CameraDetectionTarget
{
    [SerializeField] private Transform locationPoint;

    public Transform LocationPoint => locationPoint;
}
