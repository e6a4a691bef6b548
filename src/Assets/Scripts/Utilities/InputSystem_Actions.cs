using System.Collections.Generic;
using UnityEngine.InputSystem;

/// <summary>
/// Plain form of the class Unity generates from the project's InputSystem_Actions asset: a Player map and a UI map.
/// </summary>
public class InputSystem_Actions
{
    /// <summary>
    /// A group of actions that are enabled and disabled together.
    /// </summary>
    public class ActionMap
    {
        private readonly List<InputAction> actions = new List<InputAction>();

        protected InputAction AddAction(string name)
        {
            InputAction action = new InputAction(name);
            actions.Add(action);
            return action;
        }

        public void Enable()
        {
            foreach (InputAction action in actions)
            {
                action.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputAction action in actions)
            {
                action.Disable();
            }
        }
    }

    public class PlayerActions : ActionMap
    {
        public InputAction Move { get; }
        public InputAction Look { get; }
        public InputAction Interact { get; }
        public InputAction Jump { get; }

        public PlayerActions()
        {
            Move = AddAction("Move");
            Look = AddAction("Look");
            Interact = AddAction("Interact");
            Jump = AddAction("Jump");
        }
    }

    public PlayerActions Player { get; } = new PlayerActions();
    public ActionMap UI { get; } = new ActionMap();
}
