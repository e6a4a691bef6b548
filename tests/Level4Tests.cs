/*
 * Tests Level 4 on a scene from Level4Scene.Build, with a fresh scene for every test through each
 * class's constructor. The player is simulated with DoPrimary on interactables, dialog
 * continuation, piece drags and button clicks, and EngineHost.Step and Run advance time. The key
 * puzzle and the folder puzzle are each reached directly from their own starting point. The
 * indicator puzzle is reached either straight from the captain's feedback or by a full playthrough
 * of the level, which is needed to check the end of the level.
 */
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>Building the key (BuildKeyPuzzle, KeyPiece, KeySlotTrigger), started from the key table.</summary>
    public class BuildKeyTests : SceneTest
    {
        private readonly Level4Scene s;

        public BuildKeyTests() { s = Level4Scene.Build(); }

        /// <summary>
        /// One step lets the level start. Then the captain's dialog and the key table's dialog are
        /// each dismissed once, which leaves the key puzzle open.
        /// </summary>
        private void StartPuzzle()
        {
            EngineHost.Step();
            s.Captain.DoPrimary();
            s.M.Dialog.ContinueDialog();
            s.KeyTable.DoPrimary();
            s.M.Dialog.ContinueDialog();
        }

        [Fact]
        public void RightPiecesInEverySlotBuildTheKeyAndPutItInHand()
        {
            StartPuzzle();
            Assert.Equal("Build the key", s.M.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
            // Pieces 0 to 2 are the right ones for slots 0 to 2. With all three placed the
            // assembled key mesh is shown.
            for (int i = 0; i < 3; i++) s.Drag(s.Pieces[i], s.Slots[i].transform.position);
            Assert.True(s.KeyMesh.activeSelf);

            // After about 1 s the assembled mesh and the pieces are hidden and the key goes into
            // the player's hand. The next dialog starts, the key table is switched off and the
            // next quest is shown.
            EngineHost.Run(1.1f);
            Assert.False(s.KeyMesh.activeSelf);
            Assert.All(s.Pieces.Take(3), p => Assert.False(p.gameObject.activeSelf));
            Assert.True(s.M.Player.IsHoldingItem);
            Assert.True(s.Key.gameObject.activeInHierarchy);
            Assert.Equal("That opens the workshop.", s.M.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text);
            Assert.False(s.KeyTable.GetComponent<Collider>().enabled);
            Assert.Equal("Find the workshop folder", s.M.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
        }

        [Fact]
        public void PiecesDroppedOutsideGoBackAndAWrongOrRemovedPieceKeepsTheKeyUnbuilt()
        {
            StartPuzzle();
            Vector3 start = s.Pieces[0].transform.position;
            s.Drag(s.Pieces[0], new Vector3(3, 1, 2));
            // A drop away from every slot returns the piece to exactly where it started.
            Assert.Equal(start, s.Pieces[0].transform.position);

            // Piece 3 fills slot 0, so the key mesh shows, but after 2 s the puzzle has not
            // completed because the piece is wrong.
            s.Drag(s.Pieces[3], s.Slots[0].transform.position);
            s.Drag(s.Pieces[1], s.Slots[1].transform.position);
            s.Drag(s.Pieces[2], s.Slots[2].transform.position);
            EngineHost.Run(2f);
            Assert.True(s.KeyMesh.activeSelf);

            s.Drag(s.Pieces[3], new Vector3(3, 1, -3));
            // Taking piece 3 back out shows slot 0's own mesh again.
            Assert.True(s.Slots[0].GetComponent<MeshRenderer>().enabled);
            s.Drag(s.Pieces[0], s.Slots[0].transform.position);
            // A piece dropped on its slot snaps to the slot's exact position, and the key then
            // completes within 1.1 s.
            Assert.Equal(s.Slots[0].transform.position, s.Pieces[0].transform.position);
            EngineHost.Run(1.1f);
            Assert.False(s.KeyMesh.activeSelf);
        }
    }

    /// <summary>Picking the workshop folder (SelectFolderPuzzle, ClickableObject, ValueComponent), started from the shelf.</summary>
    public class SelectFolderTests : SceneTest
    {
        private readonly Level4Scene s;

        public SelectFolderTests()
        {
            s = Level4Scene.Build();
            EngineHost.Step();
            // The shelf is used once the level has stepped, so each test starts with the folder
            // puzzle open.
            s.Shelf.DoPrimary();
        }

        [Fact]
        public void AWrongFolderCostsAMinuteAndTheRightOneLeadsToTheSecurityRoom()
        {
            Level4Scene.Click(s.Folders[0]);
            // Picking folder 0 opens drawer 2, and a wrong confirm closes it again.
            Assert.True(s.Drawers[2].Bools["IsOpen"]);
            Level4Scene.Click(s.ConfirmFolder);
            // A wrong confirm costs 60 s and logs the picked folder's name at the end of the
            // entry.
            Assert.Equal(60, s.M.Phone.TimeLostFromMistakes);
            Assert.EndsWith("folder:(Folder 2)", s.M.TrackLog.GetEntries().Last().EntryText);
            Assert.False(s.Drawers[2].Bools["IsOpen"]);

            Level4Scene.Click(s.Folders[1]);
            Level4Scene.Click(s.ConfirmFolder);
            Assert.Equal(LogEntryType.Correct, s.M.TrackLog.GetEntries().Last().EnrtyType);
            // The right folder logs Correct, hides all folders and the puzzle UI, and starts a
            // dialog. Dismissing that dialog enables the control panel.
            Assert.All(s.Folders, f => Assert.False(f.gameObject.activeSelf));
            Assert.False(s.FolderPuzzle.Get<GameObject>("puzzleUi").activeSelf);
            Assert.Equal("The cameras cover the terminal.", s.M.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text);
            s.M.Dialog.ContinueDialog();
            Assert.True(s.ControlPanel.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void APickMovesTheOpenDrawerAndAfterAWrongConfirmEveryFolderCanBePickedAgain()
        {
            Assert.False(s.ConfirmFolder.interactable);
            Level4Scene.Click(s.Folders[0]);
            // A new pick moves the open drawer: folder 2 closes drawer 2 and opens drawer 1.
            Level4Scene.Click(s.Folders[2]);
            Assert.False(s.Drawers[2].Bools["IsOpen"]);
            Assert.True(s.Drawers[1].Bools["IsOpen"]);
            Level4Scene.Click(s.ConfirmFolder);
            // Confirm stays disabled until a folder is picked and is disabled again after a wrong
            // confirm.
            Assert.False(s.ConfirmFolder.interactable);

            Level4Scene.Click(s.Folders[2]);
            // The wrongly confirmed folder can be picked again, reopening drawer 1 and enabling
            // Confirm.
            Assert.True(s.Drawers[1].Bools["IsOpen"]);
            Assert.True(s.ConfirmFolder.interactable);
        }
    }

    /// <summary>The Level 4 flow (Level4) and the indicators (SelectIndicatorsPuzzle, IndicatorButton, LiveReportMessageUI).</summary>
    public class IndicatorsAndLevel4Tests : SceneTest
    {
        private readonly Level4Scene s;

        public IndicatorsAndLevel4Tests() { s = Level4Scene.Build(); }

        [Fact]
        public void TheLevelStartsWithTheCaptainWhoUnlocksTheExpertAndTheNextQuest()
        {
            EngineHost.Run(2f);
            Assert.True(s.Captain.GetComponent<Collider>().enabled);
            // Within 2 s the level has fired its animator's "Activate" trigger and enabled the
            // captain.
            Assert.Contains("Activate", s.Level.Get<Animator>("animator").Triggers);
            s.Captain.DoPrimary();
            Assert.Equal("Passengers are falling ill.", s.M.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text);
            Assert.False(s.EbpExpert.GetComponent<Collider>().enabled);
            s.M.Dialog.ContinueDialog();
            // The expert is enabled only once the captain's dialog is continued.
            Assert.True(s.EbpExpert.GetComponent<Collider>().enabled);
            Assert.Equal("Find the key pieces", s.M.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
        }

        private IndicatorButton[] StartIndicators()
        {
            EngineHost.Step();
            s.CaptainFeedback.DoPrimary();
            s.M.Dialog.ContinueDialog();
            EngineHost.Run(2.6f);
            // The sort key !IsCorrect is false for right indicators and false sorts before true,
            // so right indicators come first. With four right of six, b[0] to b[3] are right and
            // b[4] and b[5] are wrong.
            return s.IndicatorButtons.OrderBy(b => !b.IsCorrect).ToArray();
        }

        /// <summary>Level 4 from the captain through the key, the shelf and the security room to the captain's feedback.</summary>
        private IndicatorButton[] PlayToTheIndicators()
        {
            EngineHost.Step();
            s.Captain.DoPrimary();
            s.M.Dialog.ContinueDialog();
            s.KeyTable.DoPrimary();
            s.M.Dialog.ContinueDialog();
            for (int i = 0; i < 3; i++) s.Drag(s.Pieces[i], s.Slots[i].transform.position);
            EngineHost.Run(1.1f);
            s.M.Dialog.ContinueDialog();
            s.Shelf.DoPrimary();
            Level4Scene.Click(s.Folders[1]);
            Level4Scene.Click(s.ConfirmFolder);
            s.M.Dialog.ContinueDialog();
            // Play is pressed before the control panel is used. The three security puzzles are
            // then solved through the scene's own helpers.
            Play.Press();
            s.ControlPanel.DoPrimary();
            EngineHost.Run(0.5f);
            s.SolveSecurity1();
            s.SolveSecurity2();
            Level4Scene.Click(s.Puzzle3Button);
            Level4Scene.Click(s.Next);
            s.Aim(30);
            Level4Scene.Click(s.Answers[1]);
            s.Aim(-30);
            Level4Scene.Click(s.Answers[2]);
            // Waiting 2.1 s and continuing the dialog finishes the security room, so the captain's
            // feedback can be started.
            EngineHost.Run(2.1f);
            s.M.Dialog.ContinueDialog();
            return StartIndicators();
        }

        [Fact]
        public void FourRightIndicatorsEndTheLevelAfterTheEndDialogWhileLiveMessagesArrive()
        {
            bool completed = false;
            s.Level.OnLevelCompletedEvent.AddListener(() => completed = true);
            IndicatorButton[] b = PlayToTheIndicators();
            Assert.Contains("Activate", s.Indicators.Get<Animator>("screenAnimator").Triggers);
            Assert.True(s.Indicators.Get<GameObject>("puzzleUI").activeSelf);
            // The third word of each indicator name is a number, and together they cover 0 to 5
            // once each.
            Assert.Equal(Enumerable.Range(0, 6), s.IndicatorButtons.Select(i => int.Parse(i.IndicatorName.Split(' ')[2])).OrderBy(i => i));
            EngineHost.Run(3f);
            // Within 3 s of opening, the first live message has been added to the message panel.
            Assert.Equal("New symptomatic case detected a Gate 4", s.MessagePanel.GetChild(0).GetComponent<LiveReportMessageUI>().Get<TextMeshProUGUI>("messageText").text);

            // b[5] is a wrong indicator, so clicking it costs 60 s.
            Level4Scene.Click(b[5].GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(60, s.M.Phone.TimeLostFromMistakes);
            foreach (IndicatorButton right in b.Take(4)) Level4Scene.Click(right.GetComponent<UnityEngine.UI.Button>());
            EngineHost.Run(2.1f);
            Assert.False(s.Indicators.Get<GameObject>("puzzleUI").activeSelf);
            s.M.Dialog.ContinueDialog();
            // Four right picks close the UI within 2.1 s. Continuing the end dialog logs the
            // level's end.
            Assert.Equal("Finished the level.", s.M.TrackLog.GetEntries().Last().EntryText);
            EngineHost.Run(0.6f);
            // The completed event fires about 0.5 s after the final log entry, and the level's
            // entries carry "Level4" in the full log.
            Assert.True(completed);
            Assert.Equal("Level4", GameData.FullTrackLog.Last().LevelName);
        }

        [Fact]
        public void ARightIndicatorCountsOnce()
        {
            IndicatorButton[] b = StartIndicators();
            for (int i = 0; i < 3; i++) Level4Scene.Click(b[i].GetComponent<UnityEngine.UI.Button>());
            // Clicking b[0] a second time does not count as a fourth right pick, so after 3 s the
            // puzzle is still open and no time was lost.
            Level4Scene.Click(b[0].GetComponent<UnityEngine.UI.Button>());
            EngineHost.Run(3f);
            Assert.True(s.Indicators.Get<GameObject>("puzzleUI").activeSelf);
            Assert.Equal(0, s.M.Phone.TimeLostFromMistakes);
        }
    }
}
