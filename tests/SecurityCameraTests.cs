/*
 * Level 4's control panel puzzles are exercised through its security cameras: ControlPanelTest
 * builds the scene and opens the panel, SecurityPlay replays solved puzzles so later ones can
 * start, and each test aims the active camera, clicks UI buttons and advances time before reading
 * the target display, lost time, track log and dialog. The yaw given to Aim decides which target
 * is in view; on camera 1, 0 shows Gate 4, 30 the cafe and 15 nothing. Each mistake adds 60
 * seconds to the phone's lost time, and each wrap-up waits a timed delay before the next dialog,
 * which tests cover with EngineHost.Run.
 */
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The Level 4 scene with the control panel inspected: the security cameras on, camera 1 looking at the gate.</summary>
    public abstract class ControlPanelTest : SceneTest
    {
        protected readonly Level4Scene s;

        protected ControlPanelTest()
        {
            // One step runs start-up before the panel's primary interaction turns the cameras on,
            // and half a second is run before any test reads the display.
            s = Level4Scene.Build();
            EngineHost.Step();
            s.ControlPanel.DoPrimary();
            EngineHost.Run(0.5f);
        }

        protected string Shown => s.Cams.Get<TextMeshProUGUI>("targetNameDisplay").text;

        /// <summary>
        /// Seconds lost to mistakes; each wrong choice in these puzzles adds 60.
        /// </summary>
        protected float Lost => s.M.Phone.TimeLostFromMistakes;

        /// <summary>
        /// The newest track-log entry, used to check how the last choice was logged.
        /// </summary>
        protected LogEntry LastLog => s.M.TrackLog.GetEntries().Last();

        protected string Dialog => s.M.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text;
    }

    /// <summary>The security puzzles as a player solves them, each with its wrap-up and the next dialog.</summary>
    internal static class SecurityPlay
    {
        /// <summary>Camera 1's puzzle: the measures at the gate and the cafe.</summary>
        public static void SolveSecurity1(this Level4Scene s)
        {
            // Measures 0 and 1 complete Gate 4 and measure 2 completes the cafe; the 1.6 s run
            // covers the wrap-up before its dialog can be continued.
            s.Aim(0);
            Level4Scene.Click(s.Measures[0]);
            Level4Scene.Click(s.Measures[1]);
            s.Aim(30);
            Level4Scene.Click(s.Measures[2]);
            EngineHost.Run(1.6f);
            s.M.Dialog.ContinueDialog();
        }

        /// <summary>Camera 1's second puzzle: the guard sent to the isolation zone.</summary>
        public static void SolveSecurity2(this Level4Scene s)
        {
            // The guard at -30 is picked first and the isolation zone at -60 second; three seconds
            // cover the guard's walk and the wrap-up delay.
            Level4Scene.Click(s.Puzzle2Button);
            s.Aim(-30);
            Level4Scene.Click(s.Move);
            s.Aim(-60);
            Level4Scene.Click(s.Move);
            EngineHost.Run(3f);
            s.M.Dialog.ContinueDialog();
        }
    }

    /// <summary>The security cameras (SecurityCameraManager, SecurityCamera, CameraDetectionTarget).</summary>
    public class SecurityCameraTests : ControlPanelTest
    {
        [Fact]
        public void ATargetInViewShowsItsNameAndInfoAndLosingItClearsThem()
        {
            Assert.True(s.Cameras[0].Cam.gameObject.activeSelf);
            Assert.EndsWith("1", s.Cams.Get<TextMeshProUGUI>("camName").text);
            Assert.Equal("Gate 4", Shown);
            Assert.Equal("Gate 4 people", s.Cams.Get<System.Collections.Generic.List<TextMeshProUGUI>>("targetInformation")[1].text);
            s.Aim(30);
            Assert.Equal("Cafe", Shown);
            // At 15 degrees no target is in view, so the name is emptied and the panel holding it
            // is hidden.
            s.Aim(15);
            Assert.Equal("", Shown);
            Assert.False(s.Cams.Get<TextMeshProUGUI>("targetNameDisplay").transform.parent.gameObject.activeSelf);
        }

        [Fact]
        public void PanStopsAtItsLimitsZoomReachesFartherAndSwitchingResetsAndWraps()
        {
            // Holding the stick up-right for four seconds drives the camera into both limits: yaw
            // stops at 90 and pitch at 315, which is -45 in the 0 to 360 Euler range.
            s.Stick.SetDirection(new Vector2(1, 1));
            EngineHost.Run(4f);
            Assert.Equal(90, s.Cameras[0].transform.localEulerAngles.y, 1);
            Assert.Equal(315, s.Cameras[0].Cam.transform.localEulerAngles.x, 1);
            s.Stick.SetDirection(Vector2.zero);
            // Next is disabled while the zoom runs; after 2.1 seconds the field of view is near 30
            // and the buttons are usable again.
            Level4Scene.Click(s.ZoomIn);
            Assert.False(s.Next.interactable);
            EngineHost.Run(2.1f);
            Assert.InRange(s.Cameras[0].Cam.Lens.FieldOfView, 30, 30.2f);
            Assert.True(s.Next.interactable && s.ZoomOut.interactable);

            // Switching hides camera 1 and puts its field of view back to 60 and its rotation to
            // identity.
            Level4Scene.Click(s.Next);
            Assert.False(s.Cameras[0].Cam.gameObject.activeSelf);
            Assert.Equal(60, s.Cameras[0].Cam.Lens.FieldOfView);
            Assert.Equal(Quaternion.identity, s.Cameras[0].transform.localRotation);
            Assert.True(s.Cameras[1].Cam.gameObject.activeSelf);
            EngineHost.Run(0.5f);
            Assert.Equal("", Shown);
            // Camera 2 shows no target at the default view; only zoomed in does the runway come
            // into range, and 0.1 seconds of zooming out already drops it.
            Level4Scene.Click(s.ZoomIn);
            EngineHost.Run(2.1f);
            Assert.Equal("Runway", Shown);
            Level4Scene.Click(s.ZoomOut);
            EngineHost.Run(0.1f);
            Assert.Equal("", Shown);

            // From camera 2, two steps back land on camera 2 again, so with this scene's cameras
            // Previous wraps from the first to the last.
            Level4Scene.Click(s.Previous);
            Level4Scene.Click(s.Previous);
            Assert.True(s.Cameras[1].Cam.gameObject.activeSelf);
        }
    }

    /// <summary>Security puzzle 1, health measures on targets (SecurityPuzzle1, HealthMeasureDetectionTarget).</summary>
    public class SecurityPuzzle1Tests : ControlPanelTest
    {
        [Fact]
        public void EveryMeasureOnEveryTargetCompletesItAndTheGuardSendsThePlayerBack()
        {
            Assert.True(s.Security1.Get<GameObject>("ui").activeSelf);
            // A correct measure is logged as Correct; once both of the gate's measures are applied
            // its checkmark shows, and aiming at the cafe hides it.
            Level4Scene.Click(s.Measures[0]);
            Assert.Equal(LogEntryType.Correct, LastLog.EnrtyType);
            Level4Scene.Click(s.Measures[1]);
            Assert.True(s.Cams.Get<GameObject>("checkmark").activeSelf);
            s.Aim(30);
            Assert.False(s.Cams.Get<GameObject>("checkmark").activeSelf);
            // The last missing measure closes the puzzle UI at once.
            Level4Scene.Click(s.Measures[2]);
            Assert.False(s.Security1.Get<GameObject>("ui").activeSelf);

            // After 1.6 s the camera is off, the panel's collider is disabled and the next dialog
            // shows; continuing it reveals the puzzle 2 button and turns camera 1 back on.
            EngineHost.Run(1.6f);
            Assert.False(s.Cameras[0].Cam.gameObject.activeSelf);
            Assert.False(s.ControlPanel.GetComponent<Collider>().enabled);
            Assert.Equal("Send people where they are needed.", Dialog);
            s.M.Dialog.ContinueDialog();
            Assert.True(s.Puzzle2Button.gameObject.activeSelf);
            Assert.True(s.Cameras[0].Cam.gameObject.activeSelf);
            Assert.Equal(0, Lost);
        }

        [Fact]
        public void AWrongMeasureCostsAMinuteAndAnAppliedOneCannotBeAppliedAgain()
        {
            // Measure 3 is wrong for the gate: it costs 60 s, its log text names the measure and
            // the target, and its button is disabled.
            Level4Scene.Click(s.Measures[3]);
            Assert.Equal(60, Lost);
            Assert.Contains("Hydration and Fluid Management To: Gate 4", LastLog.EntryText);
            Assert.False(s.Measures[3].interactable);
            Level4Scene.Click(s.Measures[0]);
            Assert.True(s.Gate.Get<System.Collections.Generic.List<HealthMeasureType>>("healthMeasures")[0].healthMeasureObject.activeSelf);

            // Looking away re-enables the buttons; looking back disables only the measure already
            // applied to the gate, so the wrong one is usable again, and clicking the applied one
            // leaves the loss at 60.
            s.Aim(15);
            Assert.True(s.Measures[0].interactable);
            s.Aim(0);
            Assert.False(s.Measures[0].interactable);
            Assert.True(s.Measures[3].interactable);
            Level4Scene.Click(s.Measures[0]);
            Assert.Equal(60, Lost);
        }
    }

    /// <summary>Security puzzle 2, a stakeholder sent to a location (SecurityPuzzle2, HumanDetectionTarget, LocationDetectionTarget).</summary>
    public class SecurityPuzzle2Tests : ControlPanelTest
    {
        public SecurityPuzzle2Tests()
        {
            // Puzzle 2 starts from puzzle 1 solved and its button clicked.
            s.SolveSecurity1();
            Level4Scene.Click(s.Puzzle2Button);
        }

        [Fact]
        public void TheStakeholderSentToItsPlaceWalksThereAndCompletesIt()
        {
            // Move is clicked twice: first with the guard in view to pick the stakeholder, which
            // disables Move right after, then with the isolation zone in view to send it there.
            s.Aim(-30);
            Level4Scene.Click(s.Move);
            Assert.False(s.Move.interactable);
            s.Aim(-60);
            Level4Scene.Click(s.Move);
            Assert.True(s.Guard.Get<Animator>("animator").Bools["IsMoving"]);
            Assert.Equal(LogEntryType.Correct, LastLog.EnrtyType);
            Assert.True(s.Cameras[0].Cam.gameObject.activeSelf);

            // Within a second the guard stands exactly on the zone's location point with IsMoving
            // cleared; 2.1 s later the wrap-up turns the camera off and shows the next dialog.
            EngineHost.Run(1f);
            Assert.Equal(s.Isolation.LocationPoint.position, s.Guard.transform.position);
            Assert.False(s.Guard.Get<Animator>("animator").Bools["IsMoving"]);
            EngineHost.Run(2.1f);
            Assert.False(s.Cameras[0].Cam.gameObject.activeSelf);
            Assert.Equal("Ask the people what they saw.", Dialog);
            s.M.Dialog.ContinueDialog();
            Assert.True(s.Puzzle3Button.gameObject.activeSelf);
        }

        [Fact]
        public void AWrongPlaceOrPointOfInterestCostsAMinuteAndStartsThePairOver()
        {
            // Sending the guard to the wrong place at 60 costs a minute, logs Wrong and drops the
            // picked guard, so the right location alone then starts no walk and IsMoving is never
            // set.
            s.Aim(-30);
            Level4Scene.Click(s.Move);
            s.Aim(60);
            Level4Scene.Click(s.Move);
            Assert.Equal(60, Lost);
            Assert.Equal(LogEntryType.Wrong, LastLog.EnrtyType);
            s.Aim(-60);
            Level4Scene.Click(s.Move);
            Assert.False(s.Guard.Get<Animator>("animator").Bools.ContainsKey("IsMoving"));

            // With no stakeholder picked, clicking Move on Gate 4 counts as a wrong point of
            // interest and takes the loss to 120.
            s.Aim(0);
            Level4Scene.Click(s.Move);
            Assert.Equal(120, Lost);
            Assert.Equal("Selected wrong Point Of Interest", LastLog.EntryText);
        }
    }

    /// <summary>Security puzzle 3, questions to the stakeholders (SecurityPuzzle3, StackholderQuestion).</summary>
    public class SecurityPuzzle3Tests : ControlPanelTest
    {
        public SecurityPuzzle3Tests()
        {
            // Puzzle 3 starts after puzzles 1 and 2, switched to camera 2 and aimed at the
            // passenger.
            s.SolveSecurity1();
            s.SolveSecurity2();
            Level4Scene.Click(s.Puzzle3Button);
            Level4Scene.Click(s.Next);
            s.Aim(30);
        }

        private string Question => s.Security3.Get<TextMeshProUGUI>("questionDisplay").text;

        [Fact]
        public void RightAnswersFromEveryStakeholderCompleteItAndOpenTheCaptainsFeedback()
        {
            Assert.Equal("What did the passenger see?", Question);
            Assert.Equal("Passenger answer 2", s.Security3.Get<TextMeshProUGUI>("answer2Text").text);
            Assert.False(s.Stick.gameObject.activeSelf);
            // The open question hides the stick; answer index 1 is the passenger's right one and
            // brings the stick back, and for the pilot at -30 the right answer is index 2.
            Level4Scene.Click(s.Answers[1]);
            Assert.True(s.Stick.gameObject.activeSelf);
            s.Aim(-30);
            Assert.Equal("What did the pilot see?", Question);
            Level4Scene.Click(s.Answers[2]);

            // Once both stakeholders answer correctly, 2.1 s later camera 2 is off, the captain's
            // feedback trigger has its collider on and the next dialog shows, with no time lost.
            EngineHost.Run(2.1f);
            Assert.False(s.Cameras[1].Cam.gameObject.activeSelf);
            Assert.True(s.CaptainFeedback.GetComponent<Collider>().enabled);
            Assert.Equal("Go back to the captain.", Dialog);
            Assert.Equal(0, Lost);
        }

        [Fact]
        public void AWrongAnswerCostsAMinuteAndAnAnsweredStakeholderIsNotAskedAgain()
        {
            // A wrong answer logs the chosen answer's text in brackets and keeps the question open
            // for another try.
            Level4Scene.Click(s.Answers[0]);
            Assert.Equal(60, Lost);
            Assert.Equal(LogEntryType.Wrong, LastLog.EnrtyType);
            Assert.Contains("(Passenger answer 1)", LastLog.EntryText);
            Assert.True(s.Security3.Get<GameObject>("questionUI").activeSelf);

            // Once answered correctly, the passenger shows no name and no question when aimed at
            // again, and camera 2 stays on.
            Level4Scene.Click(s.Answers[1]);
            s.Aim(0);
            s.Aim(30);
            Assert.Equal("", Shown);
            Assert.False(s.Security3.Get<GameObject>("questionUI").activeSelf);
            Assert.True(s.Cameras[1].Cam.gameObject.activeSelf);
        }
    }
}
