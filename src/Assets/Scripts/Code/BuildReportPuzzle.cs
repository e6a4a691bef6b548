/*
 * Runs a three-step report puzzle in a binder: a multiple-choice quiz, putting procedure steps in
 * order, and picking the right graph scenario. OnStartPuzzle hands control to a puzzle camera.
 * TryGoToNextStep then opens the first step that is neither done in this session nor already
 * passed. Each Finish method records pass or fail in reportStepsStatus; steps one and two then
 * call TryGoToNextStep, and step three goes straight to CompletePuzzle. Pass results persist
 * between sessions, so a later visit replays only the failed steps.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class BuildReportPuzzle : Puzzle
{
    [SerializeField] private GameObject puzzleUI;
    [SerializeField] private GameObject puzzleCam;

    [Header("Step1 Quiz")]
    [SerializeField] private GameObject step1UI;
    [SerializeField] private TextMeshProUGUI quizQuestion;
    [SerializeField] private List<QuizDataQuestion> quizQuestions;
    [SerializeField] private List<ReportQuizAnswer> quizUiQuestions;
    [SerializeField] private Button quizContinueButton;

    /// <summary>
    /// Index into quizQuestions of the question now on screen; ActivateStep1 resets it to 0.
    /// </summary>
    private int quizQuestionIndex;
    private ReportQuizAnswer currentSelectedAnswer;
    
    [Header("Step2 EBP")]
    [SerializeField] private GameObject step2UI;
    [SerializeField] private TextMeshProUGUI headerText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private List<EbpStepUIButton> ebpbuttons;
    [SerializeField] private List<EbpStepData> ebpSteps;
    [SerializeField] private Button ebpContinueButton;
    [SerializeField] private TextMeshProUGUI stepHeader;
    private int ebpStepIndex;
    /// <summary>
    /// Step numbers of the buttons in the order the player confirmed them; FinishStep2 judges this
    /// order.
    /// </summary>
    private List<int> selectedStepOrder;

    /// <summary>
    /// Counts quiz answers confirmed as correct; the quiz passes only if it equals the question
    /// count.
    /// </summary>
    private int correctQuizAnswerCount;
    private EbpStepUIButton currentSelectedEBPButton;

    [Header("Step3 Graph")]
    [SerializeField] private GameObject step3UI;
    [SerializeField] private List<GraphQuestionUI> graphQuestionsUI;
    [SerializeField] private Button graphContinueButton;

    [Space(5)]
    [SerializeField] private GameObject graphViewPanel;
    [SerializeField] private List<Image> graphs;
    [SerializeField]private TextMeshProUGUI scenarioName;

    [Space(5)]
    [SerializeField] private AudioClip turnPage;

    private int graphQuestionIndex;
    private int correctGraphChoiceCount;
    /// <summary>
    /// Whether the graph scenario checked last is the right one; confirming turns it into the
    /// step-three result.
    /// </summary>
    private bool currentGraphSelectChoice;
    
    [Header("Other")]
    [SerializeField] private Level5 level5;
    [SerializeField] private Animator binderAnimator;

    /// <summary>
    /// Limits the quest, phone and completion-event updates in CompletePuzzle to the first
    /// completion.
    /// </summary>
    private bool firstTimeComplete = true;
    /// <summary>
    /// True until the first OnStartPuzzle creates the status lists and the order list.
    /// </summary>
    private bool firstTime = true;
    
    /// <summary>
    /// Pass or fail for each of the three steps. It is kept across sessions, so passed steps are
    /// skipped on later visits.
    /// </summary>
    private List<bool> reportStepsStatus;
    /// <summary>
    /// Whether each step has been played in the current session; every start rebuilds it as all
    /// false.
    /// </summary>
    private List<bool> completedSteps;

    public override void OnStartPuzzle()
    {
        PlayerData.Instance.TogglePlayerController(false);
        puzzleCam.SetActive(true);
        step1UI.SetActive(false);
        step2UI.SetActive(false);
        step3UI.SetActive(false);
        PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_StartBuildReport"), LogEntryDisplayType.Entry);
        

        if (firstTime)
        {
            completedSteps = new List<bool>()
            {
                false,
                false,
                false
            };
            reportStepsStatus = new List<bool>()
            {
                false,
                false,
                false
            };
            selectedStepOrder = new List<int>();
            firstTime = false;
            ActivateStep1();
            return;
        }

        // Later sessions reset only the per-session flags and keep the earlier pass results, then
        // resume at the first step still failing. With all three passed, this leads straight to
        // CompletePuzzle.
        completedSteps = new List<bool>()
        {
            false,
            false,
            false
        };
         TryGoToNextStep(true);
        
    }

    /// <summary>
    /// Returns the same list the puzzle keeps updating, not a copy; it is null until the puzzle has
    /// started once.
    /// </summary>
    public List<bool> GetReportStatus()
    {
        return reportStepsStatus;
    }

    /// <summary>
    /// Opens the first step not played this session and not passed before. Example: the quiz passed
    /// earlier and the ordering failed, so a restart skips step one and opens step two.
    /// cameFromStart is true only from OnStartPuzzle, so the first page of a session shows without
    /// the page-turn animation.
    /// </summary>
    private void TryGoToNextStep(bool cameFromStart = false)
    {
        if (!completedSteps[0] && !reportStepsStatus[0])
        {
            ActivateStep1();
        }
        else if (!completedSteps[1] && !reportStepsStatus[1])
        {
            ActivateStep2(cameFromStart);
        }
        else if (!completedSteps[2] && !reportStepsStatus[2])
        {
            ActivateStep3(cameFromStart);
        }
        else
        {
            CompletePuzzle();
        }
    }

    public override void CompletePuzzle()
    {
        string logRef = LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FinishedReport");

        string reportConfirm = LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_ReportIsCorrect");
        string reportReject = LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_ReportNotCorrect");

        // The finished report counts as correct only when all three steps have passed.
        if (!reportStepsStatus[0] || !reportStepsStatus[1] || !reportStepsStatus[2])
        {
            logRef += ": " + reportReject;
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, logRef, LogEntryDisplayType.Entry);
        }
        else
        {
            logRef += ": " + reportConfirm;
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, logRef, LogEntryDisplayType.Entry);
        }

        // Repeat completions skip the quest, phone and event updates and only give back the player
        // camera and controls.
        if (firstTimeComplete)
        {
            isCompleted = true;
            levelRef.RemoveActivePuzzle();
            if (questId > -1)
                QuestManager.Instance.UpdateQuest(questId);
            PhoneManager.Instance.RemoveActivePuzzle();
            OnPuzzleCompleted();
            OnPuzzleCompletedEvent?.Invoke();
            firstTimeComplete = false;
        }
        else
        {
            OnPuzzleCompleted();
        }

    }

    public override void OnPuzzleCompleted()
    {
        puzzleCam.SetActive(false);
        PlayerData.Instance.TogglePlayerController(true);
        level5.ToggleMeetingInteraction(true);
    }

    public override void PuzzleCleanUp()
    {
    }

    public void ActivateStep1()
    {
        step1UI.SetActive(true);
        quizQuestionIndex = 0;
        currentSelectedAnswer = null;
        correctQuizAnswerCount = 0;
        UpdateQuizQuestion();
    }

    /// <summary>
    /// Fills each answer slot from the answer at the same index, so every question needs at least
    /// as many answers as there are slots. The continue button stays off until an answer is picked.
    /// </summary>
    private void UpdateQuizQuestion()
    {
        quizContinueButton.interactable = false;
        QuizDataQuestion currentQuestion = quizQuestions[quizQuestionIndex];

        quizQuestion.text = currentQuestion.Question.GetLocalizedString();

        var count = 0;
        foreach (var answer in quizUiQuestions)
        {
            answer.SetUp(this, currentQuestion.Answers[count].Answer.GetLocalizedString(), currentQuestion.Answers[count].IsCorrect);
            count++;
        }
    }

    public void OnQuestionAnswered(ReportQuizAnswer quizAnswer)
    {
        // Unchecks every other slot so that only one answer is selected at a time.
        foreach (var answerUI in quizUiQuestions)
        {
            if (answerUI != quizAnswer)
            {
                answerUI.HideCheckmark();
            }
        }

        currentSelectedAnswer = quizAnswer;
        quizContinueButton.interactable = true;
    }

    public void OnQuizAnswerConfimed()
    {
        quizContinueButton.interactable = false;
        AudioManager.Instance.PlayUiClick();

        // A selected answer is scored and logged with the question text. With no selection, the
        // question still advances without adding to the count.
        if (currentSelectedAnswer != null)
        {
            if (currentSelectedAnswer.IsCorrect)
            {
                correctQuizAnswerCount++;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_SelectedCorrectAnswer") + "(" + currentSelectedAnswer.AnswerText + ") "+ 
                  LocalizationSettings.StringDatabase.GetLocalizedString("Level5", "Room5_ToQuestion") + "(" +
                  quizQuestions[quizQuestionIndex].Question.GetLocalizedString() + ")", LogEntryDisplayType.Entry);
            }
            else
            {
                 PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_SelectedWrongAnswer") + "(" + currentSelectedAnswer.AnswerText + ") "+ 
                 LocalizationSettings.StringDatabase.GetLocalizedString("Level5", "Room5_ToQuestion") + "(" +quizQuestions[quizQuestionIndex].Question.GetLocalizedString() + ")", LogEntryDisplayType.Entry);
            }
        }

        quizQuestionIndex++;

        // Moving past the last question ends the quiz.
        if (quizQuestionIndex >= quizQuestions.Count)
        {
            FinishStep1();
            return;
        }

        UpdateQuizQuestion();
    }

    private void FinishStep1()
    {
        step1UI.SetActive(false);

        // Passing needs every question right; for example, 3 correct out of 4 fails the step.
        if (correctQuizAnswerCount == quizQuestions.Count)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_AllAnswersCorrect"), LogEntryDisplayType.Entry);
            reportStepsStatus[0] = true;
        }
        else
        {
            
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_NotAllAnswersCorrect"), LogEntryDisplayType.Entry);
            reportStepsStatus[0] = false;
        }

        // Marking the step as played before TryGoToNextStep keeps a failed quiz from reopening in
        // the same session.
        completedSteps[0] = true;
        TryGoToNextStep();
    }

    public void ActivateStep2(bool cameFromStart)
    {
        ebpStepIndex = 0;
        selectedStepOrder.Clear();
        currentSelectedEBPButton = null;
        stepHeader.text = "Step 1";
        ebpContinueButton.interactable = false;
        
        var count = 0;

        headerText.text = "";
        descriptionText.text = "";
        
        foreach (var button in ebpbuttons)
        {
            button.gameObject.SetActive(true);
            // Button i gets the name of ebpSteps[i] and the number i, so the order of the ebpSteps
            // list defines the correct sequence.
            button.SetUp(this, ebpSteps[count].StepName.GetLocalizedString(), count);
            count++;
        }
        
        // Moves each button to a random sibling position to shuffle the on-screen order; the step
        // numbers stay the same.
        foreach (var button in ebpbuttons)
        {
            int randomIndex = UnityEngine.Random.Range(0, ebpbuttons.Count);
            button.transform.SetSiblingIndex(randomIndex);
        }

        // At the start of a session the page is already open, so there is no page-turn animation.
        if (cameFromStart)
        {
            step2UI.SetActive(true);
            return;
        }
        
        binderAnimator.SetTrigger("NextPage");
        AudioManager.Instance.PlaySoundEffect(turnPage);
        // Invoke looks the method up by its name string, so renaming ShowBinderPage2 silently
        // stops the page from showing. The 1.2 second delay lets the page-turn animation play
        // first.
        Invoke("ShowBinderPage2", 1.2f);
    }

    private void ShowBinderPage2()
    {
        step2UI.SetActive(true);
    }

    public void OnStepClicked(EbpStepUIButton uiButton)
    {
        // The button's number indexes ebpSteps, so the header and description show the data for
        // that step.
        EbpStepData target =ebpSteps[uiButton.StepNumber];
        AudioManager.Instance.PlayUiClick();
        headerText.text = target.ProcedureName.GetLocalizedString() + target.StepName.GetLocalizedString();
        descriptionText.text = target.StepDescription.GetLocalizedString();

        currentSelectedEBPButton = uiButton;

        ebpContinueButton.interactable = true;
    }

    public void NextEbpStep()
    {
        

        // Continue is enabled only after OnStepClicked, so a button has been chosen when this
        // runs.
        selectedStepOrder.Add(currentSelectedEBPButton.StepNumber);
        
        currentSelectedEBPButton.MarkAsSelected();

        AudioManager.Instance.PlayUiClick();
        ebpStepIndex++;
        // Shows the next position, counting from one: after the first pick ebpStepIndex is 1 and
        // the header reads step 2.
        stepHeader.text = LocalizationSettings.StringDatabase.GetLocalizedString("Level5", "Room5_Step") + ": " + (ebpStepIndex + 1);
        ebpContinueButton.interactable = false;
        
        // The order is judged once there are as many picks as buttons.
        if (ebpStepIndex >= ebpbuttons.Count)
        {
            FinishStep2();
            return;
        }
        
        headerText.text = "";
        descriptionText.text = "";
        
        foreach (var ebpButton in ebpbuttons)
        {
            ebpButton.ToggleInteractiveState(true);
        }
    }

    private void FinishStep2()
    {
        step2UI.SetActive(false);
        int previousStep = 0;
        bool isCorrect = true;

        completedSteps[1] = true;

        // The order passes when the recorded numbers never decrease. Example: 0,1,2,3 passes;
        // 0,2,1,3 fails when 1 follows 2. Because previousStep starts at 0, any non-negative first
        // pick is accepted.
        foreach (var step in selectedStepOrder)
        {
            if (previousStep > step)
            {
                isCorrect = false;
                break;
            }
            
            previousStep = step;
        }

        if (isCorrect)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_EBPOrderCorrect"), LogEntryDisplayType.Entry);
            reportStepsStatus[1] = true;
        }
        else
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_EBPOrderNotCorrect"), LogEntryDisplayType.Entry);
            reportStepsStatus[1] = false;
        }
        
        TryGoToNextStep();
    }
    
    public void ActivateStep3(bool cameFromStart)
    {
        graphQuestionIndex = 0;
        correctGraphChoiceCount = 0;
        currentGraphSelectChoice = false;
        // Sets up every scenario option and disables continue until one is checked.
        UpdateGraphQuestion();

        if (cameFromStart)
        {
            step3UI.SetActive(true);
            return;
        }

        binderAnimator.SetTrigger("NextPage");
        AudioManager.Instance.PlaySoundEffect(turnPage);
        Invoke("ShowBinderPage3", 1.2f);
    }
    
    private void ShowBinderPage3()
    {
        step3UI.SetActive(true);
    }

    private void UpdateGraphQuestion()
    {
        AudioManager.Instance.PlayUiClick();
        graphContinueButton.interactable = false;
        foreach (var question in graphQuestionsUI)
        {
            question.SetUp(this);
        }
    }

    public void GraphSelected(GraphQuestionUI selected, bool correctChoice)
    {
        AudioManager.Instance.PlayUiClick();
        // Only the latest pick counts; confirming uses it as the step result.
        currentGraphSelectChoice = correctChoice;
        foreach (var question in graphQuestionsUI)
        {
            if (selected != question)
            {
                question.HideCheckMark();
            }
        }

        graphContinueButton.interactable = true;
    }

    public void OnGraphChoiceConfirm()
    {
        AudioManager.Instance.PlayUiClick();
        // A single confirmed choice ends step three.
        FinishStep3(currentGraphSelectChoice);
    }

    public void ViewScenarioOverview(GraphScenarioPackageData scenarioData)
    {
        graphViewPanel.SetActive(true);
        scenarioName.text = scenarioData.LocalizedScenarioName.GetLocalizedString();
        
        var count = 0;
        // Image i shows sprite i of the scenario, so each scenario needs at least as many sprites
        // as there are images.
        foreach (var graph in graphs)
        {
            graph.sprite = scenarioData.Graphs[count];
            count++;
        }
    }
    
    private void FinishStep3(bool correctAnswer)
    {
        step3UI.SetActive(false);
        
        completedSteps[2] = true;
        if (correctAnswer)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_GraphsCorrect"), LogEntryDisplayType.Entry);
        }
        else
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, 
                LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_GraphsNotCorrect"), LogEntryDisplayType.Entry);
        }

        // Step three is the last step, so it goes straight to CompletePuzzle instead of
        // TryGoToNextStep.
        reportStepsStatus[2] = correctAnswer;
        CompletePuzzle();
    }
}
