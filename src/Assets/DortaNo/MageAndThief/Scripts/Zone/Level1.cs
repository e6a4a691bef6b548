/*
 * Runs this level's PC puzzle, its intro dialog and its elevator. At start the folder data is
 * shuffled and each UI folder gets one entry; those folders report clicks back through
 * FolderClicked. Opening a correct folder shows its question and answers. Choosing the right
 * answer reveals that folder's code character. A wrong folder or a wrong answer costs 60 seconds
 * of phone time and adds a penalty. After five correct answers the puzzle panel closes, and two
 * seconds later the code panel, keypad collider and elevator trigger are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

public class Level1 : Level
{
    [Space(15)]
    
    [SerializeField] private List<PcFolderData> folderData;
    [SerializeField] private List<PcUIFolder> pcFolders;
    [SerializeField] private GameObject folderPanel;
    [SerializeField] private TMPro.TextMeshProUGUI codeDisplay;

    [Space(20)]
    [SerializeField] private DialogContainer pcPuzzleIntroDialog;
    [SerializeField] private InspectInteraction pcInspectionTrigger;

    [Header("PC")]
    [SerializeField] private GameObject pcCanvas;
    [SerializeField] private GameObject pcPuzzlePanel;
    [SerializeField] private GameObject codeDisplayPanel;

    [Header("Selected Folder View")]
    [SerializeField] private GameObject selectedFolderView;
    [SerializeField] private TMPro.TextMeshProUGUI selectedFolderNameDisplay;
    [SerializeField] private TMPro.TextMeshProUGUI folderQuestion;
    [SerializeField] private List<TMPro.TextMeshProUGUI> folderAnswers;
    [SerializeField] private List<TMPro.TextMeshProUGUI> codeValues;

    [Header("Feedback")]
    [SerializeField] private GameObject feedbackPanel;
    [SerializeField] private TMPro.TextMeshProUGUI feedbackTextDisplay;

    [SerializeField] private GameObject elevatorWall;
    [SerializeField] private GameObject elevatorTrigger;
    [SerializeField] private Collider keyPadCollider;
    [SerializeField] private Door steelDoor;

    [SerializeField] private DialogContainer levelIntro;
    private PcUIFolder currentActiveFolder;

    private int codeCount;
    private int penaltyScore;
    private int correctAnswerIndex = -1;

    private bool hasInspectedPc;
    private float feedbackTimer;

    public UnityEvent OnPuzzleCompleted;

    public override void SetUp()
    {
    }

    public override void OnLevelCompleted()
    {
    }

    public override void OnLevelStart()
    {
        steelDoor.TryClose(false);

        //Suffle the pc folder data and set the first x elements in the list as folders
        int count = 0;

        // Ordering by a random key gives a shuffled copy and leaves folderData in inspector order,
        // which OnFolderAnswerClicked relies on when it places code characters.
        System.Random rng = new System.Random();
        List<PcFolderData> suffledFolderData = folderData.OrderBy(x => rng.Next()).ToList();

        // Each UI folder takes the next shuffled entry, so pcFolders must not outnumber folderData
        // or the indexing throws. Example: with 6 data entries and 4 folders, two random entries
        // are left off the screen.
        foreach (var folder in pcFolders)
        {
            folder.SetUp(this, suffledFolderData[count]);
            count++;
        }
    }

    public void CallElevator()
    {
        // The wall is hidden two seconds after the call. A second call schedules another hide,
        // which has no further effect.
        Invoke(nameof(HideElevatorWall), 2);
    }

    private void HideElevatorWall()
    {
        elevatorWall.SetActive(false);
    }

    #region PC Puzzle

    public void InspectPc()
    {
        // The flag makes quest 101 update and the panel open only on the first inspection.
        if (!hasInspectedPc)
        {
            hasInspectedPc = true;
            QuestManager.Instance.UpdateQuest(101);
            pcPuzzlePanel.gameObject.SetActive(true);
        }
    }

    public void FolderClicked(PcUIFolder clickedFolder)
    {
        AudioManager.Instance.PlayUiClick();

        if (clickedFolder.IsCorrectFolder)
        {
            // A folder that was already solved only shows green feedback and does not reopen its
            // question.
            if (clickedFolder.HaveBeenAnswered == true)
            {
                ShowFeedback(LocalizationSettings.StringDatabase.GetLocalizedString("Level1", "Room1_AlreadyFoundInformation"), true);
            }
            else
            {
                HideFeedback();

                currentActiveFolder = clickedFolder;

                selectedFolderNameDisplay.text = currentActiveFolder.FolderName;

                folderPanel.gameObject.SetActive(false);
                selectedFolderView.gameObject.SetActive(true);
                folderQuestion.text = currentActiveFolder.GetFolderQuestion();

                //Tracklog
                PlayerTrackingLog.Instance.AddToPlayerLog(
                    LogEntryType.Correct,
                    LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_PickedCorrectFolder")  + "(" + clickedFolder.FolderName + ")" , LogEntryDisplayType.Entry);

                // Answers fill the folderAnswers slots in list order, so a button's index matches
                // its answer's index. If several answers are flagged correct, the last one wins.
                // If none is flagged, correctAnswerIndex keeps its previous value, -1 after
                // ExitFolder or at start, and no button matches. More answers than slots would
                // throw.
                int folderAnswerIndex = 0;
                foreach (var answer in currentActiveFolder.GetFolderAnswers())
                {
                    if (answer.IsCorrect)
                    {
                        correctAnswerIndex = folderAnswerIndex;
                    }

                    folderAnswers[folderAnswerIndex].text = answer.Answer.GetLocalizedString();
                    folderAnswerIndex++;
                }
            }
        }
        else
        {
            // Picking a wrong folder costs 60 seconds and a penalty point, and the folder list
            // stays open.
            PhoneManager.Instance.LoseTime(60);
            penaltyScore++;

            PlayerTrackingLog.Instance.AddToPlayerLog(
                   LogEntryType.Wrong,
                   LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_PickedWrongFolder") + "(" + clickedFolder.FolderName + ")", LogEntryDisplayType.Entry);

            ShowFeedback(LocalizationSettings.StringDatabase.GetLocalizedString("Level1", "Room1_NothingOfValue"), false);
        }
    }

    public void ExitFolder()
    {
        // Resetting to -1 means no button index can count as correct until another folder is
        // opened.
        correctAnswerIndex = -1;
        currentActiveFolder = null;

        folderPanel.gameObject?.SetActive(true);
        selectedFolderView.gameObject.SetActive(false);
    }

    public void OnFolderAnswerClicked(int index)
    {
        AudioManager.Instance.PlayUiClick();

        if (index == correctAnswerIndex)
        {
            string feedback = LocalizationSettings.StringDatabase.GetLocalizedString("Level1", "Room1_WellDone");

            // The answer's own feedback is appended on a new line only when its localized string
            // is set.
            if (currentActiveFolder.GetFolderAnswers()[index].Feedback.IsEmpty == false)
            {
                feedback = feedback + "\n" + currentActiveFolder.GetFolderAnswers()[index].Feedback.GetLocalizedString();
            }

            ShowFeedback(feedback, true);
            currentActiveFolder.OnFolderQuestionAnswered();

            // The slot comes from the unshuffled folderData, not from the folder's place on
            // screen. Example: a folder holding folderData[3] writes its CodeValue into
            // codeValues[3], so codeValues needs a slot for every such position.
            int codeIndex = folderData.IndexOf(currentActiveFolder.PcFolderData);
            codeValues[codeIndex].text = currentActiveFolder.CodeValue.ToString();

            // Five correct answers finish the puzzle, so the data needs at least five correct
            // folders for the puzzle to complete.
            codeCount++;

            PlayerTrackingLog.Instance.AddToPlayerLog(
                   LogEntryType.Correct,
                   LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_CorrectAnswerToQuestion")
                   + "(" + currentActiveFolder.PcFolderData.FolderQuestion.GetLocalizedString() + ")" 
                   + LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_SelectedAnswer")
                   + "(" + currentActiveFolder.PcFolderData.FolderAnswers[index].Answer.GetLocalizedString() + ")",
                   LogEntryDisplayType.Entry);

            if (codeCount >= 5)
            {
                // The view closes at once, but the feedback panel stays up during the two seconds
                // before OnCodeFound runs.
                selectedFolderView.gameObject.SetActive(false);
                Invoke(nameof(OnCodeFound), 2);
            }
            else
            {
                ExitFolder();
            }
        }
        else
        {
            // A wrong answer leaves the question view open, so the player can pick again after
            // paying the same 60-second penalty.
            PhoneManager.Instance.LoseTime(60);
            penaltyScore++;

            PlayerTrackingLog.Instance.AddToPlayerLog(
                   LogEntryType.Wrong,
                   LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_WrongAnswerToQuestion") 
                   + "(" + currentActiveFolder.PcFolderData.FolderQuestion.GetLocalizedString() + ")" 
                   + LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_SelectedAnswer")
                   + "(" + currentActiveFolder.PcFolderData.FolderAnswers[index].Answer.GetLocalizedString() + ")",
                   LogEntryDisplayType.Entry);

            ShowFeedback(LocalizationSettings.StringDatabase.GetLocalizedString("Level1", "Room1_NotCorrectOption"), false);
        }
    }
    private void OnCodeFound()
    {
        // Listeners of OnPuzzleCompleted run before quest 102 is updated and before the code panel
        // and elevator trigger are enabled.
        OnPuzzleCompleted?.Invoke();

        QuestManager.Instance.UpdateQuest(102);

        pcPuzzlePanel.gameObject.SetActive(false);
        codeDisplayPanel.SetActive(true);
        keyPadCollider.enabled = true;
        elevatorTrigger.gameObject.SetActive(true);
    }

    public void ShowFeedback(string feedbackText, bool isGoodFeedback)
    {
        feedbackPanel.SetActive(true);
        feedbackTextDisplay.text = feedbackText;
        // Green marks good feedback and red marks bad; the text stays until the panel is hidden by
        // opening an unsolved correct folder.
        if(isGoodFeedback)
        {
            feedbackTextDisplay.color = Color.green;
        }
        else
        {
            feedbackTextDisplay.color = Color.red;
        }
    }

    private void HideFeedback()
    {
        feedbackPanel.SetActive(false);
    }

    #endregion

    public void CodeEntered()
    {
        QuestManager.Instance.UpdateQuest(103);
    }

    public void SendIntroMessage()
    {
        // Input switches to the UI map for the dialog. The listener is added before the dialog
        // starts, so ActivateMovement runs when it finishes.
        InputManager.Instance.ToggleInputMap(InputMapType.UI);
        DialogManager.Instance.OnDialogDoneEvent.AddListener(ActivateMovement);
        DialogManager.Instance.StartNewDialog(levelIntro, true);
    }

    public void ActivateMovement()
    {
        // The listener removes itself, so later dialogs that finish do not switch input back to
        // gameplay again.
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(ActivateMovement);
        InputManager.Instance.ToggleInputMap(InputMapType.Gameplay);
    }
}
