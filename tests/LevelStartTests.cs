/*
 * Checks how a level starts once SetUpManager runs, with the scene built by Scene helpers and the
 * engine advanced by EngineHost. The tests read the phone's quest and timer text, the active
 * player mesh, the controller position and the GameData values that the start and LoadNextScene
 * set. One case picks a level by index in a multi-level scene; another runs a single level 0 that
 * shows neither step banner nor timer.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The level start, through SetUpManager.Start.</summary>
    public class LevelStartTests : SceneTest
    {
        [Fact]
        public void SetUpManagerStartsTheLevelWithItsFirstQuestOnThePhoneAndTheTimerCountingDown()
        {
            Managers m = Scene.BuildManagers();
            QuestData first = Scene.Quest(1, "Talk to Nora", "She waits at the desk.");
            var quests = new List<QuestData> { first, Scene.Quest(2, "Open the door", null, first) };
            Level1 level = Scene.Fill(Scene.Level<Level1>("Level1", 1, "Ask", true, quests));
            Scene.PlayLevels(m, false, level);

            EngineHost.Step(0.5f);
            Assert.Equal("Talk to Nora", m.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
            Assert.Equal("She waits at the desk.", m.Phone.Get<TextMeshProUGUI>("hintText").text);
            // The timer drops partial seconds: half a second in it reads 59:59, and two seconds
            // later 59:57.
            Assert.Equal("59:59", m.Phone.Get<TextMeshProUGUI>("timerDisplay").text);
            Assert.Equal(new[] { true, false }, m.Player.Get<List<GameObject>>("playerMeshes").Select(g => g.activeSelf));

            EngineHost.Run(2f);
            Assert.Equal("59:57", m.Phone.Get<TextMeshProUGUI>("timerDisplay").text);
        }

        [Fact]
        public void MultiLevelScenePicksByIndexAndLoadNextSceneStoresTimeFadesAndLoadsLater()
        {
            Managers m = Scene.BuildManagers();
            Level1 first = Scene.Fill(Scene.Level<Level1>("Level1", 1, "Ask", true, new List<QuestData>()));
            Level1 second = Scene.Fill(Scene.Level<Level1>("Level1b", 2, "Search", true, new List<QuestData>()));
            second.Get<Transform>("spawnPoint").position = new Vector3(5, 0, 7);
            second.OnLevelCompletedEvent.AddListener(() => m.SetUp.LoadNextScene("Level2"));
            // With several levels in one scene, GameData.LevelIndex 1 selects the second level.
            Scene.PlayLevels(m, true, first, second);
            GameData.LevelIndex = 1;
            GameData.LastLevelTime = 1000;
            // These GameData values are set after PlayLevels but before the first step, and the
            // level start still uses them.
            GameData.CharacterIndex = 1;

            EngineHost.Step(0.5f);
            // The banner combines the level number and name.
            Assert.Equal("Step 2: Search", m.SetUp.Get<TextMeshProUGUI>("levelNameDisplay").text);
            Assert.Equal((2, TestDeviceType.Pc), (GameData.CurrentLevelNumber, GameData.DeviceType));
            Assert.Equal(new[] { false, true }, m.Player.Get<List<GameObject>>("playerMeshes").Select(g => g.activeSelf));
            // The controller is placed at the second level's spawn point.
            Assert.Equal((5f, 7f), (m.Controller.transform.position.x, m.Controller.transform.position.z));
            EngineHost.Run(2.2f);
            Assert.False(m.SetUp.Get<CanvasGroup>("newLevelDisplay").gameObject.activeSelf);

            second.LevelCompletedEvents();
            // LoadNextScene stores the remaining time: from 1000 s, 2.7 s of run time (0.5 + 2.2)
            // leaves about 997.3, below 998.
            Assert.Equal(m.Phone.TimeLeftInSeconds, GameData.LastLevelTime);
            Assert.True(GameData.LastLevelTime < 998f);
            // The screen is fully faded after 1.1 s, but the scene loads only after a further 0.2
            // s.
            EngineHost.Run(1.1f);
            Assert.Equal(1f, m.Player.Get<Fade>("fade").Get<CanvasGroup>("canvasGroup").alpha);
            Assert.Null(EngineHost.LoadedScene);
            EngineHost.Run(0.2f);
            Assert.Equal("Level2", EngineHost.LoadedScene);
            // Loading the next scene resets the level index to 0.
            Assert.Equal(0, GameData.LevelIndex);
        }

        [Fact]
        public void SingleSceneIgnoresIndexAndLevelZeroWithoutTimerShowsNoStepNorTimer()
        {
            Managers m = Scene.BuildManagers();
            Level1 level = Scene.Fill(Scene.Level<Level1>("Sleep", 0, "None", false, new List<QuestData>()));
            level.Get<Transform>("spawnPoint").position = new Vector3(5, 0, 7);
            // The banner is hidden beforehand, so the later check shows that this level does not
            // turn it on.
            m.SetUp.Get<CanvasGroup>("newLevelDisplay").gameObject.SetActive(false);
            m.SetUp.Set("testDeviceType", TestDeviceType.Mobile);
            Scene.PlayLevels(m, false, level);
            // In a single-level scene this index has no effect.
            GameData.LevelIndex = 1;

            EngineHost.Run(0.5f);
            Assert.False(m.SetUp.Get<CanvasGroup>("newLevelDisplay").gameObject.activeSelf);
            // The controller stays at x 0 although the spawn point is at x 5.
            Assert.Equal(0f, m.Controller.transform.position.x);
            // The device type comes from SetUp's testDeviceType field.
            Assert.Equal(TestDeviceType.Mobile, GameData.DeviceType);
            // Without the timer its display's parent stays hidden and the time stays at 3600 s.
            Assert.False(m.Phone.Get<TextMeshProUGUI>("timerDisplay").transform.parent.gameObject.activeSelf);
            Assert.Equal(3600f, m.Phone.TimeLeftInSeconds);
        }
    }
}
