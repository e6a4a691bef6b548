using UnityEngine;

/// <summary>
/// InteractionReceiver implementation for zooming in on an object, "making" the player inspect it up close.
/// </summary>
public class InspectInteraction : InteractionReceiver
{
    [Space(5)]
    [SerializeField]
    private bool canManualExit;

    [SerializeField]
    private GameObject inspectionCam;

    [SerializeField]
    private Transform playerPoint;

    [Space(5)]
    public UnityEngine.Events.UnityEvent OnInspectEvent; // when inspecting
    public UnityEngine.Events.UnityEvent OnExitInspectionEvent; // when the inspectio has ended

    public UnityEngine.Events.UnityEvent OnTimeTriggerEvent; // when inspection has been used once

    private bool isZoomedIn = false;

    private bool haveUsedOneTimeTriggerEvent = false;

    public void UpdateExitState(bool value)
    {
        canManualExit = value;
    }

    /// <summary>
    /// Getter for the text related to this inspection.
    /// </summary>
    /// <returns></returns>
    public string GetInspectionText()
    {
        // Check for manual set in inspector and that localization is valid.
        if (inspectionTextLocalizedString == null || inspectionTextLocalizedString.IsEmpty)
        {
            return "";
        }
        else
        {
            return inspectionTextLocalizedString.GetLocalizedString();
        }
    }

    protected override void PrimaryUse()
    {
        if (isZoomedIn)
        {
            return;
        }

        isZoomedIn = true;

        OnInspectEvent?.Invoke();

        InspectionManager.Instance.EnterInspectionView(this, canManualExit);

        PlayerData.Instance.TeleportPlayer(playerPoint);

        // trigger event after one use
        if (!haveUsedOneTimeTriggerEvent)
        {
            haveUsedOneTimeTriggerEvent = true;
            OnTimeTriggerEvent?.Invoke();
        }

        inspectionCam.SetActive(true);
        UnFocus();
    }

    public void ExitInspection(bool doFocus)
    {
        isZoomedIn = false;

        inspectionCam.SetActive(false);

        OnExitInspectionEvent?.Invoke();

        if (doFocus)
        {
            Focus();
        }
    }
}
