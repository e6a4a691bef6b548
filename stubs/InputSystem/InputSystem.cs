// Stand-in for the Input System package (UnityEngine.InputSystem): only what the game calls. There are no
// devices here: the host presses keys, moves the mouse and sets or performs actions with the Host: methods.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>Counts the frames the engine has finished, so a key press lasts exactly one frame.</summary>
    internal static class InputFrames
    {
        internal static int Finished;

        static InputFrames()
        {
            EngineHost.AfterUpdate += dt => Finished++;
        }
    }

    public sealed class Keyboard
    {
        private Keyboard() { }

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl enterKey { get; } = new KeyControl();
        public KeyControl digit1Key { get; } = new KeyControl();
        public KeyControl digit2Key { get; } = new KeyControl();
        public KeyControl digit3Key { get; } = new KeyControl();
        public KeyControl digit4Key { get; } = new KeyControl();
    }

    public sealed class Mouse
    {
        private Mouse() { }

        public static Mouse current { get; } = new Mouse();

        /// <summary>The pointer's screen position in pixels.</summary>
        public Vector2Control position { get; } = new Vector2Control();
    }

    /// <summary>An action of an action map: enabled or not, a value it reads, and performed when triggered.</summary>
    public class InputAction
    {
        private static readonly List<InputAction> made = new List<InputAction>();
        private object value;

        static InputAction()
        {
            EngineHost.AfterUpdate += dt =>
            {
                if (dt < 0f) made.Clear();
            };
        }

        public InputAction(string name)
        {
            this.name = name;
            made.Add(this);
        }

        public struct CallbackContext
        {
        }

        public string name { get; }

        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;

        public void Enable() { enabled = true; }

        public void Disable() { enabled = false; }

        /// <summary>The value set for the action, or the default while it is disabled or unset.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            return enabled && value is TValue v ? v : default;
        }

        /// Host: the action made last (since the scene began) with this name, e.g. "Move", "Interact"; or null.
        public static InputAction Find(string name)
        {
            return made.FindLast(a => a.name == name);
        }

        /// Host: sets the value the action reads, as a held stick or a moved mouse would.
        public void SetValue(object value) { this.value = value; }

        /// Host: triggers the action as its button would; performed is raised only while the action is enabled.
        public void Perform()
        {
            if (enabled) performed?.Invoke(new CallbackContext());
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A key: wasPressedThisFrame is true during the one frame after the host pressed it.</summary>
    public sealed class KeyControl
    {
        private int pressedFrame = -1;

        public bool wasPressedThisFrame { get { return pressedFrame == InputFrames.Finished; } }

        /// Host: presses the key; the next frame run (or the one being run) sees wasPressedThisFrame, later ones do not.
        public void Press() { pressedFrame = InputFrames.Finished; }
    }

    public sealed class Vector2Control
    {
        private Vector2 value;

        public Vector2 ReadValue() { return value; }

        /// Host: moves the control (the mouse position) to this value.
        public void SetValue(Vector2 value) { this.value = value; }
    }
}
