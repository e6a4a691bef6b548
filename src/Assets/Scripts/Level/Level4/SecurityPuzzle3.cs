/*
 * Runs a camera puzzle in which detecting a human target opens a three-answer question, and enough
 * correct answers finish the puzzle. OnStartPuzzle subscribes to the camera manager's detected and
 * lost events and enables every listed detection target; TargetDetected picks the question from
 * the target's value, and OnQuestionAnswered scores the button pressed. currentQuestion and
 * correctQuestionIndex carry the open question between those two calls. OnPuzzleCompleted
 * unsubscribes, disables the targets and, two seconds later, leaves the camera view and starts the
 * closing dialog.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SecurityPuzzle3 : Puzzle
{
    [SerializeField] private List<CameraDetectionTarget> detectionTargets;
    [SerializeField] private List<StackholderQuestion> stackholderQuestions;
    /// <summary>
    /// Counts correct answers; compared with the question list size to decide completion.
    /// </summary>
    private int puzzleCount;
    [SerializeField] private GameObject questionUI;
    [SerializeField] private TMPro.TextMeshProUGUI questionDisplay;
    [SerializeField] private TMPro.TextMeshProUGUI answer1Text;
    [SerializeField] private TMPro.TextMeshProUGUI answer2Text;
    [SerializeField] private TMPro.TextMeshProUGUI answer3Text;
    private StackholderQuestion currentQuestion;
    /// <summary>
    /// Stays -1 until a question opens, so no button index from 1 to 3 matches before then.
    /// </summary>
    int correctQuestionIndex = -1;

    [Space(10)]
    [SerializeField] private SimpleInteraction captainFeedbackTrigger;
    [SerializeField] private DialogContainer puzzleDoneDialog;


    public override void OnPuzzleCompleted()
    {
        SecurityCameraManager.Instance.OnTargetDetectedEvent.RemoveListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.RemoveListener(TargetLost);
        questionUI.SetActive(false);
        foreach (CameraDetectionTarget cameraDetectionTarget in detectionTargets)
        {
            cameraDetectionTarget.DisableTargetDetection();
        }
        // Invoke finds ExitCameraSystem by name after a 2-second delay, so renaming that method
        // silently breaks this step.
        Invoke("ExitCameraSystem", 2f);

    }

    private void ExitCameraSystem()
    {
        SecurityCameraManager.Instance.Deactivate();
        captainFeedbackTrigger.Activate();
        InspectionManager.Instance.ExitInspectInteraction(true);
        DialogManager.Instance.StartNewDialog(puzzleDoneDialog, true);
    }

    public override void OnStartPuzzle()
    {

        SecurityCameraManager.Instance.OnTargetDetectedEvent.AddListener(TargetDetected);
        SecurityCameraManager.Instance.OnTargetLostEvent.AddListener(TargetLost);
        foreach (CameraDetectionTarget cameraDetectionTarget in detectionTargets)
        {
            cameraDetectionTarget.ActivateTargetDection();
        }
    }

    public override void PuzzleCleanUp()
    {
    }

    private void TargetDetected()
    {
        // A target value of -1 closes the question panel; any other value indexes
        // stackholderQuestions, e.g. value 2 shows the third question, so values must stay below
        // the list count. Non-human targets with other values change nothing.
        CameraDetectionTarget target = SecurityCameraManager.Instance.GetCurrentTargetInfo();
        if (target != null)
        {
            if (target.TargetValue != -1)
            {
                if (target is HumanDetectionTarget humanDetectionTarget)
                {
                    // The joystick stays off while the question is open and is turned back on only
                    // after a correct answer.
                    SecurityCameraManager.Instance.ToggleJoyStick(false);
                    questionUI.SetActive(true);
                    StackholderQuestion stackholderQuestion = stackholderQuestions[humanDetectionTarget.TargetValue];
                    currentQuestion = stackholderQuestion;
                    correctQuestionIndex = stackholderQuestion.CorrectQuestionIndex;
                    questionDisplay.text = stackholderQuestion.Question.GetLocalizedString();
                    answer1Text.text = stackholderQuestion.Answer1.GetLocalizedString();
                    answer2Text.text = stackholderQuestion.Answer2.GetLocalizedString();
                    answer3Text.text = stackholderQuestion.Answer3.GetLocalizedString();
                    return;
                }
            }
            else
            {
                questionUI.SetActive(false);
            }
        }
    }

    private void TargetLost()
    {
        questionUI.SetActive(false);
    }

    /// <summary>
    /// index is the pressed button, 1 to 3, matching Answer1 to Answer3; any other value logs an
    /// empty answer text.
    /// </summary>
    public void OnQuestionAnswered(int index)
    {
        string givenAsnwer = "";
        switch (index)
        {
            case 1:
                givenAsnwer = currentQuestion.Answer1.GetLocalizedString();
                break;
            case 2:
                givenAsnwer = currentQuestion.Answer2.GetLocalizedString();
                break;
            case 3:
                givenAsnwer = currentQuestion.Answer3.GetLocalizedString();
                break;
        }
        AudioManager.Instance.PlayUiClick();
        if (correctQuestionIndex == index)
        {
          
            puzzleCount++;
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, 
                LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_SelectedCorrectAnswer") + "(" +
                givenAsnwer +") " + LocalizationSettings.StringDatabase.GetLocalizedString("Level4", "Room4_Sitiuation") +"("+ currentQuestion.Question.GetLocalizedString() +")",
                LogEntryDisplayType.Entry);

            // Detection is switched off on the answered target, then the joystick is handed back
            // to the player.
            SecurityCameraManager.Instance.GetCurrentTargetInfo().DisableTargetDetection();
            SecurityCameraManager.Instance.ToggleJoyStick(true);
            // With three questions, the third correct answer brings puzzleCount to 3 and completes
            // the puzzle.
            if (puzzleCount >= stackholderQuestions.Count)
            {
                CompletePuzzle();
            }
        }
        else
        {
            // A wrong answer passes 60 to LoseTime and leaves the question panel open for another
            // try.
            PhoneManager.Instance.LoseTime(60);
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_SelectedWrongAnswer") + "(" +
               givenAsnwer + ") " + LocalizationSettings.StringDatabase.GetLocalizedString("Level4", "Room4_Sitiuation") + "(" + currentQuestion.Question.GetLocalizedString() + ")", LogEntryDisplayType.Entry);
            
        }
    }
}
