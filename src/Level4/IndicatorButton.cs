/*
 * UI button for one indicator option. SetUp binds it to the puzzle and shows the localized name
 * and correct flag from an IndicatorData, and clicks are forwarded to the puzzle while the button
 * is active.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class IndicatorButton : MonoBehaviour 
{
    [SerializeField] private TextMeshProUGUI text;

    private SelectIndicatorsPuzzle puzzle;

    private bool isAcitve;

    private bool isCorrectIndicator;

    public bool IsCorrect => isCorrectIndicator;

    public string IndicatorName => text.text;

    public void SetUp(SelectIndicatorsPuzzle puzzleRef, IndicatorData data)
    {
        puzzle = puzzleRef;

        text.text = data.LocalizedIndicatorName.GetLocalizedString();

        isCorrectIndicator = data.isCorrect;

        isAcitve = true;
    }

    public void Disable()
    {
        isAcitve = false;
    }

    public void OnClik()
    {
        if (!isAcitve)
        {
            return;
        }

        puzzle.OnIndecatorSelected(this);

        // Only a correct choice locks the button; a wrong one stays clickable.
        if (isCorrectIndicator)
        {
            GetComponent<Button>().interactable = false;
        }
    }
    
    
}
