/*
 * A target slot that displays whatever text and color is assigned to it and records the assigned
 * type, which IsCorrect compares with the type this slot requires. SetUp must run before the
 * display methods, because it caches the Image and its original color, which ResetButtonDisplay
 * restores.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StringBuilderRequieredButton : MonoBehaviour
{
    [SerializeField]
    private StringBuilderButtonType requieredButtonType;

    [SerializeField]
    private TextMeshProUGUI buttonText;

    private Image buttonBG;
    private Color originalColor;
    private StringBuilderButtonType assignedType;

    public StringBuilderButtonType StringBuilderButtonType => requieredButtonType;

    public void SetUp()
    {
        buttonBG = GetComponent<Image>();
        originalColor = buttonBG.color;
    }

    public void UpdateButtonDisplay(string textToShow, Color color, StringBuilderButtonType buttonType)
    {
        assignedType = buttonType;

        buttonBG.color = color;
        buttonText.text = textToShow;
    }

    public void ResetButtonDisplay()
    {
        buttonBG.color = originalColor;
        buttonText.text = "";
        // After a reset the slot counts as correct only if its required type is None.
        assignedType = StringBuilderButtonType.None;
    }

    public bool IsCorrect()
    {
        if (requieredButtonType == assignedType)
        {
            return true;
        }

        return false;
    }
}
