// Stand-in for PinePie's Simple Joystick (PinePie.SimpleJoystick): only what the game calls, the stick's
// direction, which the host sets as a player's drag would.
using UnityEngine;

namespace PinePie.SimpleJoystick
{
    public class JoystickController : MonoBehaviour
    {
        /// <summary>The stick's direction, each axis -1..1; zero when released.</summary>
        public Vector2 InputDirection { get; private set; }

        /// Host: holds the stick in this direction (Vector2.zero releases it).
        public void SetDirection(Vector2 direction) { InputDirection = direction; }
    }
}
