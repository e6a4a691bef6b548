/*
 * Quest progress is checked through the phone's quest log: Log flattens its lines into one string,
 * and each test plays a level, drives quests through a level interaction or directly with
 * UpdateQuest, then compares the log and the current-quest display.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>Quests, through QuestManager.ReadyNewLevel (level start) and UpdateQuest.</summary>
    public class QuestTests : SceneTest
    {
        // the phone's quest log: a line per active quest, done ones marked "*"
        private static string Log(Managers m)
        {
            return string.Join("|", m.Phone.Get<Transform>("questLogParent").Cast<Transform>()
                .Select(t => t.GetComponent<TextMeshProUGUI>())
                .Select(t => t.text + (t.color == Color.green ? "*" : "")));
        }

        [Fact]
        public void InspectingThePcCompletesTheFirstQuestAndOpensTheNextWithNoHint()
        {
            Managers m = Scene.BuildManagers();
            Level1 level = Level1Scene.Build(m);
            Scene.PlayLevels(m, false, level);
            EngineHost.Step();
            Assert.Equal("- Inspect the PC", Log(m));

            // Invoking the PC inspection's event completes the first quest; after the run the
            // phone shows the new quest, the no-hint message, the notification at full alpha and
            // one notification sound.
            level.Get<InspectInteraction>("pcInspectionTrigger").OnInspectEvent.Invoke();
            EngineHost.Run(1f);
            Assert.Equal("- Inspect the PC*|- Find the five code digits", Log(m));
            Assert.Equal("Find the five code digits", m.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
            Assert.Equal("No hint for this quest.", m.Phone.Get<TextMeshProUGUI>("hintText").text);
            Assert.Equal(1f, m.Phone.Get<CanvasGroup>("questNotificationInfoCanvasGroup").alpha);
            Assert.Single(m.Phone.Get<AudioSource>("audioSource").Played);
        }

        [Fact]
        public void QuestsCountToTheirValueAndUnlockOnlyWhenAllTheirRequiredQuestsAreDone()
        {
            Managers m = Scene.BuildManagers();
            QuestData a = Scene.Quest(1, "A");
            // B and C both require A, and D requires both B and C; A and B each need two updates
            // to complete.
            QuestData b = Scene.Quest(2, "B", null, a), c = Scene.Quest(3, "C", null, a);
            a.QuestCompleteValue = b.QuestCompleteValue = 2;
            var quests = new List<QuestData> { a, b, c, Scene.Quest(4, "D", null, b, c) };
            Scene.PlayLevels(m, false, Scene.Fill(Scene.Level<Level1>("Level1", 1, "Ask", true, quests)));
            EngineHost.Step();

            QuestManager q = m.Quests;
            // Quest 2 is still locked here, so this update does not count: B later needs two
            // updates of its own after unlocking.
            q.UpdateQuest(2);
            q.UpdateQuest(1);
            Assert.Equal("- A", Log(m));
            // A's second update completes it, marks it done and unlocks B and C together.
            q.UpdateQuest(1);
            Assert.Equal("- A*|- B|- C", Log(m));
            // B goes to one of two, C completes in one, and D is still locked while B is open, so
            // UpdateQuest(4) is ignored.
            q.UpdateQuest(2);
            q.UpdateQuest(3);
            q.UpdateQuest(4);
            Assert.Equal("- A*|- B|- C*", Log(m));
            // B's second counted update completes it, and with both B and C done, D unlocks and
            // becomes the current quest.
            q.UpdateQuest(2);
            Assert.Equal("- A*|- B*|- C*|- D", Log(m));
            Assert.Equal("D", m.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
            q.UpdateQuest(4);
            Assert.Equal("- A*|- B*|- C*|- D*", Log(m));
        }
    }
}
