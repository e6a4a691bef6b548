/*
 * Tests interaction receivers in the scene from Scene1. Touch sends OnTriggerEnter or
 * OnTriggerExit to the player's detector, which focuses or drops a receiver. The receiver is then
 * used with Press or directly with the input manager. Panel reads the detector's interaction panel
 * as a tuple: whether it is shown, its primary text, and whether its button can be pressed. The
 * tests cover toggles, time lost and log entries for wrong choices, picking up and handing over
 * items, and inspections left by input or by code.
 */
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static EbpGame.Tests.Play;

namespace EbpGame.Tests
{
    /// <summary>Interactions, focused by the engine's trigger messages to the player's detector and used by the interact input.</summary>
    public class InteractionTests : SceneTest
    {
        private readonly Managers m;

        /// <summary>
        /// Every test gets a fresh scene from Scene1, so state from one test never reaches another.
        /// </summary>
        public InteractionTests() => m = Scene1();

        private void Enter(Component receiver) => Touch("OnTriggerEnter", m.Detector, receiver);

        private void Exit(Component receiver) => Touch("OnTriggerExit", m.Detector, receiver);

        /// <summary>
        /// Returning a tuple lets one Assert.Equal compare all three parts of the panel at once.
        /// </summary>
        private (bool shown, string text, bool canPress) Panel()
        {
            return (m.Detector.Get<GameObject>("interactionUiPanel").activeSelf, m.Detector.Get<TextMeshProUGUI>("primaryTextDisplay").text,
                m.Detector.Get<Button>("primaryButton").interactable);
        }

        [Fact]
        public void FocusShowsTextAndPressesToggleTheReceiverUntilThePlayerLeaves()
        {
            var lamp = Receiver<ToggleInteraction>("Lamp", "Switch the lamp");
            string said = "";
            lamp.Get<UnityEvent>("firstToggleEvent").AddListener(() => said += "on ");
            lamp.Get<UnityEvent>("secondToggleEvent").AddListener(() => said += "off ");
            EngineHost.Step(0.5f);

            Enter(lamp);
            Assert.Equal((true, "Switch the lamp", true), Panel());
            // Three presses give on, off, on. The press after Exit has no focused receiver, so
            // said ends "on off on " and the panel is hidden.
            for (int i = 0; i < 3; i++) Press();
            Exit(lamp);
            Press();
            Assert.False(Panel().shown);
            Assert.Equal("on off on ", said);
        }

        [Fact]
        public void WrongChoiceCostsAMinuteUnlessToldNotUsesAreLoggedAndDisableAfterUse()
        {
            // Local factory: the receiver's name is also its primary text. Its log text comes from
            // the TrackLog table under "TL_" plus the name, for example "Used Bin".
            SimpleInteraction Made(string name, bool wrong, bool free, bool once) => Receiver<SimpleInteraction>(name, name)
                .Set("trackAsWrongChoice", wrong).Set("dontLoseTimeOnWrongChoice", free).Set("disableAfterUse", once)
                .Set("localizedLogEntryText", Scene.Text("TrackLog", "TL_" + name, "Used " + name));
            var wrong = Made("Bin", true, false, true);
            var free = Made("Sink", true, true, false);
            var right = Made("Chart", false, false, false);
            var tray = Made("Tray", false, false, true);
            EngineHost.Step(0.5f);

            // Worked: the Bin is a wrong choice that loses time, so 60 s go. The Sink is wrong but
            // set not to lose time, so 0 s go. The Chart is not a wrong choice, so 0 s go. Each is
            // focused, used and left before the next.
            foreach (var (receiver, lost) in new[] { (wrong, 60f), (free, 0f), (right, 0f) })
            {
                float before = m.Phone.TimeLeftInSeconds;
                Enter(receiver);
                Press();
                Assert.Equal(before - lost, m.Phone.TimeLeftInSeconds);
                Exit(receiver);
            }
            // One entry per use, in order. The two tracked as wrong choices are typed Wrong,
            // whether or not they cost time, and the Chart is Correct.
            Assert.Equal(new[] { "Used Bin/Wrong", "Used Sink/Wrong", "Used Chart/Correct" },
                m.TrackLog.GetEntries().ConvertAll(e => e.EntryText + "/" + e.EnrtyType));

            // The Bin has disableAfterUse set, so one use turns its collider off; the Tray then
            // shows the same for the secondary input.
            Assert.False(wrong.GetComponent<Collider>().enabled);
            Enter(tray);
            m.Input.DoSecondaryInteraction(); // the secondary input uses the focused receiver too
            Assert.False(tray.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ItemsArePickedUpOneAtATimeAndPlacedOnlyWhenHeld()
        {
            ItemPickUp article = Scene.Add<ItemPickUp>("Article"), other = Scene.Add<ItemPickUp>("Other article");
            var shelf = Receiver<PickUpInteraction>("Shelf", "Take the article").Set("itemToPickUp", article);
            var shelf2 = Receiver<PickUpInteraction>("Shelf 2", "Take the other").Set("itemToPickUp", other);
            var maija = Receiver<PlaceItemInteraction>("Maija", "Give the article").Set("requieredItemTypeToPlace", ItemType.Article);
            ItemPickUp placed = null;
            maija.OnItemPlacedEvent.AddListener(item => placed = item);
            EngineHost.Step(0.5f);

            Enter(maija);
            // Before anything is held, the place panel names the needed item and its button can't
            // be pressed. The press here hands nothing over, since placed is still null later.
            Assert.Equal((true, "Item needed: Article", false), Panel());
            Press();
            Exit(maija);
            Enter(shelf);
            Assert.Equal((true, "Take the article", true), Panel());
            Press();
            Exit(shelf);
            Enter(shelf2);
            // Holding the first article blocks the second shelf: the panel says so, its button is
            // off, and the press leaves the other article not held.
            Assert.Equal((true, "Already holding a item", false), Panel());
            Press();
            Assert.False(other.IsBeingHeld);
            Assert.Null(placed);

            Exit(shelf2);
            Enter(maija);
            // With the article held, the panel turns to Maija's own text. One press hands the
            // article over, hides it, empties the player's hands and hides the panel.
            Assert.Equal((true, "Give the article", true), Panel());
            Press();
            Assert.Equal(article, placed);
            Assert.False(m.Player.IsHoldingItem || article.gameObject.activeSelf || Panel().shown);
        }

        [Fact]
        public void OnePressEntersAnInspectionTheNextLeavesItAndCodeEndsIt()
        {
            // canManualExit lets the next interact leave the inspection; the description comes
            // from the UI table.
            var chart = Receiver<InspectInteraction>("Chart", "Read the chart").Set("canManualExit", true)
                .Set("inspectionTextLocalizedString", Scene.Text("UI", "Chart_text", "BP 120/80"));
            // The player is expected to be moved to this point when the inspection starts.
            chart.Get<Transform>("playerPoint").position = new Vector3(2, 0, 3);
            string said = "";
            chart.OnInspectEvent.AddListener(() => said += "in ");
            chart.OnTimeTriggerEvent.AddListener(() => said += "first ");
            chart.OnExitInspectionEvent.AddListener(() => said += "out ");
            GameObject cam = chart.Get<GameObject>("inspectionCam");
            EngineHost.Step(0.5f);

            Enter(chart);
            Press();
            // After one step both OnInspectEvent and OnTimeTriggerEvent have fired, in that order.
            EngineHost.Step();
            Assert.Equal("in first ", said);
            Assert.True(cam.activeSelf);
            Assert.False(Panel().shown || m.Controller.enabled);
            Assert.Equal("BP 120/80", m.Inspection.Get<TextMeshProUGUI>("inspectTextDescription").text);
            Assert.Equal(new Vector3(2, 0, 3), m.Controller.transform.position);

            // With manual exit, the next interact leaves the inspection. "out " is added, the
            // camera goes off, the controller comes back, and the panel shows the chart again.
            m.Input.DoInteraction();
            Assert.Equal("in first out ", said);
            Assert.Equal((true, "Read the chart", true), Panel());
            Assert.True(m.Controller.enabled && !cam.activeSelf);

            // Entered again and ended by ExitInspectInteraction(true). Only one more "in out "
            // follows, and the chart's collider, the panel and the camera all end up off.
            Press();
            m.Inspection.ExitInspectInteraction(true);
            m.Input.DoInteraction();
            Assert.Equal("in first out in out ", said);
            Assert.False(chart.GetComponent<Collider>().enabled || Panel().shown || cam.activeSelf);
        }

        [Fact]
        public void AnInspectionWithoutManualExitIsLeftOnlyByCode()
        {
            var desk = Receiver<InspectInteraction>("Desk", "Look at the desk");
            int exited = 0;
            m.Inspection.OnInspectExitEvent.AddListener(() => exited++);
            EngineHost.Step(0.5f);

            Enter(desk);
            Press();
            // Without canManualExit the interact input does not leave: the camera stays on and the
            // description's parent stays hidden.
            m.Input.DoInteraction();
            Assert.True(desk.Get<GameObject>("inspectionCam").activeSelf);
            Assert.False(m.Inspection.Get<TextMeshProUGUI>("inspectTextDescription").transform.parent.gameObject.activeSelf);

            // Called twice, yet the exit event counts one, so a second ExitInspection after the
            // first raises nothing.
            m.Inspection.ExitInspection();
            m.Inspection.ExitInspection();
            Assert.False(desk.Get<GameObject>("inspectionCam").activeSelf || Panel().shown);
            Assert.Equal(1, exited);
            Assert.True(m.Controller.enabled);
        }
    }
}
