/*
 * Exercises the phone HUD and the level timer on a Level1 scene started in the constructor, mostly
 * through PhoneManager calls and the phone button. GameData.LastLevelTime and LastTimeCheckIndex
 * set the starting time and warning state. The tests check the timer text, the warning
 * notifications and the out-of-time sequence through dialog, fade and scene load. They also cover
 * the phone's views and input map, incoming messages and pause.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The phone and its timer, through the level start, the phone button and PhoneManager's calls.</summary>
    public class PhoneAndTimerTests : SceneTest
    {
        private readonly Managers m;
        private readonly Level1 level;

        public PhoneAndTimerTests()
        {
            m = Scene.BuildManagers();
            level = Level1Scene.Build(m);
            Scene.PlayLevels(m, false, level);
        }

        /// <summary>
        /// Read a phone text field or active flag by field name.
        /// </summary>
        private string Get(string text) => m.Phone.Get<TextMeshProUGUI>(text).text;
        private bool On(string gameObject) => m.Phone.Get<GameObject>(gameObject).activeSelf;

        [Fact]
        public void TheTimerCountsDownAndWarnsAt30Minutes()
        {
            // 1801.5 s less a 0.5 s step is 1801, shown as 30:01; 1.1 s later 1799.9 shows 29:59
            // and the 30-minute warning is shown.
            GameData.LastLevelTime = 30 * 60 + 1.5f;
            EngineHost.Step(0.5f);
            Assert.Equal("30:01", Get("timerDisplay"));
            EngineHost.Run(1.1f);
            Assert.Equal("29:59", Get("timerDisplay"));
            Assert.Equal("30 Minutes remaining!", Get("notificationInfoDisplay"));
            Assert.Equal(Color.red, m.Phone.Get<Image>("notificationInfoPanel").color);
        }

        [Fact]
        public void TheLastWarningsSayMinutesThenMinuteAndThenStop()
        {
            GameData.LastLevelTime = 2 * 60 + 0.5f;
            // With check index 5, 120.5 s less 1 s gives 119.5, which brings the 2-minute warning
            // and moves the index to 6.
            GameData.LastTimeCheckIndex = 5;
            EngineHost.Run(1f);
            Assert.Equal("2 Minutes remaining!", Get("notificationInfoDisplay"));
            Assert.Equal(6, GameData.LastTimeCheckIndex);
            EngineHost.Run(60f);
            // At 59.5 s the warning uses the singular "Minute".
            Assert.Equal("1 Minute remaining!", Get("notificationInfoDisplay"));
            // Losing time shows its own "-1 Minute" notification and leaves the check index at 6.
            m.Phone.LoseTime(1);
            EngineHost.Run(1f);
            Assert.Equal("-1 Minute", Get("notificationInfoDisplay"));
            Assert.Equal(6, GameData.LastTimeCheckIndex);
        }

        [Fact]
        public void OutOfTimeSavesTheLogStopsTheCamerasAndAfterTheDialogLoadsTheBadEnding()
        {
            var cctv = Scene.Fill(Scene.Add<SecurityCameraManager>("SecurityCameraManager"));
            var next = m.Dialog.Get<Button>("continueDialogButton");
            next.onClick.AddListener(m.Dialog.ContinueDialog);
            GameData.LastLevelTime = 3f;
            EngineHost.Run(3.2f);
            // The current level's track log is saved into FullTrackLog as one entry.
            Assert.Equal("Level1", Assert.Single(GameData.FullTrackLog).LevelName);
            Assert.False(cctv.Get<ScriptableRendererFeature>("rendererFeature").isActive);
            Assert.False(cctv.Get<GameObject>("camFeedUi").activeSelf);
            Assert.False(On("phoneUI"));
            Assert.Equal("You ran out of time.", m.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text);

            // Only after the dialog is continued are the controller disabled and RanOutOfTime set.
            next.OnPointerClick(null);
            Assert.False(m.Controller.enabled);
            Assert.True(GameData.RanOutOfTime);
            // The fade completes within 1.9 s, and the bad ending loads 0.2 s after.
            EngineHost.Run(1.9f);
            Assert.Equal(1f, m.Player.Get<Fade>("fade").Get<CanvasGroup>("canvasGroup").alpha);
            Assert.Null(EngineHost.LoadedScene);
            EngineHost.Run(0.2f);
            Assert.Equal("BadEndingVideo", EngineHost.LoadedScene);
        }

        [Fact]
        public void ThePhoneButtonOpensAndClosesThePhoneWithItsViewsHintAndInputMap()
        {
            var button = m.Phone.Get<Button>("phoneIconButton");
            button.onClick.AddListener(m.Phone.TogglePhone);
            EngineHost.Step();
            var player = m.Input.Get<InputSystem_Actions>("action").Player.Move;
            // View 2 is selected before opening, yet the phone opens on view 0, Quests.
            m.Phone.ChangePhoneView(2);

            button.OnPointerClick(null);
            // Two clicks in the same frame leave the phone open.
            button.OnPointerClick(null);
            Assert.True(On("phoneUI") && On("closePhoneTip") && On("hintButton"));
            Assert.Equal(new[] { true, false, false, false }, m.Phone.Get<List<GameObject>>("phoneViews").Select(v => v.activeSelf));
            Assert.Equal("Quests", Get("viewHeader"));
            // Moving is disabled while the phone is open.
            Assert.False(player.enabled);
            m.Phone.ShowHint();
            Assert.True(On("hintPanel"));

            m.Phone.ChangePhoneView(1);
            Assert.Equal("Messages", Get("viewHeader"));
            // Only the Quests view offers the hint; switching away hides both button and panel.
            Assert.False(On("hintButton") || On("hintPanel"));
            m.Phone.ChangePhoneView(0);
            Assert.True(On("hintButton"));

            EngineHost.Run(0.3f);
            // Closing restores movement and hides the tip and hint at once, while phoneUI itself
            // turns off only after another 0.3 s.
            button.OnPointerClick(null);
            Assert.True(player.enabled);
            Assert.False(On("closePhoneTip") || On("hintButton"));
            EngineHost.Run(0.3f);
            Assert.False(On("phoneUI"));
        }

        [Fact]
        public void AMessageNotifiesGoesIntoTheLogAndClickingItClosesThePhoneAndOpensItsDialog()
        {
            var prefab = Scene.Fill(Scene.Add<PhoneMessage>("Message"));
            prefab.gameObject.AddComponent<Button>().onClick.AddListener(prefab.OnMessageClicked);
            m.Phone.Set("messagePrefab", EngineHost.MakePrefab(prefab));
            EngineHost.Step();

            m.Phone.SendNewMessageToPhone("Come to the lab.", Scene.Dialog("Maija", "The articles are here."));
            Assert.True(On("messageNotificationDisplay"));
            Assert.Equal("New message!", Get("notificationInfoDisplay"));
            Assert.Equal(Color.green, m.Phone.Get<Image>("notificationInfoPanel").color);
            // Exactly one message object is created from the prefab under the message log parent.
            PhoneMessage message = Assert.Single(m.Phone.Get<Transform>("messageLogParent").Cast<Transform>()).GetComponent<PhoneMessage>();
            Assert.Equal("Come to the lab.", message.Get<TextMeshProUGUI>("messageDisplay").text);

            m.Phone.TogglePhone();
            m.Phone.ChangePhoneView(1);
            // Opening the messages view clears the notification.
            Assert.False(On("messageNotificationDisplay"));
            EngineHost.Run(0.3f);
            message.GetComponent<Button>().OnPointerClick(null);
            // A clicked message becomes non-interactive; 0.3 s later the phone is closed and the
            // message's dialog is shown.
            Assert.False(message.GetComponent<Button>().interactable);
            EngineHost.Run(0.3f);
            Assert.False(On("phoneUI"));
            Assert.Equal("The articles are here.", m.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text);
        }

        [Fact]
        public void PauseStopsTheTimerUntilUnpaused()
        {
            EngineHost.Step();
            m.Phone.PauseGame();
            EngineHost.Run(3f);
            Assert.True(On("pausePanel"));
            // Paused for 3 s, the display still reads 59:59; 3 s after unpausing it reads 59:56.
            Assert.Equal("59:59", Get("timerDisplay"));
            m.Phone.UnPauseGame();
            EngineHost.Run(3f);
            Assert.False(On("pausePanel"));
            Assert.Equal("59:56", Get("timerDisplay"));
        }
    }
}
