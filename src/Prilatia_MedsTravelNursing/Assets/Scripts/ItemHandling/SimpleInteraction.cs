using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// InteractionReceiver implementation with an event for primary interaction, and if needed secondary interaction.
/// </summary>
public class SimpleInteraction : InteractionReceiver
{
    /// <summary>
    /// Single event call.
    /// </summary>
    [SerializeField]
    private UnityEvent InteractionEvent;

    /// <summary>
    /// behaviour for the primary call on Interactions.
    /// </summary>
    protected override void PrimaryUse()
    {
        // Only ever needed if there is an actual event attached.
        InteractionEvent?.Invoke();
    }
}
