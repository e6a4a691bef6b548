/*
 * Wraps a Cinemachine camera mounted on a pivot. Start records both rest rotations, ActivateCamera
 * shows the camera, and DeactivateCamera restores a field of view of 60 and both rotations before
 * hiding it.
 */
using UnityEngine;
using Unity.Cinemachine;

public class SecurityCamera : MonoBehaviour
{
    [SerializeField] private string camName;

    public string CamName => camName;

    [SerializeField] private CinemachineCamera cam;

    [SerializeField] private float minRange;

    [SerializeField] private float maxRange;

    public float MinRange => minRange;

    public float MaxRange => maxRange;

    private Quaternion originalPivotRotation;

    private Quaternion origialCameraRotation;

    /// <summary>
    /// RayCastPoint and CameraTransform both return the camera's own transform.
    /// </summary>
    public Transform RayCastPoint => cam.transform;

    public Transform CameraTransform => cam.transform;

    public CinemachineCamera Cam => cam;

    private void Start()
    {
        originalPivotRotation = transform.localRotation;

        origialCameraRotation = cam.transform.localRotation;
    }

    public void ActivateCamera()
    {
        cam.gameObject.SetActive(true);
    }

    public void DeactivateCamera()
    {
        // Resetting here means the next activation starts from the rest view, whatever zoom or
        // turn was applied before.
        cam.Lens.FieldOfView = 60;

        transform.localRotation = originalPivotRotation;

        cam.transform.localRotation = origialCameraRotation;

        cam.gameObject.SetActive(false);
    }
}
