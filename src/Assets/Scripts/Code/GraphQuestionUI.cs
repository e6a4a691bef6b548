/*
 * A selectable graph option in the report puzzle. SetUp must run first: it stores the puzzle,
 * reads whether the assigned scenario is the correct one and shows its localized name. Selecting
 * reports that flag back to the puzzle and shows the check mark.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class GraphQuestionUI : MonoBehaviour
{
    [SerializeField] private GameObject checkMark;
    [SerializeField] private TextMeshProUGUI scenarioNameDisplay;
    [SerializeField] private GraphScenarioPackageData scenarioPackageData;

    private BuildReportPuzzle puzzleRef;

    private bool correctGraph;
    
    public void SetUp(BuildReportPuzzle puzzle)
    {
        HideCheckMark();
        puzzleRef = puzzle;
        // The flag is copied once here, so later changes to the package data do not change what
        // OnGraphSelected reports.
        correctGraph = scenarioPackageData.IsCorrect;
        scenarioNameDisplay.text = scenarioPackageData.LocalizedScenarioName.GetLocalizedString();
    }

    public void OnGraphSelected()
    {
        puzzleRef.GraphSelected(this, correctGraph);
        checkMark.SetActive(true);
    }

    public void ViewGraphs()
    {
        puzzleRef.ViewScenarioOverview(scenarioPackageData);
    }

    public void HideCheckMark()
    {
        checkMark.SetActive(false);
    }
}
