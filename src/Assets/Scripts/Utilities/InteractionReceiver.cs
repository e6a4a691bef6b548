using UnityEngine;
using UnityEngine.Localization.Settings;

/// <summary>
/// Handles states and behaviour for interactors with the InteractionDetector.
/// </summary>
[RequireComponent(typeof(Collider))]
public abstract class InteractionReceiver : MonoBehaviour
{
    [SerializeField]
    protected string primaryText;
    [SerializeField]
    protected UnityEngine.Localization.LocalizedString localizedPrimaryText;
    [Space(5)]
    [SerializeField]
    protected UnityEngine.Localization.LocalizedString inspectionTextLocalizedString;

    [Space(5)]
    [SerializeField]
    protected bool disableAfterUse;
    [Space(5)]
    [SerializeField]
    protected bool trackAsWrongChoice;
    [SerializeField]
    private bool dontLoseTimeOnWrongChoice;
    [SerializeField]
    protected string logEntryText;
    [SerializeField]
    protected UnityEngine.Localization.LocalizedString localizedLogEntryText;

    /// <summary>
    /// Behaviour logic for the primary interaction between player and interactable object, unique for each implementation.
    /// </summary>
    protected abstract void PrimaryUse();

    protected bool canUse = true;

    private void Start()
    {
        // check for empty entry text
        if (localizedLogEntryText.IsEmpty)
        {
            Debug.Log("Localized Entry Text on " + name + " is empty!");
        }
    }

    /// <summary>
    /// Method for the primary interaction event listener.
    /// </summary>
    public void DoPrimary()
    {
        if (canUse)
        {
            // track of log entry
            if (trackAsWrongChoice)
            {
                if (!dontLoseTimeOnWrongChoice)
                {
                    PhoneManager.Instance.LoseTime(60);
                }
                if (!localizedLogEntryText.IsEmpty)
                {

                    PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, localizedLogEntryText.GetLocalizedString(),
                        LogEntryDisplayType.Entry);
                }

            }
            else if (!localizedLogEntryText.IsEmpty)
            {
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, localizedLogEntryText.GetLocalizedString(),
                        LogEntryDisplayType.Entry);
            }
            PrimaryUse();

            // Disable if it cannot be reused
            if (disableAfterUse)
            {
                Disable();
            }
        }
    }

    /// <summary>
    /// Method for the secondary interaction event listener.
    /// </summary>
    public void DoSecondary()
    {
        if (canUse)
        {
            SecondaryUse();

            // Disable if it cannot be reused
            if (disableAfterUse)
            {
                Disable();
            }
        }
    }

    /// <summary>
    /// Not abstract due to it not always being needed. It does not have to be overidden.
    /// </summary>
    protected virtual void SecondaryUse()
    {
    }

    /// <summary>
    /// Method for focusing the player detector in this interactiion.
    /// </summary>
    public virtual void Focus()
    {
        // invokes text showing in UI Interactionpanel
        PlayerInteractionDetector.Instance.ShowInteractionPanel(canUse ? localizedPrimaryText.GetLocalizedString() : primaryText, canUse);
    }

    /// <summary>
    /// Method for reassigning the current focus to this interaction.
    /// </summary>
    public void ReFocus()
    {
        PlayerInteractionDetector.Instance.SetCurrentInteraction(this);
    }

    /// <summary>
    /// Method for unfocusing the player detector from this interactiion.
    /// </summary>
    public virtual void UnFocus()
    {
        PlayerInteractionDetector.Instance.HideInteractionPanel();
    }

    /// <summary>
    /// Method for enabling the detection of this interaction implementation.
    /// </summary>
    public virtual void Activate()
    {
        GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Method for disable the detection of this interaction.
    /// </summary>
    public virtual void Disable()
    {
        PlayerInteractionDetector.Instance.SetCurrentInteractionToNull();
        GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Method for manually changing the value of the disableAfterUse bool.
    /// </summary>
    /// <param name="value">The value enables the ability for this interaction to not be disabled on use.</param>
    public void ChangeDisableUse(bool value)
    {
        disableAfterUse = value;
    }
}
