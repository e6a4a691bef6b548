using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;

/// <summary>
/// A class that stores information about an itempickup for use when interacting with the ItemReciever and ItemPlacer classes.
/// </summary>
public class ItemPickUp : MonoBehaviour
{
    /// <summary>
    /// Getter to the name of the Item.
    /// </summary>
    public string NameOfItem => localizedItemName.GetLocalizedString();
    /// <summary>
    /// Getter to the type of item in the enum.
    /// </summary>
    public ItemType ItemType => typeOfItem;
    /// <summary>
    /// Getter for the status of the item being held by the player.
    /// </summary>
    public bool IsBeingHeld => isBeingHeld;
    /// <summary>
    /// Getter for if the item is able to be grabbed by the player.
    /// </summary>
    public bool CanBeGrabbed => canBeGrabbed;
    /// <summary>
    /// Getter for the custom value of this item object.
    /// </summary>
    public int CustomValue => customValue;

    /// <summary>
    /// The name of the item.
    /// </summary>
    [SerializeField]
    private string nameOfItem;
    [SerializeField]
    private UnityEngine.Localization.LocalizedString localizedItemName;
    /// <summary>
    /// The type of item in the enum.
    /// </summary>
    [SerializeField]
    private ItemType typeOfItem;
    private bool isBeingHeld;
    /// <summary>
    /// Flag for if this item can actually be grabbed.
    /// </summary>
    private bool canBeGrabbed = true;

    [SerializeField]
    private int customValue = 0;

    /// <summary>
    /// Tries to grab this item, if it is currently not being grabbed by the player.
    /// </summary>
    public void TryGrabItem()
    {
        // Do not pick up if not allowed
        if (!canBeGrabbed)
        {
            return;
        }

        // Do not pick up if already holding item
        if (isBeingHeld)
        {
            return;
        }
        PlayerData.Instance.TryGrabItem(this);
        isBeingHeld = true;
    }

    /// <summary>
    /// Drops the Item the player is currently grabbing.
    /// </summary>
    public void DropItem()
    {
        if (isBeingHeld)
        {
            isBeingHeld = false;
            transform.SetParent(null);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Method for toggling the ability to grab this item.
    /// </summary>
    /// <param name="value"><c>true</c> if it can be grabbed as intended, and <c>false</c> if it cannot.</param>
    public void ToggleGrabState(bool value)
    {
        // Safty for locking items existance in player
        if (isBeingHeld && !value)
        {
            Debug.LogError("Trying to set grab state to false on a grabbed item! " + $"Name: {this.name}");
        }

        canBeGrabbed = value;
    }
}
