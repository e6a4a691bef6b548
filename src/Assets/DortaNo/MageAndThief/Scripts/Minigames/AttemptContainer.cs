/*
 * Groups a set of StringBuilderRequieredButton entries with a feedback text. It passes setup,
 * reset and per-button display updates on to them, and reports whether all of them are correct.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttemptContainer : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI feedBackText;

    [SerializeField] private List<StringBuilderRequieredButton> requieredButtons;
    private List<int> values;
    private List<Color> colors;

    public List<int> Values { get { return values; } }
    private Transform ParentTransform { get { return transform; } }

    public int ButtonCount { get { return requieredButtons.Count;} }

    public void SetUp()
    {
        foreach (StringBuilderRequieredButton button in requieredButtons)
        {
            button.SetUp();
        }
    }

    public void ResetView()
    {
        foreach (StringBuilderRequieredButton button in requieredButtons)
        {
            button.ResetButtonDisplay();
        }

        feedBackText.text = string.Empty;
    }

    /// <summary>
    /// The index addresses requieredButtons directly, so it must be in 0..ButtonCount-1.
    /// </summary>
    public void UpdateButton(int index, string textToShow, Color color, StringBuilderButtonType buttonType)
    {
        requieredButtons[index].UpdateButtonDisplay(textToShow, color, buttonType);
    }

    public void ProvideFeedback(string textToShow)
    {
        feedBackText.text = textToShow;
    }

    /// <summary>
    /// Stops at the first button whose IsCorrect is false, and returns true when the list is empty.
    /// </summary>
    public bool IsContainerCorrect()
    {
        bool isCorrect = true;

        foreach(StringBuilderRequieredButton button in requieredButtons)
        {
            if(button.IsCorrect() == false)
            {
                isCorrect = false;
                break;
            }
        }

        return isCorrect;
    }
}
