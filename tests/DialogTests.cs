/*
 * Checks the dialog manager in a Level 1 scene. The constructor builds the managers and the level,
 * starts the level, and wires the continue button to ContinueDialog. Each test then drives a
 * dialog in one of three ways: the level intro, a container built by hand, or a timed ShowDialog.
 * It reads the dialog canvas, the small-view speaker and text, and whether the player controller
 * is enabled.
 */
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>Dialogs, through DialogManager.StartNewDialog, its continue button and ShowDialog.</summary>
    public class DialogTests : SceneTest
    {
        private readonly Managers m;
        private readonly Level1 level;
        private readonly Button next;

        public DialogTests()
        {
            m = Scene.BuildManagers();
            level = Level1Scene.Build(m);
            Scene.PlayLevels(m, false, level);
            next = m.Dialog.Get<Button>("continueDialogButton");
            // Clicking next advances a dialog only because of this listener, so every
            // OnPointerClick on next relies on it.
            next.onClick.AddListener(m.Dialog.ContinueDialog);
            // Runs one frame after the level starts, so each test begins with the level live.
            EngineHost.Step();
        }

        /// <summary>
        /// Shown is the small view's text and Open is whether the dialog canvas is active; the
        /// tests read the dialog through these two alone.
        /// </summary>
        private string Shown => m.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text;
        private bool Open => m.Dialog.Get<GameObject>("dialogCanvas").activeSelf;

        [Fact]
        public void TheLevelIntroWalksItsNodesOnContinueAndGivesThePlayerBackAtTheEnd()
        {
            level.SendIntroMessage();
            Assert.True(Open);
            Assert.Equal("Nora", m.Dialog.Get<TextMeshProUGUI>("speakerTextSmallView").text);
            Assert.Equal("Welcome to the ward.", Shown);
            // While a dialog is open the controller is expected to be off. Closing the last node
            // turns it back on and also re-enables the Move action.
            Assert.False(m.Controller.enabled);

            next.OnPointerClick(null);
            Assert.Equal("Find the code to the steel door.", Shown);
            Assert.True(Open);

            next.OnPointerClick(null);
            Assert.False(Open);
            Assert.False(m.Dialog.Get<Transform>("messageCanvas").gameObject.activeSelf);
            Assert.True(m.Controller.enabled);
            Assert.True(m.Input.Get<InputSystem_Actions>("action").Player.Move.enabled);
        }

        [Fact]
        public void KeyedNodesReadTheLevelTableAndTheEndRaisesDoneOnce()
        {
            DialogContainer dialog = Scene.Dialog("Maija", "Plain line.", "unused");
            // Node 1 keeps its text "unused" but now has a key, so its line is expected to come
            // from the Level1 table instead.
            dialog.DialogNodeData[1].LocalizedDialogKey = "Maija_Key";
            Scene.Text("Level1", "Maija_Key", "Line from the Level1 table.");
            int done = 0;
            m.Dialog.OnDialogDoneEvent.AddListener(() => done++);

            m.Dialog.StartNewDialog(dialog, false);
            next.OnPointerClick(null);
            Assert.Equal("Plain line.", Shown);

            m.Dialog.ContinueDialog();
            Assert.Equal("Line from the Level1 table.", Shown);
            // While the last node is on screen the done count stays 0. Only the ContinueDialog
            // past that node raises OnDialogDoneEvent, and it raises it once.
            Assert.Equal(0, done);
            m.Dialog.ContinueDialog();
            Assert.Equal(1, done);
            Assert.False(Open);
        }

        [Fact]
        public void ShowDialogPopsASmallTextWithoutSpeakerAndHidesItAfterItsTime()
        {
            // A dialog is opened first, so ShowDialog is seen to take over the view: the speaker
            // is cleared and only the given text shows.
            m.Dialog.StartNewDialog(Scene.Dialog("Nora", "Hello."));
            m.Dialog.ShowDialog(level.transform, "Mind the wet floor.", 2f);
            Assert.True(Open);
            Assert.Equal("", m.Dialog.Get<TextMeshProUGUI>("speakerTextSmallView").text);
            Assert.Equal("Mind the wet floor.", Shown);

            // Timing with the 2 s given: at 1.9 s the view is still open, and 0.2 s more (2.1 s in
            // all) closes it and gives the controller back.
            EngineHost.Run(1.9f);
            Assert.True(Open);
            EngineHost.Run(0.2f);
            Assert.False(Open);
            Assert.True(m.Controller.enabled);
        }
    }
}
