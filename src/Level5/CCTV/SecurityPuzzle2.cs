/*
 * Pairing puzzle played through the security cameras: the player selects a person and a location
 * with one button, in either order. Once both are held, equal TargetValue values other than -1
 * send the person walking to the location's point and turn off detection on both. Any other pair
 * clears the selection, logs a wrong entry and costs 60 seconds. Each finished walk raises the
 * stakeholder's done event, which counts toward puzzleCountValue and completes the puzzle when
 * reached. Completion unsubscribes from the camera events, disables every listed target and leaves
 * the camera system after 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecurityPuzzle2 : Puzzle
{
    [SerializeField] private GameObject ui;
    [SerializeField] private List<CameraDetectionTarget> detectionTargets;
    [SerializeField] private Button button;
    [SerializeField] private GameObject checkmark;

    /// <summary>
    /// Number of finished walks needed to complete the puzzle; puzzleCount is compared against it
    /// with &gt;=.
    /// </summary>
    [SerializeField] private int puzzleCountValue;
    private int puzzleCount;

    /// <summary>
    /// The selections held between button presses; each is cleared after every pair attempt, right
    /// or wrong.
    /// </summary>
    private LocationDetectionTarget location;
    private HumanDetectionTarget stakeholder;
    public override void OnPuzzleCompleted()
    {
        SecurityCameraManager.Instance.OnTargetDetectedEvent.RemoveListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.RemoveListener(TargetLost);
        ui.SetActive(false);
        foreach (CameraDetectionTarget d in detectionTargets)
        {
            d.DisableTargetDetection();
        }
        Invoke(nameof(ExitCameraSystem), 2f);
    }

    private void ExitCameraSystem()
    {
        SecurityCameraManager.Instance.Deactivate();
        InspectionManager.Instance.ExitInspectInteraction(true);
        ((Level4)levelRef).StartSecurityRoom3Dialog();
    }

    public override void OnStartPuzzle()
    {
        SecurityCameraManager.Instance.OnTargetDetectedEvent.AddListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.AddListener(TargetLost);
        foreach (CameraDetectionTarget d in detectionTargets)
        {
            d.ActivateTargetDection();
        }
    }

    public override void PuzzleCleanUp()
    {
    }

    private void TargetDetected()
    {
        ui.SetActive(true);
        DoUiCheck();
    }

    /// <summary>
    /// Marks the target in view as selected when it is the held stakeholder or the held location.
    /// The button is disabled and the checkmark shown; any other target gets an enabled button and
    /// no checkmark.
    /// </summary>
    private void DoUiCheck()
    {
        CameraDetectionTarget target = SecurityCameraManager.Instance.GetCurrentTargetInfo();
        if (target is HumanDetectionTarget humanDetectionTarget && stakeholder == humanDetectionTarget)
        {
            button.interactable = false;
            checkmark.SetActive(true);
        }
        else if (target is LocationDetectionTarget locationDetectionTarget && location == locationDetectionTarget)
        {
            button.interactable = false;
            checkmark.SetActive(true);
        }
        else
        {
            button.interactable = true;
            checkmark.SetActive(false);
        }
    }

    private void TargetLost()
    {
        ui.SetActive(false);
    }

    /// <summary>
    /// Selecting a second person or location replaces the earlier one of the same kind. A target
    /// that is neither kind is penalised at once. With nothing in view, only the pair check runs.
    /// </summary>
    public void TryMoveStakeholder()
    {
        CameraDetectionTarget target = SecurityCameraManager.Instance.GetCurrentTargetInfo();
        if (target != null)
        {
            AudioManager.Instance.PlayUiClick();
            if (target is HumanDetectionTarget htarget)
            {
                stakeholder = htarget;
            }
            else if (target is LocationDetectionTarget ltarget)
            {
                location = ltarget;
            }
            else
            {
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, "Selected wrong Point Of Interest", LogEntryDisplayType.Entry);
                PhoneManager.Instance.LoseTime(60f);
            }
        }

        if (location != null && stakeholder != null)
        {
            // A -1 value on either side means the pair can never match. Example: location value 2
            // with person value 2 starts a walk; person value 1 or -1 is wrong.
            if (stakeholder.TargetValue == -1 || location.TargetValue == -1)
            {
                location = null;
                stakeholder = null;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, "Selected wrong StakeHolder or Point of interest", LogEntryDisplayType.Entry);
                PhoneManager.Instance.LoseTime(60f);
            }
            else if (stakeholder.TargetValue == location.TargetValue)
            {
                // Subscribes before starting the walk, so completion of this walk is counted.
                stakeholder.OnDoneMovingEvent.AddListener(OnStackholderDoneMoving);
                stakeholder.DisableTargetDetection();
                stakeholder.TryTriggerWalk(location.LocationPoint);
                location.DisableTargetDetection();
                stakeholder = null;
                location = null;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, "Selected correct Stakeholder for Point of interest", LogEntryDisplayType.Entry);
            }
            else
            {
                location = null;
                stakeholder = null;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, "Selected wrong StakeHolder or Point of interest", LogEntryDisplayType.Entry);
                PhoneManager.Instance.LoseTime(60f);
            }
        }

        // Runs after every press so the checkmark and button reflect the new selection or the
        // cleared one.
        DoUiCheck();
    }

    /// <summary>
    /// Called once for each walk that finishes. With puzzleCountValue 3, the third finished walk
    /// completes the puzzle.
    /// </summary>
    public void OnStackholderDoneMoving()
    {
        puzzleCount++;
        if (puzzleCount >= puzzleCountValue)
        {
            CompletePuzzle();
        }
    }
}
