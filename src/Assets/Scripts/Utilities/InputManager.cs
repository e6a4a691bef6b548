using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

/// <summary>
/// Manages player input, processing keyboard input through Unity's Input System asset.
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first InputManager to wake; later copies never replace it.
    /// </summary>
    private static InputManager instance;
    [HideInInspector]
    public static InputManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Event for when a player uses its jump input.
    /// </summary>
    [HideInInspector]
    public UnityEvent OnJumpPressedEvent;
    /// <summary>
    /// Event for when a player uses its primary interaction.
    /// </summary>
    [HideInInspector]
    public UnityEvent OnPrimaryInteractionEvent;
    /// <summary>
    /// Event for when a player uses its secondary interaction.
    /// </summary>
    [HideInInspector]
    public UnityEvent OnSecondaryInteractionEvent;

    /// <summary>
    /// Holds a reference to the behaviour of the Actions in the input system asset.
    /// </summary>
    private InputSystem_Actions action;
    private InputAction move;
    private InputAction mouse;

    /// <summary>
    /// Enforce singleton pattern on InputManager class, and setup required components.
    /// </summary>
    private void Awake()
    {
        // Only allow one instance to exist
        if (instance != null && instance != this)
        {
            // A duplicate removes its whole GameObject and returns before creating an action
            // asset, so its action stays null.
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        // Unity runs Awake before this object's first OnEnable, so OnEnable finds action set and
        // enables input.
        action = new InputSystem_Actions();

        // Making sure the event is not null.
        OnJumpPressedEvent = new UnityEvent();
    }

    /// <summary>
    /// Getter for value of Move Directions Input.
    /// </summary>
    public Vector2 MoveValue
    {
        // move and mouse are assigned only in EnableInputs; reading either before that throws a
        // NullReferenceException.
        get { return move.ReadValue<Vector2>(); }
    }
    /// <summary>
    /// Getter for value of Mouse Input.
    /// </summary>
    public Vector2 MouseValue
    {
        get { return mouse.ReadValue<Vector2>(); }
    }

    /// <summary>
    /// Enables Input Actions for Player game scene.
    /// </summary>
    private void OnEnable()
    {
        // Skips the duplicate destroyed in Awake, whose action was never created.
        if (action == null) return;
        EnableInputs();
    }

    /// <summary>
    /// Disabled Input Actions for Player game scene.
    /// </summary>
    private void OnDisable()
    {
        if (action == null) return;
        DisableInputs();
    }

    #region Public Methods
    public void EnableInputs()
    {
        action.Player.Enable();
        move = action.Player.Move;
        mouse = action.Player.Look;
        // Each call adds the handlers again; two calls with no DisableInputs between them make
        // each press fire the events twice.
        action.Player.Interact.performed += OnInteractPerformed;
        action.Player.Jump.performed += OnJumpPerformed;
    }

    public void DisableInputs()
    {
        // The UI map goes off too, so afterwards neither map reads input, whatever ToggleInputMap
        // left on.
        action.Player.Disable();
        action.UI.Disable();
        action.Player.Interact.performed -= OnInteractPerformed;
        action.Player.Jump.performed -= OnJumpPerformed;
    }

    /// <summary>
    /// Toggles input type to active, to enable player of UI inputs and disables the others.
    /// </summary>
    /// <param name="mapIndex">0 for Player mode and 1 for UI mode.</param>
    public void ToggleInputMap(InputMapType mapIndex)
    {
        // Both maps go off first so at most one is active; a value matching neither case leaves
        // both off.
        action.Player.Disable();
        action.UI.Disable();

        switch (mapIndex)
        {
            case InputMapType.Gameplay:
                action.Player.Enable();
                break;
            case InputMapType.UI:
                action.UI.Enable();
                break;
        }
    }
    #endregion

    #region Triggerd by input system actionslisteners
    /// <summary>
    /// Method that is called when performing the interact trigger button.
    /// </summary>
    /// <param name="context"></param>
    private void OnInteractPerformed(InputAction.CallbackContext context)
    {
        // Keyboard input and the DoInteraction button raise the same event.
        OnPrimaryInteractionEvent?.Invoke();
    }

    /// <summary>
    /// Method that is called when performing the jump trigger button.
    /// </summary>
    /// <param name="context"></param>
    private void OnJumpPerformed(InputAction.CallbackContext context)
    {
        OnJumpPressedEvent?.Invoke();
    }
    #endregion

    #region Public methods triggerd by mobile UI buttons
    /// <summary>
    /// Invokes the event for Primary interactions thorugh the UI.
    /// </summary>
    public void DoInteraction()
    {
        OnPrimaryInteractionEvent?.Invoke();
    }

    /// <summary>
    /// Invokes the event for secondary interactions through UI.
    /// </summary>
    public void DoSecondaryInteraction()
    {
        OnSecondaryInteractionEvent?.Invoke();
    }
    #endregion
}
