/*
 * Puzzle in which the player aims the security cameras at health-measure targets and applies
 * measures to them. On start it listens to the camera manager's detected and lost events. These
 * show the measure buttons while a HealthMeasureDetectionTarget is in view, disable measures
 * already placed and show the checkmark once that target is complete. A button press calls
 * TryApplyMeasure, which logs the result, costs 60 seconds of phone time when wrong, and on a
 * correct measure runs DoCheck. When every listed target reports all measures applied, the puzzle
 * completes, unsubscribes, hides its UI and after 1.5 seconds leaves the cameras and starts the
 * next dialog on the Level4 reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecurityPuzzle1 : Puzzle
{
    [SerializeField] private GameObject ui;
    [SerializeField] private List<Button> buttons;

    private int measureApplied;
    [SerializeField] private List<HealthMeasureDetectionTarget> healthMeasures;

    /// <summary>
    /// Indexed by the same typeIndex as the buttons list and used only to build log text.
    /// </summary>
    private List<string> measureNames = new List<string>() { "Hand Hygiene" ,  "Surface Disinfection" , "Isolation of Infected Patients" , "Hydration and Fluid Management" };

    public override void OnPuzzleCompleted()
    {
        SecurityCameraManager.Instance.OnTargetDetectedEvent.RemoveListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.RemoveListener(TargetLost);
        ui.SetActive(false);
        // The delay leaves the final checkmark on screen briefly before the camera view closes.
        Invoke(nameof(ExitCamera), 1.5f);
    }

    private void ExitCamera()
    {
        SecurityCameraManager.Instance.Deactivate();
        InspectionManager.Instance.ExitInspectInteraction(true);
        ((Level4)levelRef).StartSecurityRoom2Dialog();
    }

    public override void OnStartPuzzle()
    {
        QuestManager.Instance.UpdateQuest(405);
        SecurityCameraManager.Instance.OnTargetDetectedEvent.AddListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.AddListener(TargetLost);

    }

    public override void PuzzleCleanUp()
    {
    }

    /// <summary>
    /// Called after the manager has set its current target, so GetCurrentTargetInfo returns the
    /// object that was just detected.
    /// </summary>
    private void TargetDetected()
    {
        CameraDetectionTarget target = SecurityCameraManager.Instance.GetCurrentTargetInfo();
        if (target != null)
        {
            if (target is HealthMeasureDetectionTarget healthMeasureTarget)
            {
                ui.SetActive(true);
                if (healthMeasureTarget.IsAllMeasuresApplied() == true)
                {
                    SecurityCameraManager.Instance.ToggleCheckMarkOnNameDisplay(true);   
                }
                else
                {
                    SecurityCameraManager.Instance.ToggleCheckMarkOnNameDisplay(false);
                }
                // Each placed measure index is used directly as a buttons index, so the button
                // order must match the measure indices.
                foreach (int i in healthMeasureTarget.GetPlacedMeasures())
                {
                    buttons[i].interactable = false;
                }
            }
            else
            {
                SecurityCameraManager.Instance.ToggleCheckMarkOnNameDisplay(false);
                ui.SetActive(false);
                return;
            }
        }
        else
        {
            SecurityCameraManager.Instance.ToggleCheckMarkOnNameDisplay(false);
            ui.SetActive(false);
        }
    }

    /// <summary>
    /// Re-enables every button, so a measure chosen wrongly on a target becomes selectable again
    /// once the view leaves it and comes back, unless GetPlacedMeasures lists it.
    /// </summary>
    private void TargetLost()
    {
        ui.SetActive(false);
        foreach (Button b in buttons)
        {
            b.interactable = true;
        }
    }

    /// <summary>
    /// typeIndex picks both the button and the measure name. The button is disabled whether or not
    /// the measure was accepted, so a wrong choice can't be retried while the target stays in view.
    /// </summary>
    public void TryApplyMeasure(int typeIndex)
    {
        CameraDetectionTarget target = SecurityCameraManager.Instance.GetCurrentTargetInfo();
        if (target != null && target is HealthMeasureDetectionTarget healthMeasureTarget)
        {
            AudioManager.Instance.PlayUiClick();
            bool applied = healthMeasureTarget.TryApplyMeasure(typeIndex);
            buttons[typeIndex].interactable = false;
            if (applied == false)
            {
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, "Selected wrong measure to apply. Tried applying " + measureNames[typeIndex] + " To: " + healthMeasureTarget.LocalizedNameOfTarget.GetLocalizedString(), LogEntryDisplayType.Entry);
                PhoneManager.Instance.LoseTime(60f);
            }
            else
            {
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, "Selected correct measure to apply. Applied " + measureNames[typeIndex] + " To: " + healthMeasureTarget.LocalizedNameOfTarget.GetLocalizedString(), LogEntryDisplayType.Entry);
                if (healthMeasureTarget.IsAllMeasuresApplied() == true)
                {
                    SecurityCameraManager.Instance.ToggleCheckMarkOnNameDisplay(true);
                }
                DoCheck();
            }
        }
    }

    /// <summary>
    /// Stops at the first target that still lacks a measure. An empty healthMeasures list counts as
    /// done and completes the puzzle at once.
    /// </summary>
    public void DoCheck()
    {
        bool done = true;
        foreach (HealthMeasureDetectionTarget t in healthMeasures)
        {
            if (t.IsAllMeasuresApplied() == false)
            {
                done = false;
                break;
            }
        }
        if (done == true)
        {
            CompletePuzzle();
        }
    }
}
