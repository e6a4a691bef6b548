/*
 * Runs a sequence of graph questions. Starting swaps the meeting UI for the puzzle UI and shows
 * the first question's dialog and panel. A correct pick plays the correct response, and when that
 * dialog ends the next question is shown. After the last question, the puzzle completes and the
 * meeting UI returns. A wrong pick plays the wrong response, costs one minute of phone time and
 * leaves the same question open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[Serializable]
public class GraphQuestion
{
    public GameObject questionPanel;
    public DialogContainer Question;
    public DialogContainer CorrectQuestionResponse;
    public DialogContainer WrongQuestionReponse;
}
public class GraphQuizPuzzle : Puzzle
{
    [SerializeField] private GameObject puzzleUI;
    [SerializeField] private GameObject meetingUI;

    [SerializeField] private List<GraphQuestion> questions;

    private int questionIndex;
    
    private GraphQuestion currentQuestion;
    
    public override void OnPuzzleCompleted()
    {
        meetingUI.SetActive(true);
        puzzleUI.SetActive(false);
    }

    public override void OnStartPuzzle()
    {
        meetingUI.SetActive(false);
        puzzleUI.SetActive(true);
        NextQuestion();
    }

    public override void PuzzleCleanUp()
    {
    }

    public void OnGraphPicked(bool isCorrect)
    {
        if (isCorrect)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, 
                "Picked correct graph on question: " + (questionIndex + 1), LogEntryDisplayType.Entry);
            // The index is advanced before the response plays so OnResponseDialogDone can compare
            // it with the question count. With three questions, answering the third makes it 3,
            // and the puzzle completes.
            questionIndex++;
            //Display correct response
            currentQuestion.questionPanel.SetActive(false);
            // The listener removes itself when it fires, so each correct answer subscribes once.
            // Wrong answers never subscribe, so they do not advance.
            DialogManager.Instance.OnDialogDoneEvent.AddListener(OnResponseDialogDone);
            DialogManager.Instance.StartNewDialog(currentQuestion.CorrectQuestionResponse, true);
        }
        else
        {
            // Display Wrong Response 
            DialogManager.Instance.StartNewDialog(currentQuestion.WrongQuestionReponse, true);
            // Loose Time
            PhoneManager.Instance.LoseTime(1 * 60f);
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, 
                "Picked wrong graph on question: " + (questionIndex + 1), LogEntryDisplayType.Entry);
        }
    }

    public void OnResponseDialogDone()
    {
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(OnResponseDialogDone);
        
        if (questionIndex >= questions.Count)
        {
            CompletePuzzle();
            return;
        }
        
        NextQuestion();
    }

    private void NextQuestion()
    {
        if (currentQuestion != null)
        {
            currentQuestion.questionPanel.SetActive(false);
        }
     
        currentQuestion = questions[questionIndex];

        DialogManager.Instance.StartNewDialog(currentQuestion.Question, false);
        currentQuestion.questionPanel.SetActive(true);
    }
}
