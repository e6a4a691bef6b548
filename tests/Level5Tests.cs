/*
 * Drives the level 5 scene through its two puzzles: building the report at the binder and
 * presenting graphs at the meeting. The constructor creates two quiz questions, three EBP step
 * buttons and two graph scenarios, and hands them to the report puzzle by field name. It also
 * wires every answer, step, graph and continue button so a test can press them with Click. Play
 * walks the report's three steps in order, and the tests read the outcome from GetReportStatus,
 * the track log text and the meeting collider. The meeting tests start the graph quiz from the
 * Present button and follow its dialog lines and the completion counter.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>Build the report (quiz, EBP step order, graph scenario); the graph quiz of the meeting.</summary>
    public class Level5Tests : SceneTest
    {
        private readonly Managers m;
        private readonly BuildReportPuzzle report;
        private readonly GraphQuizPuzzle quiz;
        /// <summary>
        /// Using the binder opens the report puzzle; the meeting's collider is expected to be
        /// switched on once the report is finished.
        /// </summary>
        private readonly SimpleInteraction binder, meeting;
        /// <summary>
        /// Parents for the UI: step1 holds the quiz answer buttons, step2 the EBP step buttons, and
        /// meetingUI the Present button at child index 0.
        /// </summary>
        private readonly GameObject step1, step2, meetingUI;
        private readonly List<ReportQuizAnswer> answers = new List<ReportQuizAnswer>();
        private readonly List<EbpStepUIButton> ebp = new List<EbpStepUIButton>();
        private readonly List<GraphQuestionUI> graphs = new List<GraphQuestionUI>();
        private readonly List<GameObject> panels = new List<GameObject>();
        /// <summary>
        /// Counts how often the graph quiz raises OnPuzzleCompletedEvent.
        /// </summary>
        private int completions;

        public Level5Tests()
        {
            m = Scene.BuildManagers();
            (step1, step2, meetingUI) = (new GameObject("Step1"), new GameObject("Step2"), new GameObject("Meeting UI"));
            // The meeting tests advance the conversation by clicking this button, so it must reach
            // ContinueDialog.
            m.Dialog.Get<Button>("continueDialogButton").onClick.AddListener(m.Dialog.ContinueDialog);
            report = Scene.Add<BuildReportPuzzle>("Report");
            quiz = Scene.Add<GraphQuizPuzzle>("Graph quiz");
            Level5 level = Scene.Level<Level5>("Level5", 5, "Evaluate", false, new List<QuestData> { Scene.Quest(501, "Build the report") }, report, quiz);
            binder = Scene.Add<SimpleInteraction>("Binder", level);
            binder.Get<UnityEvent>("InteractionEvent").AddListener(report.StartPuzzle);
            meeting = Scene.Add<SimpleInteraction>("Meeting", level);
            // The level gets the meeting interaction, whose collider the tests expect disabled at
            // first.
            Scene.Fill(level.Set("meetingInteraction", meeting));

            var questions = new List<QuizDataQuestion>();
            for (int q = 0; q < 2; q++)
            {
                questions.Add(new QuizDataQuestion { Question = Scene.Text("Level5", "Q" + q, "Question " + q), Answers = new List<PcFolderAnswer>() });
                // Answer a is correct only when a equals q, so Question 0 is answered right by
                // Answer 00 and Question 1 by Answer 11; Question 1's wrong answer is therefore
                // Answer 10, the text the second test finds in the log.
                for (int a = 0; a < 2; a++) questions[q].Answers.Add(new PcFolderAnswer { Answer = Scene.Text("Level5", $"A{q}{a}", $"Answer {q}{a}"), IsCorrect = a == q });
                // Only two answer buttons exist and the report shows each question's answers on
                // them: while Question 0 is shown, answers[1] displays Answer 01.
                Button b = Scene.Add<Button>("Answer " + q, step1.transform);
                answers.Add(Scene.Fill(b.gameObject.AddComponent<ReportQuizAnswer>()));
                b.onClick.AddListener(answers.Last().OnAnswerSelected);
            }
            var steps = new List<EbpStepData>();
            foreach (string s in new[] { "Ask", "Acquire", "Appraise" })
            {
                var data = ScriptableObject.CreateInstance<EbpStepData>();
                data.StepName = Scene.Text("Level5", s, s);
                data.StepDescription = Scene.Text("Level5", s + "_Text", s + " the evidence");
                steps.Add(data);
                Button b = Scene.Add<Button>(s, step2.transform);
                ebp.Add(Scene.Fill(b.gameObject.AddComponent<EbpStepUIButton>().Set("button", b)));
                b.onClick.AddListener(ebp.Last().OnStepClicked);
            }
            for (int g = 0; g < 2; g++)
            {
                var data = ScriptableObject.CreateInstance<GraphScenarioPackageData>();
                // Only scenario 1 is marked correct, so Play clicks graphs[1] for a right choice
                // and graphs[0] for a wrong one.
                data.IsCorrect = g == 1;
                data.LocalizedScenarioName = Scene.Text("Level5", "S" + g, "Scenario " + g);
                data.Graphs.Add(new Sprite { name = "Falls " + g });
                Button b = Scene.Add<Button>("Scenario " + g);
                graphs.Add(Scene.Fill(b.gameObject.AddComponent<GraphQuestionUI>().Set("scenarioPackageData", data)));
                b.onClick.AddListener(graphs.Last().OnGraphSelected);
            }
            // Injects every part into the report puzzle by field name; the graphs field receives a
            // single Image.
            Scene.Fill(report.Set("step1UI", step1).Set("step2UI", step2).Set("quizQuestions", questions).Set("quizUiQuestions", answers)
                .Set("ebpbuttons", ebp).Set("ebpSteps", steps).Set("graphQuestionsUI", graphs).Set("graphs", new[] { Scene.Add<Image>("Graph") }).Set("level5", level));
            // Each continue button, read from the report's fields, confirms one step: quiz answer,
            // EBP order, graph choice.
            Button("quizContinueButton").onClick.AddListener(report.OnQuizAnswerConfimed);
            Button("ebpContinueButton").onClick.AddListener(report.NextEbpStep);
            Button("graphContinueButton").onClick.AddListener(report.OnGraphChoiceConfirm);

            Scene.Add<Button>("Present", meetingUI.transform).onClick.AddListener(quiz.StartPuzzle);
            var graphQuestions = new List<GraphQuestion>();
            for (int i = 0; i < 2; i++)
            {
                panels.Add(new GameObject("Question " + i));
                // In each question panel child 0 picks the right graph and child 1 the wrong one.
                Scene.Add<Button>("Right", panels[i].transform).onClick.AddListener(() => quiz.OnGraphPicked(true));
                Scene.Add<Button>("Wrong", panels[i].transform).onClick.AddListener(() => quiz.OnGraphPicked(false));
                graphQuestions.Add(new GraphQuestion { questionPanel = panels[i], Question = Scene.Dialog("Captain", "Which graph shows falls " + i + "?"),
                    CorrectQuestionResponse = Scene.Dialog("Captain", "Right."), WrongQuestionReponse = Scene.Dialog("Captain", "No.") });
            }
            Scene.Fill(quiz.Set("meetingUI", meetingUI).Set("questions", graphQuestions)).OnPuzzleCompletedEvent.AddListener(() => completions++);
            Scene.PlayLevels(m, false, level);
            EngineHost.Step(0.1f);
        }

        private Button Button(string field) => report.Get<Button>(field);
        private static void Click(Component c) => c.GetComponent<Button>().OnPointerClick(null);
        /// <summary>
        /// Each track log entry becomes one line of type and text, such as "Wrong Did not choose
        /// the correct graphs.", so EndsWith checks the latest entry and Contains any earlier one.
        /// </summary>
        private string Log => string.Join("\n", m.TrackLog.GetEntries().Select(e => e.EnrtyType + " " + e.EntryText));
        /// <summary>
        /// The line currently shown in the dialog's small view.
        /// </summary>
        private string Said => m.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text;

        /// <summary>The player walks up to the interaction and presses interact.</summary>
        private void Use(InteractionReceiver r)
        {
            m.Detector.SendMessage("OnTriggerEnter", r.GetComponent<Collider>());
            m.Input.DoInteraction();
        }

        /// <summary>Answers the quiz (right or not), picks the EBP steps in the given order, then a graph scenario.</summary>
        private void Play(bool[] quizRight, int[] order, bool? graphRight)
        {
            foreach (bool right in quizRight)
            {
                // An answer is picked by its IsCorrect flag rather than by index, since the
                // correct button differs between the two questions.
                Click(answers.First(a => a.IsCorrect == right));
                Click(Button("quizContinueButton"));
            }
            // Engine time is run after the quiz and after the EBP steps before the next phase is
            // played; in the first test step2 is still inactive right after the last quiz
            // confirmation.
            EngineHost.Run(1.3f);
            foreach (int step in order)
            {
                // The tests treat steps 0, 1, 2 as the correct order; 1, 0, 2 and 2, 1, 0 mark the
                // step wrong.
                Click(ebp.First(e => e.StepNumber == step));
                Click(Button("ebpContinueButton"));
            }
            EngineHost.Run(1.3f);
            // Null stops before the graph step, for a reopened report that only redoes the EBP
            // order.
            if (graphRight == null) return;
            Click(graphs[graphRight.Value ? 1 : 0]);
            Click(Button("graphContinueButton"));
        }

        [Fact]
        public void TheBinderBuildsTheReportStepByStepAndOpensTheMeeting()
        {
            Assert.False(meeting.GetComponent<Collider>().enabled);
            Use(binder);
            Assert.True(report.Get<GameObject>("puzzleCam").activeSelf);
            Assert.Equal("Question 0", report.Get<TextMeshProUGUI>("quizQuestion").text);
            Assert.Equal("Answer 01", answers[1].Get<TextMeshProUGUI>("answerTextDisplay").text);
            // Confirming with no answer picked does not advance: the question changes to Question
            // 1 only after the later confirm.
            Click(Button("quizContinueButton"));
            Click(answers[1]);
            Click(answers[0]);
            // Selection is exclusive: picking answers[0] after answers[1] leaves only answers[0]
            // checked.
            Assert.False(answers[1].Get<GameObject>("checkMark").activeSelf);
            Assert.True(answers[0].Get<GameObject>("checkMark").activeSelf);

            Click(Button("quizContinueButton"));
            Assert.Equal("Question 1", report.Get<TextMeshProUGUI>("quizQuestion").text);
            // Moving to the next question clears the previous check mark.
            Assert.False(answers[0].Get<GameObject>("checkMark").activeSelf);
            Click(answers[1]);
            Click(Button("quizContinueButton"));
            Assert.False(step2.activeSelf);
            // The quiz is already done, so Play gets no answers and only orders the steps and
            // picks the right graph.
            Play(new bool[0], new[] { 0, 1, 2 }, true);

            // One flag per report step: quiz, EBP order, graph.
            Assert.Equal(new[] { true, true, true }, report.GetReportStatus());
            Assert.EndsWith("Correct Finished the report: The report is correct.", Log);
            Assert.False(report.Get<GameObject>("puzzleCam").activeSelf);
            Assert.True(meeting.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void AWrongAnswerOrderOrGraphMarksItsStepAndTheReportNotCorrect()
        {
            Use(binder);
            Play(new[] { true, false }, new[] { 1, 0, 2 }, false);

            // One wrong quiz answer is enough to mark the whole quiz step false.
            Assert.Equal(new[] { false, false, false }, report.GetReportStatus());
            Assert.Contains("Wrong Selected a wrong answer(Answer 10) to the question(Question 1)", Log);
            Assert.Contains("Wrong Not all report questions were answered correctly.", Log);
            Assert.Contains("Wrong Did not put the EBP steps in the correct order.", Log);
            Assert.Contains("Wrong Did not choose the correct graphs.", Log);
            Assert.EndsWith("Wrong Finished the report: The report is not correct.", Log);
            // The meeting opens even after a report that is not correct.
            Assert.True(meeting.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ReopeningTheReportRedoesOnlyTheStepsThatWereWrong()
        {
            Use(binder);
            Play(new[] { true, true }, new[] { 2, 1, 0 }, true);
            Assert.Equal(new[] { true, false, true }, report.GetReportStatus());

            Use(binder);
            // On reopening, the correct quiz is skipped and the puzzle starts at the EBP step.
            Assert.False(step1.activeSelf);
            Assert.True(step2.activeSelf);
            // The graph step is not played again, and the earlier correct choice still counts in
            // the final status.
            Play(new bool[0], new[] { 0, 1, 2 }, null);
            Assert.Equal(new[] { true, true, true }, report.GetReportStatus());
            Assert.EndsWith("Correct Finished the report: The report is correct.", Log);
        }

        [Fact]
        public void PresentingTheGraphsAsksEachQuestionAndCompletesWhenAllAreRight()
        {
            Click(meetingUI.transform.GetChild(0));
            Assert.False(meetingUI.activeSelf);
            Assert.Equal("Which graph shows falls 0?", Said);
            // Continue does not move past a question until a graph is picked.
            Click(m.Dialog.Get<Button>("continueDialogButton"));
            Assert.Equal("Which graph shows falls 0?", Said);

            Click(panels[0].transform.GetChild(0));
            Assert.Equal("Right.", Said);
            Assert.False(panels[0].activeSelf);
            Click(m.Dialog.Get<Button>("continueDialogButton"));
            Assert.Equal("Which graph shows falls 1?", Said);
            // No completion after the first of two questions.
            Assert.Equal(0, completions);

            Click(panels[1].transform.GetChild(0));
            Click(m.Dialog.Get<Button>("continueDialogButton"));
            // After the last right pick and its dialog, the quiz completes once and the meeting UI
            // is shown again.
            Assert.Equal(1, completions);
            Assert.True(meetingUI.activeSelf);
            Assert.False(quiz.Get<GameObject>("puzzleUI").activeSelf);
        }

        [Fact]
        public void AWrongGraphCostsAMinuteAndAsksTheSameQuestionAgain()
        {
            Click(meetingUI.transform.GetChild(0));
            float before = m.Phone.TimeLeftInSeconds;
            Click(panels[0].transform.GetChild(1));
            Assert.Equal("No.", Said);
            Assert.Equal(60f, before - m.Phone.TimeLeftInSeconds);
            // The log numbers questions from 1, so panel 0 is logged as "question: 1".
            Assert.Contains("Wrong Picked wrong graph on question: 1", Log);

            // After the wrong reply the same panel is shown again, and a right pick now logs as
            // correct.
            Click(m.Dialog.Get<Button>("continueDialogButton"));
            Assert.True(panels[0].activeSelf);
            Click(panels[0].transform.GetChild(0));
            Assert.EndsWith("Correct Picked correct graph on question: 1", Log);
        }
    }
}
