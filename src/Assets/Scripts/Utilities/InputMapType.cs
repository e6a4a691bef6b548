/// <summary>
/// The input maps of InputSystem_Actions, as the index InputManager.ToggleInputMap takes.
/// </summary>
public enum InputMapType
{
    Gameplay = 0, // Player map
    UI = 1
}
