/*
 * Lets the player look through a list of scene security cameras with an on-screen joystick and
 * pick out detection targets. Activate sets the index to -1 and calls SwitchCamera(true), so the
 * first camera in the list comes up; Deactivate turns the feed, overlay, joystick and renderer
 * feature off. While the manager is active, Update runs CameraFunction every frame. It turns the
 * active camera within its limits, casts a ray to find a CameraDetectionTarget and eases the lens
 * field of view toward the zoom goal. A newly found target plays a lens tween whose completion
 * fills the name and info texts and raises OnTargetDetectedEvent; losing it clears the UI and
 * raises OnTargetLostEvent, and puzzle scripts listen to both events.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PinePie.SimpleJoystick;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class SecurityCameraManager : MonoBehaviour
{
    /// <summary>
    /// Backs Instance; Awake keeps the first manager and destroys the GameObject of any later one.
    /// </summary>
    private static SecurityCameraManager instance;

    [HideInInspector]
    public static SecurityCameraManager Instance => instance;

    /// <summary>
    /// Only colliders on these layers can stop the detection ray, so a target must sit on one of
    /// them to be found.
    /// </summary>
    [SerializeField] private LayerMask layerToDetect;
    [SerializeField] private List<SecurityCamera> cameras;

    [SerializeField] private JoystickController joyStick;

    [Header("UI")]
    [SerializeField] private GameObject camFeedUi;

    [Space(10)]
    [SerializeField] private float zoomSpeed = 3;
    /// <summary>
    /// These are field-of-view values, so maxZoom (30) is the narrower, zoomed-in view and minZoom
    /// (60) is the wide, zoomed-out view.
    /// </summary>
    [SerializeField] private float maxZoom = 30;
    [SerializeField] private float minZoom = 60;

    [SerializeField] private Button zoomInButton;
    [SerializeField] private Button zoomOutButton;

    [SerializeField] private Button nextButton;
    [SerializeField] private Button previousButton;

    [SerializeField] private GameObject cameraOverlay;
    [SerializeField] private GameObject largeLens;
    [SerializeField] private Image smallLens;
    [SerializeField] private TextMeshProUGUI camName;
    [SerializeField] private TextMeshProUGUI targetNameDisplay;
    [SerializeField] private GameObject checkmark;

    [SerializeField] private List<TextMeshProUGUI> targetInformation;

    private Transform cameraMount;
    private Transform cameraPivot;

    private float currentYaw;
    private float currentPitch;

    private bool isActive;
    private SecurityCamera activeCamera;
    private int currentCameraIndex;

    private CameraDetectionTarget currentTarget;

    [Header("Rotation Settings")]
    [Tooltip("How fast the camera rotates.")]
    public float rotationSpeed = 35f;
    [Tooltip("Maximum angle for vertical rotation (looking up/down).")]
    public float pitchLimit = 45f;
    [Tooltip("Maximum angle for horizontal rotation (looking left/right). Set to 360 for full rotation.")]
    public float yawLimit = 90f;
    /// <summary>
    /// Keeps the inspector yaw limit so SwitchCamera can rebuild yawLimit from it for each camera
    /// without adding to the previous camera's value.
    /// </summary>
    private float baseYawLimit;

    private CinemachineCamera currentCam;
    private float currentZoomValue = 60;

    private bool isZooming;
    private bool isZoomingIn;

    [SerializeField] private Ease easeType;
    [SerializeField] private float lensAnimateSpeed;

    [SerializeField] private float lensRotationAmount = -180;

    [HideInInspector]
    public UnityEvent OnTargetDetectedEvent;

    [HideInInspector]
    public UnityEvent OnTargetLostEvent;

    [SerializeField] private ScriptableRendererFeature rendererFeature;

    /// <summary>
    /// Ray length for target detection: the active camera's MinRange when zoomed out and its
    /// MaxRange from the moment a zoom-in starts.
    /// </summary>
    private float rayCastRange;
    [SerializeField] private bool useCRT;

    #region Audio Variables

    [Header("Audio")]
    [SerializeField] private AudioClip cameraZoomIn;
    [SerializeField] private AudioClip cameraZoomOut;
    [SerializeField] private AudioClip targetDetected;

    #endregion

    #region Awake

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        baseYawLimit = yawLimit;
    }

    #endregion

    /// <summary>
    /// Steps the index with wrap-around. With three cameras, next from index 2 gives 0 and previous
    /// from index 0 gives -1, then 2. It then resets the view state and target UI for the newly
    /// active camera.
    /// </summary>
    public void SwitchCamera(bool next)
    {
        AudioManager.Instance.PlayUiClick();
        if (next == true)
        {
            currentCameraIndex++;
        }
        else
        {
            currentCameraIndex--;
        }

        if (currentCameraIndex >= cameras.Count) { currentCameraIndex = 0; }
        if (currentCameraIndex < 0) { currentCameraIndex = cameras.Count - 1; }

        if (activeCamera != null)
        {
            activeCamera.DeactivateCamera();
        }

        // A new camera starts centred and wide, so the zoom buttons are set to match: zoom-out
        // disabled and zoom-in enabled.
        currentYaw = 0;
        currentPitch = 0;
        currentZoomValue = minZoom;

        zoomOutButton.interactable = false;
        zoomInButton.interactable = true;

        activeCamera = cameras[currentCameraIndex];
        activeCamera.ActivateCamera();
        rayCastRange = activeCamera.MinRange;

        cameraPivot = activeCamera.transform;
        cameraMount = activeCamera.CameraTransform;
        currentCam = activeCamera.Cam;

        // Limits yaw for this camera using the pivot's localRotation.y plus the stored base limit.
        yawLimit = cameraPivot.localRotation.y + baseYawLimit;

        camName.text = LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_Camera") + (currentCameraIndex + 1).ToString();
        currentTarget = null;
        ToggleJoyStick(true);

        ResetTargetLensUI();
    }

    /// <summary>
    /// Clears all target UI and raises OnTargetLostEvent. UpdateTargetLensUI also calls it, so a
    /// switch from one target to another raises a lost event before the new detected event.
    /// </summary>
    private void ResetTargetLensUI()
    {
        targetNameDisplay.transform.parent.gameObject.SetActive(false);
        targetNameDisplay.text = "";
        // Kills the running rotate and scale tweens on the lens transform and the colour tween on
        // the image before resetting them. Without this, an unfinished animation would keep
        // overwriting the reset values.
        if (DOTween.IsTweening(  smallLens.transform, true))
        {
            smallLens.transform.DOKill();
            smallLens.DOKill();
        }
        smallLens.transform.localScale = Vector3.one;
        smallLens.transform.localEulerAngles = Vector3.zero;
        smallLens.color = Color.white;
        OnTargetLostEvent?.Invoke();
        foreach (TextMeshProUGUI t in targetInformation)
        {
            t.transform.parent.gameObject.SetActive(false);
            t.text = "";
        }

    }

    private void UpdateTargetLensUI()
    {
        ResetTargetLensUI();
        smallLens.DOColor(Color.red, lensAnimateSpeed).SetEase(easeType);
        smallLens.transform.DOLocalRotate(new Vector3(0, 0, lensRotationAmount), lensAnimateSpeed, RotateMode.FastBeyond360).SetEase(easeType);
        // Only the scale tween carries the completion callback, so the target's name and info
        // appear once the lens has finished shrinking.
        smallLens.transform.DOScale(0.75f, lensAnimateSpeed).SetEase(easeType).OnComplete(ShowTargetInfo);
    }

    private void ShowTargetInfo()
    {
        // The target may be gone by the time the tween ends; in that case no detected event or
        // sound is raised.
        if (currentTarget == null)
        {
            return;
        }

        OnTargetDetectedEvent?.Invoke();
        if (targetDetected != null)
        {
            AudioManager.Instance.PlaySoundEffect(targetDetected);
        }
        targetNameDisplay.transform.parent.gameObject.SetActive(true);
        targetNameDisplay.text = currentTarget.LocalizedNameOfTarget.GetLocalizedString();

        // Fills the info slots in order and stops once every slot is used. With three slots and
        // five strings, only the first three are shown.
        int index = 0;
        foreach (string t in currentTarget.OtherInfo)
        {
            targetInformation[index].transform.parent.gameObject.SetActive(true);
            targetInformation[index].text = t;
            index++;
            if (index >= targetInformation.Count) { return; }
        }
    }

    public void Activate()
    {
        if (useCRT == true)
        {
            rendererFeature.SetActive(true);
        }
        PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_InspectedSecurityCams"), LogEntryDisplayType.Entry);
        // Set to -1 so that the increment in SwitchCamera lands on index 0.
        currentCameraIndex = -1;
        SwitchCamera(true);
        isActive = true;
        largeLens.gameObject.SetActive(true);
        cameraOverlay.gameObject.SetActive(true);
        camFeedUi.gameObject.SetActive(true);
        ToggleJoyStick(true);

        ToggleCheckMarkOnNameDisplay(false);
    }

    public void ToggleCheckMarkOnNameDisplay(bool value)
    {
        checkmark.SetActive(value);
    }

    public void Deactivate()
    {
        // The renderer feature is turned off here whether or not useCRT enabled it in Activate.
        rendererFeature.SetActive(false);
        isActive = false;

        if (activeCamera != null)
        {
            activeCamera.DeactivateCamera();
        }

        ResetTargetLensUI();

        largeLens.gameObject.SetActive(false);
        cameraOverlay.gameObject.SetActive(false);
        camFeedUi.gameObject.SetActive(false);
        ToggleJoyStick(false);
        ToggleCheckMarkOnNameDisplay(false);
    }

    public void ToggleJoyStick(bool value)
    {
        joyStick.gameObject.SetActive(value);
    }

    public CameraDetectionTarget GetCurrentTargetInfo()
    {
        return currentTarget;
    }

    void Start()
    {

    }

    /// <summary>
    /// Only starts a zoom; CameraFunction performs it over later frames. The isZooming guard
    /// ignores a second press until the current zoom settles, and the switch buttons stay locked so
    /// the camera can't change mid-zoom.
    /// </summary>
    public void ZoomIn()
    {
        if (isZooming == true)
        {
            return;
        }
        AudioManager.Instance.PlaySoundEffect(cameraZoomIn);

        isZoomingIn = true;
        isZooming = true;
        rayCastRange = activeCamera.MaxRange;

        zoomInButton.interactable = false;
        nextButton.interactable = false;
        previousButton.interactable = false;
    }

    public void ZoomOut()
    {
        if (isZooming == true)
        {
            return;
        }
        AudioManager.Instance.PlaySoundEffect(cameraZoomOut);

        // The ray shortens as soon as a zoom-out starts, not when it ends.
        rayCastRange = activeCamera.MinRange;

        isZoomingIn = false;
        isZooming = true;

        zoomOutButton.interactable = false;
        nextButton.interactable = false;
        previousButton.interactable = false;
    }

    public void ToggleButtons(bool value)
    {
        nextButton.interactable = value;
        previousButton.interactable = value;
    }

    void Update()
    {
        if (isActive == true && activeCamera != null)
        {
            CameraFunction();
        }
    }

    private float mouseX;
    private float mouseY;

    private RaycastHit hit;

    /// <summary>
    /// Runs each frame while a camera is active, in this order: rotation, then target detection
    /// with the new aim, then one zoom step.
    /// </summary>
    private void CameraFunction()
    {
        // Joystick input is scaled by rotationSpeed and frame time, so turning speed is in degrees
        // per second rather than per frame.
        mouseX = joyStick.InputDirection.x * rotationSpeed * Time.deltaTime;
        mouseY = joyStick.InputDirection.y * rotationSpeed * Time.deltaTime;

        currentYaw += mouseX;
        currentYaw = Mathf.Clamp(currentYaw, -yawLimit, yawLimit);
        cameraPivot.localEulerAngles = new Vector3(cameraPivot.localEulerAngles.x, currentYaw, cameraPivot.localEulerAngles.z);

        // Calculate pitch and clamp it
        currentPitch -= mouseY;
        currentPitch = Mathf.Clamp(currentPitch, -pitchLimit, pitchLimit);
        cameraMount.localEulerAngles = new Vector3(currentPitch, cameraMount.localEulerAngles.y, cameraMount.localEulerAngles.z);

        // The ray starts at the camera's raycast point and follows its forward axis. Both are read
        // after the rotation above, so detection matches this frame's aim.
        if (Physics.Raycast(activeCamera.RayCastPoint.position, activeCamera.RayCastPoint.TransformDirection(Vector3.forward), out hit, rayCastRange, layerToDetect))
        {
            // A hit on a different object replaces the target only if that object has a
            // CameraDetectionTarget. A hit on a plain collider leaves the current target in place;
            // only a complete miss clears it.
            if (currentTarget != null && currentTarget.gameObject != hit.transform.gameObject)
            {
                if (hit.transform.TryGetComponent(out CameraDetectionTarget new_target))
                {
                    currentTarget = new_target;
                    UpdateTargetLensUI();
                }
            }
            else if (currentTarget == null)
            {
                if (hit.transform.TryGetComponent(out CameraDetectionTarget new_target))
                {
                    currentTarget = new_target;
                    UpdateTargetLensUI();
                }
            }
        }
        else
        {
            if (currentTarget != null)
            {
                currentTarget = null;
                ResetTargetLensUI();
            }
        }

        if (isZooming == true)
        {
            if (isZoomingIn == true)
            {
                // Moves a fixed fraction of the remaining distance each frame. With zoomSpeed 3
                // and a 0.016 s frame, t is 0.048, so 60 goes to 58.56, and each later step gets
                // smaller.
                currentZoomValue = Mathf.Lerp(currentZoomValue, maxZoom, zoomSpeed * Time.deltaTime);
            }
            else
            {
                currentZoomValue = Mathf.Lerp(currentZoomValue, minZoom, zoomSpeed * Time.deltaTime);
            }
            currentCam.Lens.FieldOfView = currentZoomValue;
            if (isZoomingIn == true)
            {
                // Lerp only approaches the goal, so the zoom counts as done within 0.2 degrees,
                // here at a field of view of 30.2 or less. Then the opposite zoom button and the
                // switch buttons unlock.
                if (currentZoomValue - maxZoom <= 0.2f)
                {
                    isZooming = false;
                    zoomOutButton.interactable = true;
                    nextButton.interactable = true;
                    previousButton.interactable = true;
                }
            }
            else
            {
                if (minZoom - currentZoomValue <= 0.2f)
                {
                    isZooming = false;
                    zoomInButton.interactable = true;
                    nextButton.interactable = true;
                    previousButton.interactable = true;
                }
            }
        }
    }
}
