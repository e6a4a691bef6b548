using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An InteractionReciever implementation for logic for cyvling betweeen two distingt UnityEvents.
/// </summary>
public class ToggleInteraction : InteractionReceiver
{
    /// <summary>
    /// The unity event for the first toggle.
    /// </summary>
    [SerializeField]
    private UnityEvent firstToggleEvent;
    /// <summary>
    /// the unity event for the second toggle.
    /// </summary>
    [SerializeField]
    private UnityEvent secondToggleEvent;

    /// <summary>
    /// Stores the current state between toggles.
    /// </summary>
    private bool isFirstToggle = true;

    protected override void PrimaryUse()
    {
        if (isFirstToggle)
        {
            // call same event as used for the toggle insisde the hint and inspect view.
            firstToggleEvent?.Invoke();
            isFirstToggle = false;
        }
        else
        {
            // call same event as used for the toggle insisde the hint and inspect view.
            secondToggleEvent?.Invoke();
            isFirstToggle = true;
        }
    }
}
