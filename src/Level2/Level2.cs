/*
 * Drives the level's sequence. The elevator opens two seconds after start, Maija's intro dialog
 * ends by enabling the PC trigger, and inspecting the PC opens its UI and starts puzzle 0. Later
 * puzzles start through public calls that clean up the previous one. A search resets a slider that
 * DoUpdate fills each frame, and at its maximum the stored result number picks the panel to show.
 * Result 0 moves Maija, links her dialog to leaving inspection and starts puzzle 3. TryUseItem
 * charges time and logs a wrong choice, with one feedback text per ResetFeedbackValue call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class Level2 : Level
{
    [SerializeField] private GameObject pcUI;
    [SerializeField] private GameObject pcTriggerZone;
    [SerializeField] private InspectInteraction pcInspectTrigger;

    [SerializeField] private GameObject searchUi;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Slider slider;

    [SerializeField] private GameObject searchResultPanel;
    [SerializeField] private GameObject noSearchReultPanel;
    [SerializeField] private GameObject toManySearchResults;
    [SerializeField] private GameObject TooManySearchResults2;
    [SerializeField] private Npc maijaCharacter;
    [SerializeField] private Door elevator;

    [SerializeField] private Transform printerPoint;
    [SerializeField] private Transform maijaPoint;
    private bool isSliderActive;
    private float sliderValue;

    [SerializeField] private List<DialogContainer> dialogsForMaija;
    private bool feedbackApplied;
    private int searchResultNumber;

    public override void OnLevelCompleted()
    {
    }

    public override void OnLevelStart()
    {
        // Invoke finds the method by its name string, so renaming OpenElevator stops the elevator
        // from opening without a compile error.
        Invoke("OpenElevator", 2);
    }

    public void StartMaijaIntroDialog()
    {
        // The listener removes itself in ActivatePcTrigger, so it reacts only to the first dialog
        // that finishes after this call.
        DialogManager.Instance.OnDialogDoneEvent.AddListener(ActivatePcTrigger);
        DialogManager.Instance.StartNewDialog(dialogsForMaija[0]);
    }

    public void ActivatePcTrigger()
    {
        maijaCharacter.TryMoveToPoint(printerPoint);
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(ActivatePcTrigger);
        pcTriggerZone.SetActive(true);
        pcInspectTrigger.Activate();
        // StartPuzzle1 removes this listener, so inspecting the PC again does not restart puzzle
        // 0.
        pcInspectTrigger.OnInspectEvent.AddListener(StartPuzzle1);
    }

    private void OpenElevator()
    {
        elevator.TryOpen(true);
    }

    private void StartPuzzle1()
    {
        pcUI.SetActive(true);
        QuestManager.Instance.UpdateQuest(201);
        pcInspectTrigger.OnInspectEvent.RemoveListener(StartPuzzle1);
        puzzles[0].StartPuzzle();
    }

    public void StartPuzzle2()
    {
        puzzles[0].PuzzleCleanUp();
        puzzles[1].StartPuzzle();
    }

    public void StartPuzzle3()
    {
        puzzles[1].PuzzleCleanUp();
        puzzles[2].StartPuzzle();
    }


    /// <summary>
    /// number picks the outcome: 0 is the solved search and also cleans up puzzles[2], 1 is no
    /// results, and 2 and 3 are the two too-many-results panels. Any other value shows no panel
    /// once loading ends.
    /// </summary>
    public void BeginSearching(int number)
    {
        sliderValue = 0;
        slider.value = sliderValue;
        // The number is stored because results appear only after DoUpdate fills the slider.
        searchResultNumber = number;

        if (number == 0)
        {
            puzzles[2].PuzzleCleanUp();
        }

        searchUi.SetActive(true);
        loadingPanel.SetActive(true);
        ActivateSearchSlider();
    }

    public void ActivateSearchSlider()
    {
        isSliderActive = true;
    }

    public void ShowSearchResults()
    {
        loadingPanel.SetActive(false);

        switch (searchResultNumber)
        {
            case 0:
                SolvedSearchResults();
                break;
            case 1:
                FailedNoResults();
                break;
            case 2:
                FailedManyResultsOne();
                break;
            case 3:
                FailedManyResultsTwo();
                break;
        }
    }

    private void SolvedSearchResults()
    {
        searchResultPanel.SetActive(true);
        pcInspectTrigger.ChangeDisableUse(false);

        // Local values are copied, so Maija matches maijaPoint only when both share the same
        // parent space.
        maijaCharacter.transform.localPosition = maijaPoint.localPosition;
        maijaCharacter.transform.localRotation = maijaPoint.localRotation;
        InspectionManager.Instance.OnInspectExitEvent.AddListener(TriggerMaijaDialog);
        InspectionManager.Instance.ShowExitButton();
        puzzles[3].StartPuzzle();
    }

    private void FailedNoResults()
    {
        noSearchReultPanel.SetActive(true);
    }

    private void FailedManyResultsOne()
    {
        toManySearchResults.SetActive(true);
    }

    private void FailedManyResultsTwo()
    {
        TooManySearchResults2.SetActive(true);
    }

    /// <summary>
    /// Hides the search UI and every failure panel so limiters can be changed for another search;
    /// searchResultPanel stays as it is.
    /// </summary>
    public void BackToLimiters()
    {
        searchUi.SetActive(false);
        loadingPanel.SetActive(false);
        toManySearchResults.gameObject.SetActive(false);
        TooManySearchResults2.SetActive(false);
        noSearchReultPanel.gameObject.SetActive(false);
    }

    public override void SetUp()
    {
    }

    private void TriggerMaijaDialog()
    {
        // The interaction panel is hidden 0.1 seconds later through a name-based Invoke, not in
        // this call.
        Invoke("HideInspectionButton", 0.1f);
        DialogManager.Instance.OnDialogDoneEvent.AddListener(ShowInspectButton);
        DialogManager.Instance.StartNewDialog(dialogsForMaija[1]);
    }

    private void HideInspectionButton()
    {
        PlayerInteractionDetector.Instance.HideInteractionPanel();
    }

    /// <summary>
    /// Removes itself first, so the panel is restored once for each dialog started by
    /// TriggerMaijaDialog.
    /// </summary>
    public void ShowInspectButton()
    {
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(ShowInspectButton);
        PlayerInteractionDetector.Instance.ShowInteractionPanelAgain();
    }

    protected override void DoUpdate()
    {
        if (isSliderActive)
        {
            // The slider fills at 4 units per second; with a maxValue of 10, loading would take
            // 2.5 seconds.
            sliderValue += Time.deltaTime * 4;
            slider.value = sliderValue;

            if (sliderValue >= slider.maxValue)
            {
                // The flag is cleared before showing results, so each search shows its panel only
                // once.
                isSliderActive = false;
                ShowSearchResults();
            }
        }
    }

    public void TryUseItem(int id)
    {
        // Every call costs 60 whatever the id. Ids 0, 1 and 2 each log their own wrong entry, and
        // other ids only cost time.
        PhoneManager.Instance.LoseTime(60f);
        
        string feedbackMessage = "";

        switch (id)
        {
            case 0:
                // Only the first use after ResetFeedbackValue adds inspection text; later uses
                // still log an entry.
                if (!feedbackApplied)
                {
                    feedbackApplied = true;
                    feedbackMessage = LocalizationSettings.StringDatabase.GetLocalizedString("Level2", "Room2_item3-2");
                    InspectionManager.Instance.AddToInspectionText(feedbackMessage, true);
                }

                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_UsedOldBook"), LogEntryDisplayType.Entry);
                break;
            case 1:
                if (!feedbackApplied)
                {
                    feedbackApplied = true;
                    feedbackMessage = LocalizationSettings.StringDatabase.GetLocalizedString("Level2", "Room2_item1-2");
                    InspectionManager.Instance.AddToInspectionText(feedbackMessage, true);
                }

                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_UsedAI"),      LogEntryDisplayType.Entry);
                break;
            case 2:
                if (!feedbackApplied)
                {
                    feedbackApplied = true;
                    feedbackMessage = LocalizationSettings.StringDatabase.GetLocalizedString("Level2", "Room2_item2-2");
                    InspectionManager.Instance.AddToInspectionText(feedbackMessage, true);
                }

                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_UsedTablet"),  LogEntryDisplayType.Entry);
                break;
        }
    }

    /// <summary>
    /// Re-arms the one-time feedback text for TryUseItem.
    /// </summary>
    public void ResetFeedbackValue()
    {
        feedbackApplied = false;
    }
}
