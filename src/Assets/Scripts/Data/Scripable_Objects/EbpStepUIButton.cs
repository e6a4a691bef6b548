/*
 * A step button for the report puzzle that passes itself, with its step number, to the puzzle
 * given in SetUp when clicked. After MarkAsSelected, ToggleInteractiveState ignores every call, so
 * the button stays disabled until SetUp resets the flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EbpStepUIButton : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI displayText;
    
    private int stepNumber;
    private BuildReportPuzzle puzzleRef;

    private bool haveBeenSelected;

    public int StepNumber => stepNumber;

    public void SetUp(BuildReportPuzzle puzzle, string text, int number)
    {
        displayText.text = text;
        stepNumber = number;
        puzzleRef = puzzle;
        haveBeenSelected = false;
        ToggleInteractiveState(true);
    }

    public void OnStepClicked()
    {
        puzzleRef.OnStepClicked(this);
    }

    public void MarkAsSelected()
    {
        haveBeenSelected = true;
        button.interactable = false;
    }

    public void ToggleInteractiveState(bool value)
    {
        if (haveBeenSelected)
            return;
        
        button.interactable = value;
    }
}
