/*
 * Runs a search-filter puzzle in which each LimiterSelectGroup receives this puzzle on start and
 * reports back through OnLimiterSelected. The search button unlocks once every group has a
 * selection. TryDoSearch reads the selected index of the first four groups, in list order, as
 * publication, year, language and peer-review choices, and passes a result number to the Level2
 * BeginSearching call. Only one combination completes the puzzle. Any other combination resets all
 * groups and locks the button, so the player must choose again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchEnginePuzzle3 : Puzzle
{
    [SerializeField]
    private GameObject puzzleUI;

    [SerializeField]
    private Button searchButton;

    [SerializeField]
    private List<LimiterSelectGroup> limiterSelectGroups;

    [SerializeField]
    private AudioClip clickSound;

    /// <summary>
    /// These are the last choices read from groups 0 to 3, and they persist between searches, so a
    /// selected index outside the handled cases leaves the previous value in place.
    /// </summary>
    private int publicationIndex;
    private int yearIndex;
    private int languageIndex;
    private int peerReviewIndex;

    public override void OnPuzzleCompleted()
    {
        puzzleUI.SetActive(false);
    }

    public override void OnStartPuzzle()
    {
        foreach (LimiterSelectGroup limiterSelectGroup in limiterSelectGroups)
        {
            limiterSelectGroup.SetUp(this);
        }

        // Groups receive this puzzle before the UI appears, so selections made in them can call
        // back here.
        puzzleUI.SetActive(true);
    }

    public override void PuzzleCleanUp()
    {
        return;
    }

    /// <summary>
    /// Called after a limiter choice, this plays the click every time. It can only enable the
    /// search button, never disable it, so the button stays usable until ResetSelectGroups runs.
    /// </summary>
    public void OnLimiterSelected()
    {
        bool haveSelectedAll = true;

        //Check if we have selected valid limiter in all groups
        foreach (LimiterSelectGroup limiterSelectGroup in limiterSelectGroups)
        {
            if (limiterSelectGroup.HaveSelectedInThisGroup() == false)
            {
                haveSelectedAll = false;
                // One group without a selection is enough to keep the button locked, so the scan
                // stops early.
                break;
            }
        }

        AudioManager.Instance.PlayClip(clickSound);

        if (haveSelectedAll)
        {
            searchButton.interactable = true;
        }
    }

    public void TryDoSearch()
    {
        //Check if all have right value
        int correctValues = 0;
        int specialButtonsSelected = 0;
        foreach (LimiterSelectGroup limiterSelectGroup in limiterSelectGroups)
        {
            if (limiterSelectGroup.HaveCorrectValueBeenSelected() == false)
            {
                if (specialButtonsSelected >= 3 && limiterSelectGroup.IsSpecialButtonSelected())
                {
                    break;
                }
                break;
            }
            else
            {
                correctValues++;
                specialButtonsSelected++;
            }
        }

        // levelRef must be a Level2, or this cast throws an InvalidCastException.
        var level = (Level2)levelRef;

        // Group 0 maps to publicationIndex: for example, selectedIndex 3 sets it to 3, while 4 or
        // -1 fall to default and keep the old value.
        switch (limiterSelectGroups[0].selectedIndex)
        {
            case 0:
                publicationIndex = 0;
                break;
            case 1:
                publicationIndex = 1;
                break;
            case 2:
                publicationIndex = 2;
                break;
            case 3:
                publicationIndex = 3;

                break;
            default:
                break;
        }
        Debug.Log("PublicationIndex: " + publicationIndex);

        switch (limiterSelectGroups[1].selectedIndex)
        {
            case 0:
                yearIndex = 0;
                break;
            case 1:
                yearIndex = 1;
                break;
            case 2:
                yearIndex = 2;
                break;
            case 3:
                yearIndex = 3;

                break;
            default:
                break;
        }
        Debug.Log("YearIndex: " + yearIndex);

        switch (limiterSelectGroups[2].selectedIndex)
        {
            case 0:
                languageIndex = 0;
                break;
            case 1:
                languageIndex = 1;
                break;
            case 2:
                languageIndex = 2;
                break;
            case 3:
                languageIndex = 3;

                break;
            default:
                break;
        }

        Debug.Log("LanguageIndex: " + languageIndex);

        // Only two peer-review options are handled, indices 0 and 1.
        switch (limiterSelectGroups[3].selectedIndex)
        {
            case 0:
                peerReviewIndex = 0;
                break;
            case 1:
                peerReviewIndex = 1;

                break;
            default:
                break;
        }

        Debug.Log("PeerReviewIndex: " + peerReviewIndex);

        // yearIndex starts at 0 and is only ever set to 0 through 3, so exactly one branch runs.
        // Years 0 and 1 report result 1 unless the winning set is met, and years 2 and 3 report
        // their own index.
        if (yearIndex == 0)
        {
            level.BeginSearching(1);
            ResetSelectGroups();
            return;
        }
        else if (yearIndex == 1)
        {
            // The winning filter set is year 1, publication 3, language 1 and peer review 0.
            // CompletePuzzle runs before BeginSearching(0), and the groups are not reset on
            // success.
            if (publicationIndex == 3 && languageIndex == 1 && peerReviewIndex == 0)
            {
                CompletePuzzle();
                level.BeginSearching(0);
                return;
            }

            level.BeginSearching(1);
            ResetSelectGroups();
            return;
        }
        else if (yearIndex == 2)
        {
            level.BeginSearching(2);
            ResetSelectGroups();
            return;
        }
        else if (yearIndex == 3)
        {
            level.BeginSearching(3);
            ResetSelectGroups();
            return;
        }
    }

    /// <summary>
    /// Clears every group and locks the search button again, so OnLimiterSelected must see a full
    /// selection before the next search.
    /// </summary>
    private void ResetSelectGroups()
    {
        foreach (LimiterSelectGroup limiterSelectGroup in limiterSelectGroups)
        {
            limiterSelectGroup.ResetGroup();
        }
        searchButton.interactable = false;
    }
}
