using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

/// <summary>
/// An InteractionReceiver implementation for handling the logic neccricy for accepting an item in the player inventory.
/// </summary>
public class PlaceItemInteraction : InteractionReceiver
{
    [SerializeField]
    private ItemType requieredItemTypeToPlace;

    /// <summary>
    /// All the scripts sign up to this event, for it to be called when placed.
    /// Than it is up to them, if a method is needed.
    /// The invoked event passes the PickItem script as "message".
    /// </summary>
    public UnityEvent<ItemPickUp> OnItemPlacedEvent;

    private string originalPrimaryText;

    private void Start()
    {
        originalPrimaryText = primaryText;
    }

    protected override void PrimaryUse()
    {
        if (canUse)
        {
            var placedItem = PlayerData.Instance.DropItem();
            OnItemPlacedEvent?.Invoke(placedItem);
            UnFocus();
        }
    }

    public override void Focus()
    {
        // Check if choice was correct
        if (PlayerData.Instance.IsHoldingItem)
        {
            canUse = true;
            primaryText = originalPrimaryText + ": " + requieredItemTypeToPlace.ToString();
        }
        else
        {
            canUse = false;
            primaryText = LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_ItemNeeded") +
                ": " + requieredItemTypeToPlace.ToString();
        }

        base.Focus();
    }
}
