/*
 * Track-log recording and output are checked: entries come from level choices or AddToPlayerLog,
 * CompleteLevel stores the level's log in GameData.FullTrackLog, the log views render rows that
 * Rows turns into strings, and TrackFileDownloader writes every stored level to a text file. Entry
 * times match a clock counting down from 3600 seconds that already has the time lost to mistakes
 * taken off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LogEntryType;

namespace EbpGame.Tests
{
    /// <summary>The track log and report, through the level's log entries, CompleteLevel, the log views and SaveFileOnPc.</summary>
    public class TrackLogTests : SceneTest
    {
        /// <summary>The rows a log view shows: "# header" or "time text", wrong ones marked "!".</summary>
        private static List<string> Rows(PlayerTrackingLog log) => log.Get<Transform>("scrollViewParentTransform").Cast<Transform>()
            .Select(t => t.GetComponent<UiTrackLogEntry>() is UiTrackLogEntry e
                ? e.Get<TextMeshProUGUI>("timeDisplay").text + " " + e.Get<TextMeshProUGUI>("logEntryDisplay").text + (e.Get<Image>("entryTypeColor").color == Color.red ? "!" : "")
                : "# " + t.GetComponent<UiTrackLogHeader>().Get<TextMeshProUGUI>("headerDisplay").text).ToList();

        [Fact]
        public void Level1ChoicesAreLoggedAndCompletingTheLevelStoresTheLogAndShowsIt()
        {
            Managers m = Scene.BuildManagers();
            Level1 level = Level1Scene.Build(m);
            int completed = 0;
            level.OnLevelCompletedEvent.AddListener(() => completed++);
            Scene.PlayLevels(m, false, level);
            // The choices fall at 2.5 and 3.5 seconds of play; with the wrong folder's 60 s
            // penalty, 3600 − 3.5 − 60 = 3536.5 s reads 58:56, and the wrong pick at 3600 − 2.5 −
            // 60 = 3537.5 s reads 58:57.
            EngineHost.Run(2.5f);
            var folders = level.Get<List<PcUIFolder>>("pcFolders");
            PcUIFolder wrong = folders.First(f => !f.IsCorrectFolder), right = folders.First(f => f.IsCorrectFolder);
            wrong.GetComponent<Button>().OnPointerClick(null);
            EngineHost.Run(1f);
            right.GetComponent<Button>().OnPointerClick(null);

            // Completing disables the player's controller and stores exactly one level log with
            // one mistake and 60 s lost, but raises the completed event only after a further delay
            // of under 0.6 seconds.
            level.CompleteLevel();
            Assert.False(m.Controller.enabled);
            LevelTrackLog stored = Assert.Single(GameData.FullTrackLog);
            Assert.Equal(("Level1", 2, 1f, 3600f, 60f), (stored.LevelName, stored.Entries.Count, stored.MistakeChoiceAmount, stored.StartTime, stored.TimeLostFromMistakes));
            Assert.Equal("58:56", stored.GetEndTime());
            Assert.Equal(0, completed);
            EngineHost.Run(0.6f);
            Assert.Equal(1, completed);

            // Rows list the wrong pick first and marked red; the next-level button raises the
            // completed event again, and its text is empty for level 1.
            m.TrackLog.ShowCurrentLog(level);
            Assert.True(m.TrackLog.Get<GameObject>("uiPanel").activeSelf);
            Assert.Equal(new[]
            {
                "58:57 Picked the wrong folder:(" + wrong.FolderName + ")!",
                "58:56 Picked the correct folder:(" + right.FolderName + ")"
            }, Rows(m.TrackLog));
            m.TrackLog.Get<Button>("nextLevelButton").OnPointerClick(null);
            Assert.Equal(2, completed);
            Assert.Equal("", m.TrackLog.Get<TextMeshProUGUI>("nextLevelButtonText").text);
        }

        [Fact]
        public void EmptyEntriesAreIgnoredHeadersShowAsHeadersAndLevelFiveEndsTheGame()
        {
            Managers m = Scene.BuildManagers();
            Level1 level = Scene.Fill(Scene.Level<Level1>("Level5", 5, "Report", true, new List<QuestData>()));
            Scene.PlayLevels(m, false, level);
            EngineHost.Run(1.5f);

            // The empty Wrong entry is dropped, the header shows without a time, and the entry
            // made 1.5 s in reads 59:58 (3598.5 s).
            m.TrackLog.AddToPlayerLog(Neutral, "Meeting room", LogEntryDisplayType.Header);
            m.TrackLog.AddToPlayerLog(Wrong, "");
            m.TrackLog.AddToPlayerLog(Correct, "Built the report");
            m.TrackLog.ShowCurrentLog(level);
            Assert.Equal(new[] { "# Meeting room", "59:58 Built the report" }, Rows(m.TrackLog));
            // Level number 5 turns the next-level button into End Game.
            Assert.Equal("End Game", m.TrackLog.Get<TextMeshProUGUI>("nextLevelButtonText").text);
        }

        [Fact]
        public void TheCompleteLogAndTheSavedFileHoldEveryLevelAndEntry()
        {
            static LogEntry E(string time, LogEntryType type, string text) => new LogEntry(time, type, text, 0);
            GameData.PlayerName = "Aino";
            GameData.FullTrackLog.Add(new LevelTrackLog("Level1", new List<LogEntry>
            {
                E("59:10", Correct, "Picked a folder"), E("58:00", Wrong, "Wrong answer"), E("57:30", Neutral, "Talked")
            }, 3600, 3480, 60));
            // Level 2 starts where level 1 ended, at 3480 s, and ends at 3285 with 120 s lost.
            GameData.FullTrackLog.Add(new LevelTrackLog("Level2", new List<LogEntry> { E("55:00", Wrong, "Wrong article") }, 3480, 3285, 120));
            var log = Scene.Fill(Scene.Add<PlayerTrackingLog>("TrackLog"));

            // The complete view puts a header per level before its entries and marks only Wrong
            // entries with "!"; Neutral ones show unmarked.
            log.ShowCompleteTrackLog();
            Assert.Equal(new[] { "# Level1", "59:10 Picked a folder", "58:00 Wrong answer!", "57:30 Talked", "# Level2", "55:00 Wrong article!" }, Rows(log));

            // HOME points at a temporary folder with a Desktop subfolder, so the saved file lands
            // there; the finally block restores HOME and deletes the folder even when an assertion
            // fails.
            string home = Environment.GetEnvironmentVariable("HOME"), temp = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(temp, "Desktop"));
            try
            {
                Environment.SetEnvironmentVariable("HOME", temp);
                Scene.Add<TrackFileDownloader>("Download").SaveFileOnPc();
                string file = File.ReadAllText(Path.Combine(temp, "Desktop", "EBP_Game_TrackLog.txt"));
                Assert.Contains("PlayerName: Aino\n", file);
                // Level 1 runs from 3600 s (60:00) to 3480 s (58:00), two minutes; its one Wrong
                // entry is the mistake count, and 60 s lost prints as 01:00.
                Assert.Contains("Level: Level1\nStart Time: 60:00\nEnd Time: 58:00\nTime spend in Level: Minutes: 02, Seconds: 00\n"
                    + "Mistakes count in Level: 1\nTime lost from mistakes: 01:00\n", file);
                // Neutral entries are written as (Correct) and Wrong ones as (Mistake).
                Assert.Contains("Level: Level1\n - [59:10] (Correct): Picked a folder\n - [58:00] (Mistake): Wrong answer\n - [57:30] (Correct): Talked\n", file);
                Assert.Contains("Level: Level2\n - [55:00] (Mistake): Wrong article\n", file);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Directory.Delete(temp, true);
            }
        }
    }
}
