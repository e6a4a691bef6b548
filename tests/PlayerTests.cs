/*
 * Player-side behaviour is checked end to end: Play builds a fresh Level1 scene through the
 * managers, and each test drives input actions or component calls, then advances simulated time
 * with EngineHost.Step or Run before asserting on transforms, animator flags and parents. Started
 * lets half a second pass so start-up code has run before any input is given. A value set on the
 * Move action stays in force until it is set again, so tests clear it with Move(0, 0) when the
 * player must stand still. Distances read as speed times time: about four units per second of held
 * input, hence ranges like 3.9 to 4.1 after one second.
 */
using System.Linq;
using EbpGame.Example;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static EbpGame.Tests.Play;

namespace EbpGame.Tests
{
    /// <summary>The host's part in the player, interaction and world tests: a level scene, trigger messages, input, interactions.</summary>
    internal static class Play
    {
        /// <summary>
        /// Each quest passed goes into Level1's quest list; with none the level starts with an
        /// empty list.
        /// </summary>
        public static Managers Scene1(params QuestData[] quests)
        {
            Managers m = Scene.BuildManagers();
            Scene.PlayLevels(m, false, Scene.Fill(Scene.Level<Level1>("Level1", 1, "Ask", true, quests.ToList())));
            return m;
        }

        /// <summary>
        /// Half a second of stepping runs the scene's start-up before a test touches input; tests
        /// that must add objects first call Scene1 and step themselves.
        /// </summary>
        public static Managers Started()
        {
            Managers m = Scene1();
            EngineHost.Step(0.5f);
            return m;
        }

        /// <summary>Sends a trigger message to `at` about `other`'s collider, as the engine does: only while both are live.</summary>
        public static void Touch(string message, Component at, Component other)
        {
            Collider a = at.GetComponent<Collider>(), b = other.GetComponent<Collider>();
            if (a.enabled && b.enabled && at.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) at.SendMessage(message, b);
        }

        /// <summary>
        /// The receiver's primary text is a localized string in the UI table, keyed "Use_" plus the
        /// object's name, with text as its value.
        /// </summary>
        public static T Receiver<T>(string name, string text) where T : InteractionReceiver
        {
            return Scene.Fill(Scene.Add<T>(name).Set("localizedPrimaryText", Scene.Text("UI", "Use_" + name, text)));
        }

        public static InputAction Action(string name) => InputAction.Find(name);

        public static void Move(float x, float y) => Action("Move").SetValue(new Vector2(x, y));

        public static void Press() => Action("Interact").Perform();
    }

    /// <summary>Player control, set up by SetUpManager.Start and driven by the input actions.</summary>
    public class PlayerControlTests : SceneTest
    {
        [Fact]
        public void MoveWalksAndTurnsThePlayerAndJumpWorksOnlyOnTheGround()
        {
            Managers m = Started();
            Transform player = m.Controller.transform;
            Animator animator = m.Player.PlayerAnimator;

            // Holding forward for one second moves the player about four units along z, keeps it
            // on the floor and sets IsMoving.
            Move(0, 1);
            EngineHost.Run(1f);
            Assert.InRange(player.position.z, 3.9f, 4.1f);
            Assert.True(player.position.y == 0f && animator.Bools["IsMoving"]);
            // Sideways input turns the player to face +x, about 90 degrees of yaw, within half a
            // second.
            Move(1, 0);
            EngineHost.Run(0.5f);
            Assert.InRange(player.eulerAngles.y, 89f, 91f);

            Move(0, 0);
            // The second Jump comes one step later, while the player is already off the ground, so
            // only one Jump trigger is recorded.
            Action("Jump").Perform();
            EngineHost.Step();
            Action("Jump").Perform();
            Assert.InRange(player.position.y, 0.005f, 0.007f); // walking speed leaves the jump alone
            Assert.False(animator.Bools["IsMoving"]);
            Assert.Single(animator.Triggers, "Jump");
            // After a second in the air the player is back at exactly zero height.
            EngineHost.Run(1f);
            Assert.Equal(0f, player.position.y);
            player.position = new Vector3(600, 0, 0); // past the floor's edge
            EngineHost.Run(0.5f);
            // With no floor under it the player drops below -0.5 within half a second.
            Assert.True(player.position.y < -0.5f);
        }

        [Fact]
        public void JoystickModeAndPlayerOffDecideWhatMovesThePlayer()
        {
            Managers m = Started();
            Transform player = m.Controller.transform;
            var stick = m.Player.Get<PinePie.SimpleJoystick.JoystickController>("joystickController");
            // The stick direction is set before joystick mode is on; it only moves the player once
            // ToggleJoyStickMovement has shown the stick.
            stick.SetDirection(new Vector2(1, 0));

            m.Player.ToggleJoyStickMovement();
            EngineHost.Run(1f);
            Assert.True(stick.gameObject.activeSelf);
            Assert.InRange(player.position.x, 3.9f, 4.1f);
            stick.SetDirection(Vector2.zero);
            EngineHost.Run(0.5f);
            Assert.InRange(player.eulerAngles.y, 89f, 91f); // a released stick keeps the facing

            // A second toggle turns joystick mode off, and the Move action then holds a backward
            // value while the controller is disabled, so for that second the player neither moves
            // nor animates.
            m.Player.ToggleJoyStickMovement();
            Move(0, -1);
            m.Player.TogglePlayerController(false);
            EngineHost.Run(1f);
            Assert.False(stick.gameObject.activeSelf || m.Player.PlayerAnimator.Bools["IsMoving"]);
            Assert.Equal(0f, player.position.z);
            // Re-enabling the controller picks up the still-held backward input, about four units
            // along -z in one second.
            m.Player.TogglePlayerController(true);
            EngineHost.Run(1f);
            Assert.InRange(player.position.z, -4.1f, -3.9f);
        }

        [Fact]
        public void PlayerCamSwitchesInputMapAndMeshAndTeleportKeepsHeight()
        {
            Managers m = Started();
            int primary = 0, secondary = 0;
            m.Input.OnPrimaryInteractionEvent.AddListener(() => primary++);
            m.Input.OnSecondaryInteractionEvent.AddListener(() => secondary++);
            GameObject cam = m.Player.Get<GameObject>("playerCam"), mesh = m.Player.PlayerAnimator.gameObject;

            // With the cam off, one Interact press plus direct DoInteraction and
            // DoSecondaryInteraction calls leave each counter at one.
            m.Player.TogglePlayerCam(false, true);
            EngineHost.Run(0.6f);
            Press();
            m.Input.DoInteraction();
            m.Input.DoSecondaryInteraction();
            Assert.False(cam.activeSelf || mesh.activeSelf);
            Assert.Equal((1, 1), (primary, secondary));
            // Turning the cam back on restores the camera and mesh, and an Interact press then
            // raises the primary counter to two.
            m.Player.TogglePlayerCam(true);
            EngineHost.Run(0.6f);
            Press();
            Assert.True(cam.activeSelf && mesh.activeSelf);
            Assert.Equal(2, primary);

            var point = new GameObject("Point").transform;
            point.position = new Vector3(3, 5, 4);
            point.localRotation = Quaternion.Euler(0, 90, 0);
            // The point is 5 units up and turned 90 degrees; the player takes its x, z and yaw but
            // stays at height zero.
            m.Player.TeleportPlayer(point);
            Assert.Equal(new Vector3(3, 0, 4), m.Controller.transform.position);
            Assert.InRange(m.Controller.transform.eulerAngles.y, 89.9f, 90.1f);
        }

        [Fact]
        public void GrabPutsTheItemInHandAndASecondGrabDropsTheFirst()
        {
            // Character index 1 selects the second of the player's hand parents, which is why
            // index 1 of itemHandParents is expected below.
            GameData.CharacterIndex = 1;
            Managers m = Scene1();
            ItemPickUp first = Scene.Add<ItemPickUp>("First"), second = Scene.Add<ItemPickUp>("Second");
            EngineHost.Step(0.5f);
            Transform hand = m.Player.Get<System.Collections.Generic.List<Transform>>("itemHandParents")[1];

            first.TryGrabItem();
            Assert.Equal(hand, first.transform.parent);
            // Grabbing a second item while one is held hides the first and detaches it from the
            // hand before the second is parented there.
            second.TryGrabItem();
            Assert.False(first.gameObject.activeSelf);
            Assert.Null(first.transform.parent);
            Assert.Equal(hand, second.transform.parent);
            // DropItem returns the held item and, once the hand is empty, null.
            Assert.Equal(second, m.Player.DropItem());
            Assert.Null(m.Player.DropItem());
        }

        [Fact]
        public void ThirdPersonWalksForwardAndTurnsByKeysOrMouse()
        {
            Scene1();
            // Two third-person controllers on bare objects read the same input: one turns by the
            // Move keys, the other has useMouseRotation set.
            var keys = new GameObject("Keys", typeof(CharacterController)).AddComponent<ThirdPersonPlayerController>().transform;
            var mouse = new GameObject("Mouse", typeof(CharacterController)).AddComponent<ThirdPersonPlayerController>()
                .Set("useMouseRotation", true).transform;
            EngineHost.Step(0.5f);

            // Sideways input for 0.9 seconds turns the key controller to 90 degrees, while the
            // mouse controller strafes about 3.6 units along x (0.9 s at four units per second).
            Move(1, 0);
            EngineHost.Run(0.9f);
            Assert.InRange(keys.eulerAngles.y, 89f, 91f);
            Assert.InRange(mouse.position.x, 3.5f, 3.7f);
            // Forward input moves the key controller along its new +x facing, one unit in 0.25
            // seconds, while a Look value of 1 turns the mouse controller about two degrees in
            // that time.
            Move(0, 1);
            Action("Look").SetValue(new Vector2(1, 0));
            EngineHost.Step(0.25f);
            Assert.InRange(keys.position.x, 0.9f, 1.1f);
            Assert.InRange(mouse.eulerAngles.y, 1.9f, 2.1f);
            Action("Jump").Perform();
            EngineHost.Step();
            foreach (Transform t in new[] { keys, mouse }) Assert.InRange(t.position.y, 0.005f, 0.007f); // as the player's jump
        }
    }
}
