using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

/// <summary>
/// An InteractionReceiver implementation for an ItemPickUp structure.
/// </summary>
public class PickUpInteraction : InteractionReceiver
{
    /// <summary>
    /// The ItemPickUp this structure is related to. 
    /// </summary>
    public ItemPickUp ItemToPickUp => itemToPickUp;

    [SerializeField]
    private ItemPickUp itemToPickUp;

    /// <summary>
    /// Visual item connected to the interaction, will be set active on pickup.
    /// </summary>
    [SerializeField]
    private GameObject visualItem;

    private string originalText;

    private void Start()
    {
        originalText = primaryText;
    }

    protected override void PrimaryUse()
    {
        itemToPickUp.TryGrabItem();
    }

    public override void Focus()
    {
        // Check if player can grab item
        if (PlayerData.Instance.IsHoldingItem)
        {
            canUse = false;
            primaryText = "Already holding a item";
        }
        else
        {
            canUse = true;
            primaryText = originalText;
        }

        base.Focus();
    }

    /// <summary>
    /// Toggles the viisibillity on the visual item connected to this interaction.
    /// </summary>
    /// <param name="value">Visibillity value.</param>
    public void ToggleItemVisibillity(bool value)
    {
        if (visualItem != null)
        {
            visualItem.SetActive(value);
        }
    }
}
