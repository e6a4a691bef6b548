/*
 * One answer button of the report quiz. SetUp gives it its text, its correctness and its puzzle.
 * Selecting it shows its check mark and passes the button to the puzzle, and HideCheckmark clears
 * the mark again.
 */
using TMPro;
using UnityEngine;

public class ReportQuizAnswer : MonoBehaviour
{
    [SerializeField] private GameObject checkMark;
    [SerializeField] private TextMeshProUGUI answerTextDisplay;

    private BuildReportPuzzle puzzleRef;

    private string answerText;
    private bool isCorrect;

    public string AnswerText => answerText;
    public bool IsCorrect => isCorrect;

    public void SetUp(BuildReportPuzzle puzzle, string text, bool correct)
    {
        HideCheckmark();
        puzzleRef = puzzle;
        answerText = text;
        isCorrect = correct;
        answerTextDisplay.text = text;
    }

    public void OnAnswerSelected()
    {
        checkMark.SetActive(true);
        puzzleRef.OnQuestionAnswered(this);
    }

    public void HideCheckmark()
    {
        checkMark.SetActive(false);
    }
}
