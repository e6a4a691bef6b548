/*
 * Builds a search string from button presses inside an attempt container. Each AddToString fills
 * the next slot until all ButtonCount slots are full, then checks the result. A correct string
 * locks input, swaps the grid for the solved string and completes the puzzle after 1.4 seconds. A
 * wrong one clears the slots, re-enables the buttons and shows feedback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class SearchEnginePuzzle2 : Puzzle
{
    [SerializeField] private GameObject puzzleUi;
    [SerializeField] private List<StringBuilderButton> allButtons;
    private List<int> currentString = new List<int>();
    [SerializeField] private Button continueButton;
    [SerializeField] private Button resetButton;
    [SerializeField] private AttemptContainer container;
    [SerializeField] private GameObject gridContent;
    [SerializeField] private GameObject correctSearchString;
    [SerializeField] private LocalizedString correctFeedback;
    [SerializeField] private LocalizedString incorrectFeedback;
    
    private int currentSectionIndex;
    private int currentAttemptNumber;
    private int currentButtonFilledCount;
    private AttemptContainer currentAttemptContainer;

    [SerializeField] AudioClip clickSound;
    private bool createdCoorectString;

    public override void OnPuzzleCompleted()
    {
        // Once solved, reset is disabled so the finished string cannot be cleared.
        resetButton.interactable = false;
        continueButton.gameObject.SetActive(true);
        continueButton.interactable = true;
    }

    public override void OnStartPuzzle()
    {
        resetButton.interactable = true;
        currentAttemptContainer = container;
        createdCoorectString = false;
        puzzleUi.SetActive(true);

        container.SetUp();
        container.gameObject.SetActive(true);

        foreach (var item in allButtons)
        {
            item.SetUp(this);
        }

        currentButtonFilledCount = 0;
    }

    void ResetButtons()
    {
        foreach (var button in allButtons)
        {
            button.ToggleInteractState(true);
        }
    }

    public override void PuzzleCleanUp()
    {
        puzzleUi.SetActive(false);
    }

    public void AddToString(StringBuilderButton buttonInfo)
    {
        if (createdCoorectString)
        {
            return;
        }

        // Presses are ignored once every slot is filled.
        if (currentButtonFilledCount >= container.ButtonCount)
        {
            return;
        }

        AudioManager.Instance.PlayClip(clickSound);

        // The slot index is read before the increment, so the first press fills slot 0.
        container.UpdateButton(currentButtonFilledCount, buttonInfo.ButtonText, buttonInfo.Color, buttonInfo.StringBuilderButtonType);
        currentButtonFilledCount++;

        if (currentButtonFilledCount >= container.ButtonCount)
        {
            DoStringCheck();
        }
    }

    void DoStringCheck()
    {
        bool correct = container.IsContainerCorrect();

        string feedback = "";

        if (correct)
        {
            feedback = correctFeedback.GetLocalizedString();
            container.ProvideFeedback(feedback);
            createdCoorectString = true;
            gridContent.SetActive(false);
            correctSearchString.SetActive(true);
            // CompletePuzzle is called by name after the delay. Meanwhile createdCoorectString
            // blocks further input.
            Invoke("CompletePuzzle", 1.4f);
        }
        else
        {
            feedback = incorrectFeedback.GetLocalizedString();
            // ResetPuzzle runs before ProvideFeedback, so the feedback is applied to the
            // already-cleared container.
            ResetPuzzle();
            container.ProvideFeedback(feedback);
        }
    }

    public void ResetPuzzle()
    {
        currentButtonFilledCount = 0;
        ResetButtons();
        container.ResetView();
    }
}
