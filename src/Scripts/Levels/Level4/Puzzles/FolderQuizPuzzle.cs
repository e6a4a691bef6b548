/*
 * Runs a yes/no quiz over a list of localized questions, shown through a dedicated camera and UI,
 * with the objects in foldersToHide hidden while it runs. A correct answer locks input and shows
 * feedback, then after two seconds either shows the next question or completes the puzzle. A wrong
 * answer shows feedback, logs the mistake and calls PhoneManager.LoseTime(60), leaving the same
 * question open. FolderQuizQuestion holds each question's localized text and whether yes is the
 * right answer.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

[System.Serializable]
public class FolderQuizQuestion
{
    [SerializeField]
    private LocalizedString localizedQuestion;
    [SerializeField]
    private List<string> question;

    [SerializeField]
    private bool isYesCorrect;

    /// <summary>
    /// The text is resolved on each read, so it follows the active locale.
    /// </summary>
    public string Question => localizedQuestion.GetLocalizedString();
    public bool IsYesCorrect => isYesCorrect;
}

public class FolderQuizPuzzle : Puzzle
{
    [SerializeField]
    private GameObject puzzleUI;

    [SerializeField]
    private GameObject questionUI;

    [SerializeField]
    private GameObject yesNoUi;

    [SerializeField]
    private List<FolderQuizQuestion> quizQuestions;

    [SerializeField]
    private GameObject puzzleCam;

    [Header("Ui")]
    [SerializeField]
    private TextMeshProUGUI questionTextUIDispaly;

    [SerializeField]
    private TextMeshProUGUI feedbackText;

    [SerializeField]
    private GameObject buttonsPanel;

    [Space(10)]
    [SerializeField]
    private List<GameObject> foldersToHide;

    /// <summary>
    /// Advances only on correct answers; OnStartPuzzle resets it to 0.
    /// </summary>
    private int currentQuestionIndex;

    private FolderQuizQuestion currentQuestion;

    /// <summary>
    /// Blocks answers during the two-second pause after a correct one, so a second click cannot
    /// count again for the same question.
    /// </summary>
    private bool canAnswer;

    public override void OnPuzzleCompleted()
    {
        puzzleUI.gameObject.SetActive(false);
        puzzleCam.SetActive(false);
        questionUI.SetActive(false);
        yesNoUi.SetActive(false);

        // The folders hidden at start are shown again on completion.
        foreach (var item in foldersToHide)
        {
            item.SetActive(true);
        }
    }

    public override void OnStartPuzzle()
    {
        questionUI.SetActive(true);
        yesNoUi.SetActive(true);
        puzzleCam.SetActive(true);
        currentQuestionIndex = 0;
        puzzleUI.gameObject.SetActive(true);

        foreach (var item in foldersToHide)
        {
            item.SetActive(false);
        }
        NextQuestion();
    }

    public override void PuzzleCleanUp()
    {
        return;
    }

    public void NextQuestion()
    {
        canAnswer = true;
        buttonsPanel.SetActive(true);
        feedbackText.text = "";
        // quizQuestions must not be empty, or this indexing throws on start.
        currentQuestion = quizQuestions[currentQuestionIndex];

        questionTextUIDispaly.text = currentQuestion.Question;


    }

    public void AnswerQuestion(bool isYesAnswer)
    {
        if (!canAnswer)
        {
            return;
        }

        AudioManager.Instance.PlayUiClick();

        if (currentQuestion.IsYesCorrect == isYesAnswer)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FolderQuestionCorrect") + currentQuestion.Question);
            buttonsPanel.SetActive(false);
            canAnswer = false;
            feedbackText.text = LocalizationSettings.StringDatabase.GetLocalizedString("Level3", "Room3_CorrectAnswer");
            currentQuestionIndex++;

            // With three questions, for example, the third correct answer makes the index 3, which
            // equals Count, so CompletePuzzle is scheduled instead of NextQuestion.
            if (currentQuestionIndex >= quizQuestions.Count)
            {
                Invoke("CompletePuzzle", 2f);
            }
            else
            {
                Invoke("NextQuestion", 2f);
            }



        }
        else
        {
            // canAnswer stays true and the index is unchanged, so the player retries the same
            // question.
            feedbackText.text = LocalizationSettings.StringDatabase.GetLocalizedString("Level3", "Room3_WrongAnswer");
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FolderQuestionWrong") + currentQuestion.Question);
            PhoneManager.Instance.LoseTime(60);
        }
    }
}
