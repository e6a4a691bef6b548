/*
 * Runs a screen puzzle where the player picks indicators. Starting it plays the screen animation,
 * then shows the buttons with shuffled indicators and begins a self-rescheduling feed of report
 * messages. Each pick is logged, and a wrong pick costs 60 seconds on the phone clock. The fourth
 * correct pick completes the puzzle, which disables the buttons and, two seconds later, hides the
 * UI, stops the feed and starts the level's end dialog.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class SelectIndicatorsPuzzle : Puzzle
{
    [SerializeField] private GameObject puzzleUI;
    [SerializeField] private Image chart1;
    [SerializeField] private Image chart2;
    [SerializeField] private List<IndicatorButton> buttons;
    [SerializeField] private List<IndicatorData> indicators;

    [Space(5)]
    [SerializeField] private Transform messagePanelTransfrom;
    [SerializeField] private LiveReportMessageUI messagePrefab;
    [SerializeField] private InspectInteraction inspectTrigger;
    [SerializeField] private Animator screenAnimator;
    private int puzzleCount;
    private int messageIndex;
    private List<string> randomTextEvents = new List<string>()
    {
       "New symptomatic case detected a Gate 4", 
       "Passenger Transfered to Isolation Zone B",
       "Hygiene adherence increases to 80%",
       "New incidient detected at Gate 1",
       "Send help to restaurant toilet",
       "A Passengere have escaped Isolation Zone A",
       "", 
       "", 
       "", 
       "", 
       "",
    };
    public override void OnPuzzleCompleted()
    {
        foreach (IndicatorButton indicatorButton in buttons)
        {
            indicatorButton.Disable();
        }
        Invoke("ExitInspection", 2);
    }

    private void ExitInspection()
    {
        puzzleUI.SetActive(false);
        // Stops the message loop, which otherwise reschedules itself forever.
        CancelInvoke(nameof(NewRandomMessage));
        InspectionManager.Instance.ExitInspectInteraction(true);
        ((Level4)levelRef).StartEndDialog();
    }
    public override void OnStartPuzzle()
    {
        screenAnimator.SetTrigger("Activate");
        inspectTrigger.DoPrimary();
        Invoke("ShowUI",2.5f);
        // Integer Random.Range excludes its maximum, so the first message arrives after 3, 4 or 5
        // seconds.
        Invoke("NewRandomMessage", Random.Range(3, 6));
    }

    void ShowUI()
    {
        puzzleUI.SetActive(true);
        // Shuffles by sorting on a fresh random key per item, and button i gets shuffled item i,
        // so there must be at least as many indicators as buttons.
        List<IndicatorData> indicators = this.indicators.OrderBy(x => Random.value).ToList();
        int count = 0;
        foreach (IndicatorButton button in buttons)
        {
            button.SetUp(this, indicators[count]);
            count++;
        }
    }
    public override void PuzzleCleanUp()
    {
    }

    public void OnIndecatorSelected(IndicatorButton indicator)
    {
        AudioManager.Instance.PlayUiClick();
        if (indicator.IsCorrect)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, "Player chose correct indicator to apply" +
                "(" + indicator.IndicatorName + ")", LogEntryDisplayType.Entry);
            puzzleCount++;
            // Wrong picks never reset this count, so the fourth correct pick completes the puzzle
            // whatever came between.
            if (puzzleCount >= 4)
            {
                CompletePuzzle();
            }
        }
        else
        {
            PhoneManager.Instance.LoseTime(60);
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, "Player chose wrong indicator to apply" +
                "(" + indicator.IndicatorName + ")", LogEntryDisplayType.Entry);
        }
    }

    public void UpdatesCharts()
    {

    }

    public void NewRandomMessage()
    {
        // Wraps to the first message after the last: with 11 entries, index 11 becomes 0.
        if(messageIndex >= randomTextEvents.Count)
        {
            messageIndex = 0;
        }
        LiveReportMessageUI incoming = Instantiate(messagePrefab, messagePanelTransfrom);
        incoming.SetUp(randomTextEvents[messageIndex]);
        incoming.gameObject.SetActive(true);
        messageIndex++;
        // Repeats every 5 to 11 seconds until ExitInspection cancels it.
        Invoke("NewRandomMessage", Random.Range(5,12));
    }
}
