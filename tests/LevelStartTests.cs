using System.Collections.Generic;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>J04: the level start, through SetUpManager.Start.</summary>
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
            Assert.Equal("59:59", m.Phone.Get<TextMeshProUGUI>("timerDisplay").text);

            EngineHost.Run(2f);
            Assert.Equal("59:57", m.Phone.Get<TextMeshProUGUI>("timerDisplay").text);
        }
    }
}
