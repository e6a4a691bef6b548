/*
 * Builds a Level 3 scene in code and plays it through simulated player input. The base class wires
 * the managers, four puzzles, quests 302 to 305, the guideline viewer with its close confirmation,
 * the table quiz, the circuit switches, the loose fuses and spots, the fusebox buttons and Nora's
 * dialogs. It then starts the level. The player helpers only act when the engine would deliver the
 * input: Click skips hidden objects and Enter skips disabled colliders. The chained helpers
 * (OpenGuideline, StartQuiz, SolveQuiz, SolveFuses) let each test start from the state that the
 * earlier steps produce. Assertions read private fields by name through Get, so those names must
 * match the components' fields exactly.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The Level 3 scene as wired in the editor, started by SetUpManager; and the player's clicks, zones and keys.</summary>
    public abstract class Level3Test : SceneTest
    {
        /// <summary>
        /// Shared managers: Enter uses M.Detector's collider, Said and Talking read M.Dialog, and
        /// Done reads the completedQuests list of M.Quests.
        /// </summary>
        protected Managers M;
        protected TriggerZone NoraZone;
        protected GuidelineViewer Guide;
        protected GameObject[] Pages;
        /// <summary>
        /// Next, Prev and Close sit on the guideline canvas, Sure and Cancel under its close view,
        /// and Yes and No under the quiz answers panel, so each is clickable only while its parent
        /// is shown.
        /// </summary>
        protected Button Next, Prev, Close, Sure, Cancel, Yes, No;
        /// <summary>
        /// Table and Shelf start with their colliders off, while Breaker and Box start with theirs
        /// on. Box's whole object is also hidden.
        /// </summary>
        protected InspectInteraction Table, Breaker, Shelf, Box;
        protected FolderQuizPuzzle Quiz;
        protected CircuitbreakerPuzzle Circuit;
        protected FindFusePuzzle Fuses;
        protected TurnOnFuseboxPuzzle Fusebox;
        protected CircuitSwitch[] Switches;
        protected ClickableObject[] Loose;
        protected FuseSpot[] Spots;
        protected MeshRenderer[] Placed, BoxFuses;
        protected FuseBoxButton[] BoxButtons;
        protected Animator Elevator;

        /// <summary>
        /// A fresh scene is built for every test, since xUnit creates a new instance of the test
        /// class per test.
        /// </summary>
        protected Level3Test()
        {
            M = Scene.BuildManagers();
            Quiz = Scene.Add<FolderQuizPuzzle>("Quiz");
            Circuit = Scene.Add<CircuitbreakerPuzzle>("Circuit breaker");
            Fuses = Scene.Add<FindFusePuzzle>("Find fuses");
            Fusebox = Scene.Add<TurnOnFuseboxPuzzle>("Fusebox");
            Elevator = Scene.Add<Animator>("Elevator doors");
            // Each quest after 302 is passed the one before it, so the quests form the chain 302,
            // 303, 304, 305.
            QuestData q2 = Scene.Quest(302, "Talk to Nora"), q3 = Scene.Quest(303, "Read the guideline", null, q2);
            QuestData q4 = Scene.Quest(304, "Answer the folder quiz", null, q3);
            var quests = new List<QuestData> { q2, q3, q4, Scene.Quest(305, "Find the fuses", null, q4) };
            // The level gets the quest list and the four puzzles. Its other fields are set further
            // down once the objects they point to exist.
            var level = Scene.Level<Level3>("Level3", 3, "Appraise the evidence", true, quests, Quiz, Circuit, Fuses, Fusebox);

            // Only colliders tagged "Player" should set off the zone. Enter sends M.Detector's
            // collider, so the Detector has to carry that tag.
            NoraZone = Scene.Add<TriggerZone>("Nora zone").Set("tagToCheck", "Player");
            NoraZone.OnTriggerEvent.AddListener(level.TriggerIntroDialog);
            Guide = Scene.Add<GuidelineViewer>("Guideline");
            var canvas = Scene.Add<Transform>("Guideline canvas", Guide);
            // Five pages, "Page 0" to "Page 4", all created hidden. The flow test expects page 0
            // to be shown once Nora's intro dialog ends.
            Pages = Many<Transform>(5, "Page ", canvas, false).Select(p => p.gameObject).ToArray();
            var ask = Scene.Add<Transform>("Close view", canvas);
            Next = Btn("Next", canvas, Guide.NextPage);
            Prev = Btn("Prev", canvas, Guide.PrevPage);
            Close = Btn("Close", canvas, Guide.TryCloseGuideline);
            // Sure confirms the close and Cancel returns to the page. Both live under the "Close
            // view" object, which Close is expected to show.
            Sure = Btn("Sure", ask, Guide.CloseGuideline);
            Cancel = Btn("Cancel", ask, Guide.CancelCloseGuideline);
            Guide.Set("guidelineCanvas", canvas.gameObject).Set("pages", Pages).Set("prevPageButton", Prev)
                .Set("nextPageButton", Next).Set("CloseReportView", ask.gameObject);
            // Hiding the close view and then the canvas means no guideline button can be clicked
            // until the guideline opens.
            ask.gameObject.SetActive(false);
            canvas.gameObject.SetActive(false);

            // The table's collider starts off, so walking in before the guideline is closed does
            // nothing.
            Table = Zone("Table", false);
            var quizUi = Hidden("Quiz UI");
            var answers = Scene.Add<Transform>("Answers", quizUi.transform);
            Yes = Btn("Yes", answers, () => Quiz.AnswerQuestion(true));
            No = Btn("No", answers, () => Quiz.AnswerQuestion(false));
            // The first question expects Yes and the second expects No. The helpers and tests
            // answer in that order, and questId 304 ties completion to the third quest.
            Quiz.Set("puzzleUI", quizUi).Set("buttonsPanel", answers.gameObject).Set("foldersToHide", new[] { new GameObject("Folder") })
                .Set("quizQuestions", new[] { Question("Is the guideline from this year?", true), Question("Is a blog a guideline?", false) })
                .Set("questId", 304);
            // Completing the quiz calls the level, which plays Nora's second dialog before the
            // fuse puzzle's UI is shown.
            Quiz.OnPuzzleCompletedEvent.AddListener(level.OnQuizCompleted);

            Breaker = Zone("Breaker box", true);
            Breaker.OnInspectEvent.AddListener(Circuit.StartPuzzle);
            // Three switches parented to the breaker. The loop marks switches 0 and 2 correct when
            // on and switch 1 correct when off, so the solving tests toggle only 0 and 2.
            Switches = Many<CircuitSwitch>(3, "Switch ", Circuit);
            foreach (CircuitSwitch s in Switches)
            {
                // The foreach variable is fresh in each iteration, so every lambda toggles its own
                // switch. The listener ignores the clicked object it is passed.
                s.Set("correctValue", s != Switches[1]).OnClickedEvent.AddListener(_ => s.OnSwitchToggled());
            }
            Circuit.Set("switches", Switches).Set("switchSounds", Clips(1));

            Shelf = Zone("Shelf", false);
            // Four loose fuses, shown from the start. A click reports the pickup and hides the
            // fuse, so Click ignores it after that.
            Loose = Many<ClickableObject>(4, "Fuse ");
            foreach (ClickableObject f in Loose)
            {
                f.OnClickedEvent.AddListener(c => { Fuses.OnFuseCollected(); c.gameObject.SetActive(false); });
            }
            Spots = Many<FuseSpot>(4, "Fuse spot ");
            // Each spot is told its index, and the tests expect a click on Spots[i] to show
            // Placed[i].
            for (int i = 0; i < 4; i++) Spots[i].Set("fusePuzzle", Fuses).Set("fuseSpotIndex", i);
            // The placed fuses start hidden and are shown one by one as spots are filled.
            Placed = Many<MeshRenderer>(4, "Placed fuse ", null, false);
            Fuses.Set("puzzleUi", Hidden("Fuse UI")).Set("inspectInteractions", new[] { Shelf }).Set("fusesToInsert", Placed)
                .Set("clickableFuseSpots", Spots).Set("fusesToCollect", Loose).Set("pickUpFuseSounds", Clips(1))
                .Set("placeFuseSounds", Clips(4)).Set("questId", 305);
            // Finishing the fuse hunt starts the fusebox puzzle directly, with no dialog in
            // between.
            Fuses.OnPuzzleCompletedEvent.AddListener(Fusebox.StartPuzzle);

            Box = Zone("Fusebox door", true);
            // The fusebox door stays hidden until the fuse puzzle ends. FindFuseTests expects it
            // shown after completion.
            Box.gameObject.SetActive(false);
            BoxButtons = Many<FuseBoxButton>(4, "Box button ", Fusebox).Select(b => Scene.Fill(b)).ToArray();
            BoxFuses = Many<MeshRenderer>(4, "Box fuse ", null, false);
            // The elevator Animator is the one whose Triggers list the fusebox tests read.
            Fusebox.Set("meshRenderers", BoxFuses).Set("interaction", Box).Set("fuseBoxButtons", BoxButtons).Set("animator", Elevator);

            // Nora's first dialog has two lines and opens the guideline when it ends. Her second
            // plays after the quiz, so EndDialog needs at most two presses for either.
            level.Set("dialogTriggerZone", NoraZone.gameObject).Set("tableInspectionZone", Table).Set("guidelineViewer", Guide)
                .Set("dialogsForNora", new[] { Scene.Dialog("Nora", "Welcome to the ward.", "Read the guideline."), Scene.Dialog("Nora", "The power is out.") });
            // Fill runs on the level and the four puzzles only after all their explicit Set calls.
            foreach (Component c in new Component[] { level, Quiz, Circuit, Fuses, Fusebox }) Scene.Fill(c);
            Scene.PlayLevels(M, false, level);
            // One engine step runs before any test body, so every test starts from a level that is
            // already playing.
            EngineHost.Step();
        }

        /// <summary>
        /// Creates n components named by suffixing 0 to n-1 to the name, for example "Fuse 0" to
        /// "Fuse 3". They are placed under the parent when one is given, and all are set to the
        /// same active state.
        /// </summary>
        private static T[] Many<T>(int n, string name, Component parent = null, bool active = true) where T : Component
        {
            T[] all = Enumerable.Range(0, n).Select(i => Scene.Add<T>(name + i, parent)).ToArray();
            foreach (T c in all) c.gameObject.SetActive(active);
            return all;
        }

        /// <summary>
        /// Adds a Button and hooks the given action to onClick. Click raises onClick through the
        /// button's pointer handler.
        /// </summary>
        private static Button Btn(string name, Component parent, UnityEngine.Events.UnityAction call)
        {
            var b = Scene.Add<Button>(name, parent);
            b.onClick.AddListener(call);
            return b;
        }

        /// <summary>
        /// The zone must come out of Fill with a Collider, because the next line reads it and Enter
        /// relies on it.
        /// </summary>
        private static InspectInteraction Zone(string name, bool on)
        {
            var zone = Scene.Fill(Scene.Add<InspectInteraction>(name));
            zone.GetComponent<Collider>().enabled = on;
            return zone;
        }

        /// <summary>
        /// A single hidden object, used for puzzle UIs that the puzzles are expected to show
        /// themselves.
        /// </summary>
        private static GameObject Hidden(string name) => Many<Transform>(1, name, null, false)[0].gameObject;

        /// <summary>
        /// Clips named "Clip0" to "Clip" plus n-1, with no sample data. They only fill the puzzles'
        /// sound arrays.
        /// </summary>
        private static AudioClip[] Clips(int n) => Enumerable.Range(0, n).Select(i => new AudioClip { name = "Clip" + i }).ToArray();

        /// <summary>
        /// Builds one quiz entry whose text comes from the "Level3" table and whose isYesCorrect
        /// flag picks the right button.
        /// </summary>
        private static FolderQuizQuestion Question(string text, bool yesIsRight)
        {
            return new FolderQuizQuestion().Set("localizedQuestion", Scene.Text("Level3", text, text)).Set("isYesCorrect", yesIsRight);
        }

        /// <summary>A player's click: the event system reaches only objects that are shown.</summary>
        protected static void Click(Component c)
        {
            // The cast throws if the component does not handle pointer clicks. A hidden target is
            // silently skipped, just as the event system would skip it.
            if (c.gameObject.activeInHierarchy) ((IPointerClickHandler)c).OnPointerClick(new PointerEventData());
        }

        /// <summary>The player walks into a zone: physics reports it only while its collider is on.</summary>
        protected void Enter(Component zone)
        {
            // A disabled collider or a hidden zone makes the call a no-op, which is how the tests
            // check that a zone has been switched off.
            var box = zone.GetComponent<Collider>();
            if (!box.enabled || !zone.gameObject.activeInHierarchy) return;
            // Each side gets the other's collider: the zone receives the detector's collider and
            // the detector receives the zone's.
            zone.SendMessage("OnTriggerEnter", M.Detector.GetComponent<Collider>());
            M.Detector.SendMessage("OnTriggerEnter", box);
        }

        /// <summary>
        /// Performs the "Interact" input action, which acts on whichever zone the detector last
        /// entered.
        /// </summary>
        protected static void Interact() => InputAction.Find("Interact").Perform();
        protected static void Wait(float seconds) => EngineHost.Run(seconds);
        protected string Said => M.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text;
        protected bool Talking => Shows(M.Dialog, "dialogCanvas");
        protected static bool Shows(Component c, string field) => c.Get<GameObject>(field).activeSelf;
        protected string Shown(Component c, string field) => c.Get<TextMeshProUGUI>(field).text;
        protected bool Done(int quest) => M.Quests.Get<List<Quest>>("completedQuests").Any(q => q.QuestID == quest);
        protected bool Inspecting => M.Inspection.Get<bool>("isInspecting");
        /// <summary>
        /// The newest track log entry. This throws if nothing has been logged yet.
        /// </summary>
        protected LogEntry LastLog => M.TrackLog.GetEntries().Last();

        /// <summary>The continue button, pressed until the dialog ends.</summary>
        protected void EndDialog()
        {
            // Stops as soon as the dialog canvas is hidden. It presses at most five times, so a
            // longer dialog would stay open.
            for (int i = 0; i < 5 && Talking; i++) M.Dialog.ContinueDialog();
        }

        protected void OpenGuideline() { Enter(NoraZone); EndDialog(); }
        /// <summary>
        /// Close then Sure completes the guideline quest and enables the table, which is why Enter
        /// and Interact can then start the quiz.
        /// </summary>
        protected void StartQuiz() { OpenGuideline(); Click(Close); Click(Sure); Enter(Table); Interact(); }
        /// <summary>
        /// Each answer is followed by a 2.1 s wait so the next question or the completion can
        /// appear. EndDialog then dismisses Nora's second dialog, which leaves the fuse puzzle
        /// running.
        /// </summary>
        protected void SolveQuiz() { StartQuiz(); Click(Yes); Wait(2.1f); Click(No); Wait(2.1f); EndDialog(); }

        /// <summary>
        /// Concat puts the four loose fuses before the four spots, so every fuse is collected
        /// before any is placed. The 2.3 s wait lets the puzzle finish.
        /// </summary>
        protected void SolveFuses() { SolveQuiz(); Loose.Concat(Spots).ToList().ForEach(Click); Wait(2.3f); }
    }

    /// <summary>Level 3 flow (Nora, guideline, quests 302/303, table quiz, fuse puzzle) and the guideline viewer.</summary>
    public class Level3FlowTests : Level3Test
    {
        [Fact]
        public void NoraTheGuidelineAndTheTableLeadToTheQuizAndThenToTheFusePuzzle()
        {
            Enter(NoraZone);
            Assert.Equal("Welcome to the ward.", Said);
            EndDialog();
            // Ending the intro dialog completes quest 302 and opens the guideline on its first
            // page.
            Assert.True(Done(302) && Pages[0].activeInHierarchy);
            Enter(Table);
            Interact();
            // The table's collider is still off here, so Enter is skipped and Interact does not
            // open the quiz.
            Assert.False(Shows(Quiz, "puzzleUI"));
            Click(Close);
            Click(Sure);
            Assert.True(Done(303) && !Shows(Guide, "guidelineCanvas"));
            Enter(Table);
            Interact();
            // The field name is read as the component spells it.
            Assert.Equal("Is the guideline from this year?", Shown(Quiz, "questionTextUIDispaly"));

            Click(Yes);
            Wait(2.1f);
            Click(No);
            Wait(2.1f);
            // Nora's second dialog is showing, but the fuse UI appears only after that dialog
            // ends.
            Assert.Equal("The power is out.", Said);
            Assert.False(Inspecting || Shows(Fuses, "puzzleUi"));
            EndDialog();
            Assert.True(Shows(Fuses, "puzzleUi") && Shelf.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void GuidelinePagesStopAtBothEndsAndCancellingTheCloseGoesBackToThePage()
        {
            OpenGuideline();
            Click(Prev);
            Assert.True(Pages[0].activeSelf);
            // Six clicks on five pages stop on the last page, and Next is disabled there.
            for (int i = 0; i < 6; i++) Click(Next);
            Assert.Equal(new[] { false, false, false, false, true }, Pages.Select(p => p.activeSelf));
            Assert.False(Next.interactable);
            // Six clicks back stop on the first page, with Prev disabled and Next enabled again.
            for (int i = 0; i < 6; i++) Click(Prev);
            Assert.Equal(new[] { true, false, false, false, false }, Pages.Select(p => p.activeSelf));
            Assert.True(Next.interactable && !Prev.interactable);

            Click(Next);
            Click(Close);
            // Asking to close from page 1 hides the page and both arrows and shows the Sure/Cancel
            // view.
            Assert.False(Pages[1].activeSelf || Next.gameObject.activeSelf || Prev.gameObject.activeSelf);
            Assert.True(Sure.gameObject.activeInHierarchy);
            Click(Cancel);
            Assert.True(Pages[1].activeSelf && Next.gameObject.activeSelf && Prev.gameObject.activeSelf);
            // Cancelling neither completes quest 303 nor enables the table.
            Assert.False(Sure.gameObject.activeInHierarchy || Done(303) || Table.GetComponent<Collider>().enabled);
        }
    }

    /// <summary>The folder quiz: yes/no answers, a wrong one costs 60 s, all right completes it.</summary>
    public class FolderQuizTests : Level3Test
    {
        [Fact]
        public void RightAnswersGoThroughTheQuestionsAndCompleteTheQuiz()
        {
            StartQuiz();
            Assert.True(Inspecting && Shows(Quiz, "puzzleCam"));
            Click(Yes);
            Assert.Equal("Correct answer!", Shown(Quiz, "feedbackText"));
            Wait(2.1f);
            Assert.Equal("Is a blog a guideline?", Shown(Quiz, "questionTextUIDispaly"));
            Click(No);
            Wait(2.1f);
            // After completion the hidden folder is shown and the quiz UI and camera are hidden.
            Assert.True(Done(304) && Quiz.Get<List<GameObject>>("foldersToHide")[0].activeSelf);
            Assert.False(Shows(Quiz, "puzzleUI") || Shows(Quiz, "puzzleCam"));
        }

        [Fact]
        public void WrongAnswerCostsAMinuteAndLetsThePlayerAnswerAgain()
        {
            StartQuiz();
            Click(No);
            // A wrong answer adds 60 s to the time lost and logs a Wrong entry ending with the
            // question text.
            Assert.Equal(60f, M.Phone.TimeLostFromMistakes);
            Assert.Equal("Wrong answer. Try again.", Shown(Quiz, "feedbackText"));
            Assert.Equal(LogEntryType.Wrong, LastLog.EnrtyType);
            Assert.EndsWith("Is the guideline from this year?", LastLog.EntryText);

            Click(Yes);
            Assert.Equal(LogEntryType.Correct, LastLog.EnrtyType);
            // This No comes before the 2 s feedback wait, so it is not counted: the time lost
            // stays at 60 and "Correct answer!" remains.
            Click(No);
            Assert.Equal(60f, M.Phone.TimeLostFromMistakes);
            Assert.Equal("Correct answer!", Shown(Quiz, "feedbackText"));
            Wait(2.1f);
            // After the wait the feedback is cleared, and quiz 304 is still not complete because
            // the second question is still unanswered.
            Assert.Equal("", Shown(Quiz, "feedbackText"));
            Assert.False(Done(304));
        }
    }

    /// <summary>The circuit breaker: switches move the dial; all in the right position completes it.</summary>
    public class CircuitBreakerTests : Level3Test
    {
        /// <summary>
        /// The dial's Y rotation, rounded to whole degrees so that values after an animated turn
        /// compare exactly.
        /// </summary>
        private float Dial => System.MathF.Round(Circuit.Get<Transform>("dial").localEulerAngles.y);

        [Fact]
        public void SwitchingTheRightSwitchesOnMovesTheDialAndCompletes()
        {
            // This click comes before the breaker is inspected. The dial reads 30 after the one
            // counted click on switch 0, so this one has no effect on it.
            Click(Switches[0]);
            Enter(Breaker);
            Interact();
            Assert.True(Inspecting);
            Click(Switches[0]);
            Wait(1.1f);
            Assert.Equal(30f, Dial);
            Click(Switches[2]);
            Wait(1.4f);
            // With switches 0 and 2 on, the dial reads 15, and 1.4 s after the last click the
            // puzzle has ended inspection and turned off the breaker's collider.
            Assert.Equal(15f, Dial);
            Assert.False(Inspecting || Breaker.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ASwitchTurningIgnoresClicksAndAWrongSwitchMovesTheDialBack()
        {
            Enter(Breaker);
            Interact();
            Click(Switches[0]);
            // A second click while the switch is still turning is ignored, so the dial shows one
            // step (30), not two.
            Click(Switches[0]);
            Wait(1.1f);
            Assert.Equal(30f, Dial);
            Click(Switches[1]);
            Wait(1.1f);
            // Turning on switch 1, which should stay off, moves the dial to 45.
            Assert.Equal(45f, Dial);
            Click(Switches[1]);
            Wait(1.1f);
            Click(Switches[2]);
            Wait(1.1f);
            Click(Switches[2]);
            // Switch 2's second click comes 1.1 s after its first, inside the roughly 1.4 s it
            // takes to finish. Inspection is still on and the click is ignored.
            Assert.True(Inspecting);
            Wait(0.3f);
            Assert.False(Inspecting);
            // After 0.3 s more the puzzle has ended and the dial stays at 15.
            Assert.Equal(15f, Dial);
        }
    }

    /// <summary>Finding fuses: collect them, place them; four placed completes it.</summary>
    public class FindFuseTests : Level3Test
    {
        [Fact]
        public void FourFusesCollectedAndPlacedCompleteThePuzzle()
        {
            SolveQuiz();
            foreach (ClickableObject f in Loose) Click(f);
            // The counter shows the fuses carried: 4 after all are collected, back to 0 after all
            // are placed.
            Assert.Equal("4", Shown(Fuses, "fuseCount"));
            foreach (FuseSpot s in Spots) Click(s);
            Assert.Equal("0", Shown(Fuses, "fuseCount"));
            Assert.All(Placed, p => Assert.True(p.gameObject.activeSelf));
            Wait(2.3f);
            // Completion comes within 2.3 s and completes quest 305. It hides the fuse UI and the
            // shelf collider and shows the fusebox door.
            Assert.True(Done(305));
            Assert.False(Shows(Fuses, "puzzleUi") || Shelf.GetComponent<Collider>().enabled);
            Assert.True(Box.gameObject.activeSelf);
        }

        [Fact]
        public void AFuseCannotBePlacedBeforeOneIsCollectedNorTwiceInOneSpot()
        {
            SolveQuiz();
            // With no fuse carried, a spot click places nothing.
            Click(Spots[0]);
            Assert.False(Placed[0].gameObject.activeSelf);
            Click(Loose[0]);
            Assert.Equal("1", Shown(Fuses, "fuseCount"));
            Assert.Equal("Found a fuse.", LastLog.EntryText);
            Click(Spots[0]);
            Assert.True(Placed[0].gameObject.activeSelf);
            Assert.Equal("Inserted a fuse.", LastLog.EntryText);
            Click(Loose[1]);
            // Spot 0 is already filled, so the second fuse stays carried and the count stays at 1.
            Click(Spots[0]);
            Assert.Equal("1", Shown(Fuses, "fuseCount"));
        }
    }

    /// <summary>The fusebox: the fuses go in, then buttons off/on/on/on complete it and the elevator opens.</summary>
    public class FuseboxTests : Level3Test
    {
        /// <summary>
        /// Opening the fusebox runs the whole level up to it: quiz, fuses, then walking to the door
        /// and interacting.
        /// </summary>
        private void OpenBox() { SolveFuses(); Enter(Box); Interact(); }

        [Fact]
        public void FusesGoInThenOffOnOnOnOpensTheElevator()
        {
            OpenBox();
            // The fuses need between 3.5 s and 4.1 s to appear in the box, according to the two
            // tests.
            Wait(4.1f);
            Assert.All(BoxFuses, f => Assert.True(f.gameObject.activeSelf));
            // Leaving button 0 off and turning 1 to 3 on is the winning pattern. It ends
            // inspection and hides the door at once.
            foreach (FuseBoxButton b in BoxButtons.Skip(1)) Click(b);
            Assert.False(Inspecting || Box.gameObject.activeSelf);
            Assert.Empty(Elevator.Triggers);
            Wait(2.1f);
            // The elevator receives its single "Activate" trigger only after a further delay of
            // about 2 s.
            Assert.Equal(new[] { "Activate" }, Elevator.Triggers);
        }

        [Fact]
        public void ButtonsWaitForTheFusesAndOnlyOffOnOnOnCompletes()
        {
            OpenBox();
            Wait(3.5f);
            Click(BoxButtons[1]);
            // At 3.5 s the fuses are not in yet, so the button ignores the click and stays off.
            Assert.False(BoxButtons[1].State);
            Wait(0.6f);
            foreach (FuseBoxButton b in BoxButtons) Click(b);
            // All four buttons on is not the winning pattern: inspection continues and button 0
            // shows its green light.
            Assert.True(Inspecting && BoxButtons[0].Get<GameObject>("greenLight").activeSelf);
            Click(BoxButtons[0]);
            Assert.False(Inspecting);
            // Turning button 0 back off completes the puzzle and shows its red light.
            Assert.True(BoxButtons[0].Get<GameObject>("redLight").activeSelf);
        }
    }
}
