/*
 * Tests the world's gameplay components on a simulated engine host. Each test builds objects with
 * Scene.Add and Scene.Fill, advances time with EngineHost.Step or Run, drives the components
 * through trigger messages, pointer calls or direct calls, and then checks what was recorded:
 * animator triggers and bools, played clips, quest and track-log state, and host flags. Set and
 * Get reach members by their string names, so renaming one of those component fields breaks the
 * matching test.
 */
using System.Collections.Generic;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static EbpGame.Tests.Play;

namespace EbpGame.Tests
{
    /// <summary>The world's doors, zones, NPCs and small UI helpers, reached by the engine's trigger messages and the scene's events.</summary>
    public class WorldTests : SceneTest
    {
        [Fact]
        public void DoorOpensOnlyForThePlayerAndClosesWhenTheyLeave()
        {
            Managers m = Scene1();
            Door door = Scene.Add<Door>("Door"), shut = Scene.Add<Door>("Shut");
            // Each door gets its own child box collider carrying the trigger zone, and the door
            // holds it as doorZone.
            DoorTriggerZone Zone(Door d) => Scene.Add<BoxCollider>("Zone", d).gameObject.AddComponent<DoorTriggerZone>();
            AudioClip open = new AudioClip(), close = new AudioClip();
            // Only this door is active on start; the door named Shut keeps the default, which the
            // later assertion expects to leave its zone inactive.
            Scene.Fill(door.Set("doorZone", Zone(door)).Set("isActiveOnStart", true).Set("openSound", open).Set("closeSound", close));
            Scene.Fill(shut.Set("doorZone", Zone(shut)));
            var cart = Scene.Add<BoxCollider>("Cart");
            // Time must advance before any message is sent, because the zones' active state is
            // checked as it stands after start-up.
            EngineHost.Step(0.5f);
            var zone = door.Get<DoorTriggerZone>("doorZone");

            // The cart's collider is not the player's, so this message must not open the door.
            Touch("OnTriggerEnter", zone, cart);
            // The second enter comes while the door is already open and must not add another Open
            // trigger, so a single exit yields exactly Open then Close.
            foreach (string message in new[] { "OnTriggerEnter", "OnTriggerEnter", "OnTriggerExit" }) Touch(message, zone, m.Controller);
            Assert.Equal(new[] { "Open", "Close" }, door.Get<Animator>("animator").Triggers);
            // The door's sounds go through the audio manager's shared effect source, not through a
            // source on the door.
            Assert.Equal(new[] { open, close }, m.Audio.Get<AudioSource>("soundEffectAudioSource").Played);
            Assert.False(shut.Get<DoorTriggerZone>("doorZone").gameObject.activeSelf);
            // DisableDoor turns off the zone object, so no later trigger message can open the
            // door.
            door.DisableDoor();
            Assert.False(zone.gameObject.activeSelf);
        }

        [Fact]
        public void TriggerZonesFireOnEntryAndUpdateTheQuestOnce()
        {
            QuestData quest = Scene.Quest(1, "Find the lift");
            // The completion value is 3, so the expected final count of 2 means the quest is still
            // incomplete after these entries.
            quest.QuestCompleteValue = 3;
            Managers m = Scene1(quest);
            TriggerZone Zone(string name, bool once) => Scene.Add<TriggerZone>(name).Set("tagToCheck", "Player").Set("questID", 1)
                .Set("oneTimeTrigger", once).Set("localizedTrackLogText", Scene.Text("TrackLog", "TL_" + name, "Reached the " + name));
            // The hall fires once only, while the lift may fire again on each entry.
            TriggerZone hall = Zone("hall", true), lift = Zone("lift", false);
            int fired = 0;
            hall.OnTriggerEvent.AddListener(() => fired++);
            lift.OnTriggerEvent.AddListener(() => fired += 10);
            EngineHost.Step(0.5f);

            Touch("OnTriggerEnter", lift, Scene.Add<BoxCollider>("Cart")); // untagged: no trigger
            foreach (TriggerZone zone in new[] { hall, hall, lift, lift }) Touch("OnTriggerEnter", zone, m.Controller);
            // 21 is the hall's single firing (1) plus the lift's two firings (10 + 10), so the
            // repeated hall entry adds nothing.
            Assert.Equal(21, fired);
            // The quest count ends at 2 even though the events fired three times.
            Assert.Equal(2, m.Quests.Get<List<Quest>>("activeQuests")[0].Get<int>("currentQuestValue"));
            // Only the hall's text reaches the track log, although both zones have a localized
            // track-log text.
            Assert.Equal(new[] { "Reached the hall" }, m.TrackLog.GetEntries().ConvertAll(e => e.EntryText));
        }

        [Fact]
        public void EnterExitZoneRaisesAndLogsBothWhenActiveOnStart()
        {
            Managers m = Scene1();
            // Only the bed is active on start; the zone named Idle keeps the default so that its
            // collider can be checked below.
            var bed = Scene.Add<EnterExitZoneTrigger>("Bed").Set("activateOnStart", true).Set("trackLogText", "By the bed");
            var idle = Scene.Add<EnterExitZoneTrigger>("Idle");
            string said = "";
            bed.OnEnterTriggerEvent.AddListener(() => said += "in ");
            bed.OnExitTriggerEvent.AddListener(() => said += "out ");
            EngineHost.Step(0.5f);

            Touch("OnTriggerEnter", bed, m.Controller);
            Touch("OnTriggerExit", bed, m.Controller);
            Assert.Equal("in out ", said);
            // The enter and the exit each add one Neutral entry, which makes two.
            Assert.Equal(2, m.TrackLog.GetEntries().FindAll(e => e.EnrtyType == LogEntryType.Neutral).Count);
            // A zone that is not active on start has its collider disabled, so it never receives
            // trigger messages.
            Assert.False(idle.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void OpenCloseTriggerSetsTheAnimatorAndPlaysSounds()
        {
            var shelf = Scene.Add<OpenCloseAnimationTrigger>("Shelf");
            var animation = shelf.gameObject.AddComponent<Animation>();
            AudioClip open = new AudioClip(), close = new AudioClip();
            shelf.Set("openSound", open).Set("closeSound", close);
            EngineHost.Step();

            // Toggle(true) opens the shelf, which sets the IsOpen bool and plays the open sound.
            shelf.Toggle(true);
            Assert.True(shelf.GetComponent<Animator>().Bools["IsOpen"]);
            // AutoToggle flips the current state, so this closes the shelf and plays the close
            // sound.
            shelf.AutoToggle();
            shelf.TryDoOpen();
            // TryDoOpen plays the legacy Animation once and the open sound again, but it leaves
            // the animator's IsOpen bool false.
            Assert.False(shelf.GetComponent<Animator>().Bools["IsOpen"]);
            Assert.Equal(1, animation.PlayCount);
            Assert.Equal(new[] { open, close, open }, shelf.GetComponent<AudioSource>().Played);
        }

        [Fact]
        public void NpcsWalkToTheirPointAndStopThereOnce()
        {
            var maija = Scene.Fill(Scene.Add<Npc>("Maija"));
            var walker = Scene.Fill(Scene.Add<NavigationTestScript>("Walker"));
            Transform far = new GameObject("Far").transform;
            far.position = new Vector3(3.5f, 0, 0);
            // Index 0 is null, so MoveAgent(1) must send the walker to the point 3.5 units along
            // x.
            walker.Set("points", new[] { null, far });
            int done = 0;
            maija.OnDoneMovingEvent.AddListener(() => done++);
            EngineHost.Step();

            maija.TryMoveToPoint(far);
            walker.MoveAgent(1);
            // Starting a move sets the NPC's IsMoving bool at once.
            Assert.True(maija.Get<Animator>("animator").Bools["IsMoving"]);
            // After 0.9 seconds the NPC has not yet arrived; after 0.2 more (1.1 in total) it has
            // arrived and raised its done event once.
            EngineHost.Run(0.9f);
            Assert.Equal(0, done);
            EngineHost.Run(0.2f);
            Assert.Equal(1, done);
            // Asking to move to a point the NPC is already at finishes without raising the done
            // event again.
            maija.TryMoveToPoint(far);
            EngineHost.Step();
            Assert.Equal(1, done);
            // Both walkers clear IsMoving once they stop.
            Assert.False(maija.Get<Animator>("animator").Bools["IsMoving"] || walker.Get<Animator>("animator").Bools["IsMoving"]);
        }

        [Fact]
        public void FootstepsPlayOnlyOverAFloorOnTheLayer()
        {
            var feet = Scene.Add<FootstepDetector>("Feet");
            feet.transform.position = Vector3.up;
            var step = new AudioClip();
            // The mask value 8 is bit 3 (1 << 3), so only colliders on layer 3 count as floor. The
            // ray starts at the feet, one unit above the floor.
            feet.Set("rayStartPoint", feet.transform).Set("layerToDetect", (LayerMask)8)
                .Set("footstepSounds", new[] { new FootstepSoundGroup().Set("clips", new[] { step }) })
                .Set("audioSource", feet.gameObject.AddComponent<AudioSource>());
            var floor = Scene.Add<BoxCollider>("Floor");
            floor.gameObject.AddComponent<Floor>();
            floor.gameObject.layer = 3;
            EngineHost.Step();

            feet.TryDetectFloor();
            // Moving the floor to layer 0 takes it out of the mask, so the second detection must
            // play nothing.
            floor.gameObject.layer = 0;
            feet.TryDetectFloor();
            Assert.Equal(new[] { step }, feet.GetComponent<AudioSource>().Played);
        }

        [Fact]
        public void FadeClearsAfterStartAndFadesInOnRequest()
        {
            var fade = Scene.Fill(Scene.Add<Fade>("Fade"));
            var group = fade.Get<CanvasGroup>("canvasGroup");
            // At 2.7 seconds after start the start-up fade has fully cleared to alpha 0.
            EngineHost.Run(2.7f);
            Assert.Equal(0f, group.alpha);
            fade.DoFadeIn();
            // A fade-in of up to 1.1 seconds ends at full alpha and sets IsFadedIn.
            EngineHost.Run(1.1f);
            Assert.True(fade.IsFadedIn && group.alpha == 1f);
        }

        [Fact]
        public void HoverAndClickHelpersReactOnlyWhenTheyMay()
        {
            var hover = Scene.Add<SimpleHover>("Embark");
            var locked = Scene.Add<SimpleHover>("Locked");
            // A non-interactable button must ignore hover, so its scale stays at 1.
            locked.GetComponent<Button>().interactable = false;
            var key = Scene.Add<ClickableObject>("Key").Set("doScaleOnHover", true).Set("onlyOneTimeClickable", true);
            int clicks = 0;
            key.OnClickedEvent.AddListener(c => clicks++);
            EngineHost.Step();

            hover.OnPointerEnter(null);
            locked.OnPointerEnter(null);
            // This click comes before the key is activated and is ignored.
            key.OnPointerClick(null);
            key.ToggleActiveState(true);
            key.OnPointerEnter(null);
            key.OnPointerClick(null);
            // With onlyOneTimeClickable, only the first of these two clicks is counted.
            key.OnPointerClick(null);
            EngineHost.Run(1f);
            Assert.Equal((1.2f, 1f, 1), (hover.transform.localScale.x, locked.transform.localScale.x, clicks));
            // The hovered key scales towards 1.1, and the range allows for float error.
            Assert.InRange(key.transform.localScale.x, 1.099f, 1.101f);
        }

        [Fact]
        public void SliderSetsMixerDecibelsAndGameData()
        {
            var mixer = new AudioMixer();
            var slider = Scene.Fill(Scene.Add<SettingsManager>("Settings").Set("mixer", mixer)).Get<Slider>("mainSlider");
            EngineHost.Step();
            mixer.GetFloat("MainVolume", out float start);
            // The expected values match 20·log10 of the slider value: the default of 0.42 gives
            // about -7.535 dB, 1 gives 0 dB, and 0.1 gives -20 dB.
            Assert.InRange(start, -7.54f, -7.53f);
            Assert.Equal(0.42f, slider.value);
            slider.value = 1f;
            mixer.GetFloat("MainVolume", out float full);
            // Setting the slider also stores the raw value (1) in GameData.LoggedMainVolume.
            Assert.Equal((0f, 1f), (full, GameData.LoggedMainVolume));
            slider.value = 0.1f;
            mixer.GetFloat("MainVolume", out float low);
            Assert.InRange(low, -20.01f, -19.99f);
        }

        [Fact]
        public void ConsoleShowsNewestLogFirstCounterCountsAndQuitGameQuitsOrGoesToMenu()
        {
            var console = Scene.Add<ConsoleToGUI>("Console");
            var counter = Scene.Fill(Scene.Add<TestCounter>("Counter"));
            EngineHost.Step();
            Debug.Log("first");
            Debug.LogError("second");
            // A message logged while the console object is inactive is not captured, so "third"
            // must not appear.
            console.gameObject.SetActive(false);
            Debug.Log("third");
            console.gameObject.SetActive(true);
            Debug.Log("fourth");
            EngineHost.Step();
            // Entries are shown newest first and errors are included, which gives "fourth second
            // first".
            Assert.StartsWith("fourth second first ", GUI.LastTextArea);

            counter.OnCountUp();
            counter.OnCountUp();
            Assert.Equal("2", counter.Get<TextMeshProUGUI>("counterText").text);
            var quit = Scene.Add<QuitGame>("Quit");
            // The time scale is stopped here first to prove that ExitToMenu sets it back to 1.
            Time.timeScale = 0f;
            quit.ExitToMenu();
            // Going to the menu loads the MainMenu scene and does not request a quit.
            Assert.Equal((1f, "MainMenu", false), (Time.timeScale, EngineHost.LoadedScene, EngineHost.QuitRequested));
            quit.Quit();
            Assert.True(EngineHost.QuitRequested);
        }

        [Theory]
        [InlineData(RuntimePlatform.WebGLPlayer, false)]
        [InlineData(RuntimePlatform.WindowsPlayer, true)]
        public void HideOnWebGLHidesItsObjectOnlyOnWebGL(RuntimePlatform platform, bool shown)
        {
            var panel = Scene.Add<HideOnWebGL>("Dev panel");
            // The platform is set before the step, so the hiding check sees it during start-up.
            EngineHost.Platform = platform;
            EngineHost.Step();
            Assert.Equal(shown, panel.gameObject.activeSelf);
        }
    }
}
