/*
 * Tracks one choice within a group of limiter labels for SearchEnginePuzzle3. Select colours the
 * chosen label green and the rest white, stores it and notifies the puzzle. The puzzle can then
 * ask whether a choice exists, whether it is the configured correct button, or whether its parent
 * is tagged Special. SetUp must run before Select, or the notify call has no puzzle.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LimiterSelectGroup : MonoBehaviour
{
    [SerializeField] private List<TextMeshProUGUI> selectButtons;
    [SerializeField] private GameObject correctButton;
    private GameObject selectedButton;

    private SearchEnginePuzzle3 puzzle;
    public int selectedIndex;

    public void SetUp(SearchEnginePuzzle3 puzzle3)
    {
        puzzle = puzzle3;
    }

    public void Select(int index)
    {
        selectedIndex = index;
        foreach (var button in selectButtons)
        {
            button.color = Color.white;
        }

        selectButtons[index].color = Color.green;
        selectedButton = selectButtons[index].gameObject;

        puzzle.OnLimiterSelected();
    }

    /// <summary>
    /// A selection is required: after ResetGroup, selectedButton is null and reading its transform
    /// throws.
    /// </summary>
    public bool IsSpecialButtonSelected()
    {
        if (selectedButton.transform.parent.CompareTag("Special"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares GameObject references, so correctButton must be the label's own GameObject.
    /// </summary>
    public bool HaveCorrectValueBeenSelected()
    {
        if (correctButton == selectedButton)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HaveSelectedInThisGroup()
    {
        if (selectedButton != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// selectedIndex is not reset and keeps the last chosen index.
    /// </summary>
    public void ResetGroup()
    {
        foreach (var button in selectButtons)
        {
            button.color = Color.white;
        }
        selectedButton = null;
    }
}
