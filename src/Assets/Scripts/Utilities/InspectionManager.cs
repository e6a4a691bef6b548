using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Manager for handling things related to the InspectInteraction.
/// Made as a singleton class, so only one instance can be present in a scene.
/// </summary>
public class InspectionManager : MonoBehaviour
{
    private static InspectionManager instance;
    [HideInInspector]
    public static InspectionManager Instance
    {
        get { return instance; }
    }

    [SerializeField]
    private GameObject inspectionUi;

    [SerializeField]
    private TextMeshProUGUI inspectTextDescription;

    private InspectInteraction currentInspectionView;

    private bool isInspecting = false;
    private bool canExitSelf = false;

    public UnityEvent OnInspectExitEvent;

    /// <summary>
    /// Enforces singleton pattern or the InspectionManager class.
    /// </summary>
    private void Awake()
    {
        // A second manager destroys its GameObject so Instance keeps pointing at the first.
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    public void UpdateDescriptionText(string text)
    {
        // The panel is reactivated because EnterInspectionView hides it when the inspection text
        // is empty.
        inspectTextDescription.transform.parent.gameObject.SetActive(true);

        inspectTextDescription.text = text;
    }

    public void AddToInspectionText(string text, bool badFeedback)
    {
        if (badFeedback)
        {
            // Each call appends a line, so text accumulates until UpdateDescriptionText or
            // EnterInspectionView replaces it; the color tag is TextMeshPro rich text.
            inspectTextDescription.text += $"\n<color=red>{text}</color>";
        }
        else
        {
            inspectTextDescription.text += $"\n{text}";
        }
    }

    public void EnterInspectionView(InspectInteraction inspectInteraction, bool canExit)
    {
        // A request while already inspecting is ignored, so the first InspectInteraction stays
        // current.
        if (isInspecting)
        {
            return;
        }

        // Give text to inspect Info area
        if (!string.IsNullOrEmpty(inspectInteraction.GetInspectionText()))
        {
            inspectTextDescription.transform.parent.gameObject.SetActive(true);
            inspectTextDescription.text = inspectInteraction.GetInspectionText();
        }
        else
        {
            inspectTextDescription.transform.parent.gameObject.SetActive(false);
        }

        // Change state to look and behavoir
        canExitSelf = canExit;
        isInspecting = true;

        // Add listener to player input to trigger exit Inspection
        if(canExitSelf)
        {
            // The exit listener and UI are set up only when the player may leave by input.
            InputManager.Instance.OnPrimaryInteractionEvent.AddListener(ExitInspectionPlayerAction);
            inspectionUi.SetActive(true);
        }

        currentInspectionView = inspectInteraction;

        PlayerData.Instance.TogglePlayerCam(false, true, true);
    }

    /// <summary>
    /// To call this method manually it is possible,
    /// but it is recomended that the method is called automatically by using the ExitInspectionPlayerAction method
    /// and setting its boll to true in the inspector of the associated InspectInteraction class.
    /// </summary>
    public void ExitInspection()
    {
        // Check for state
        if (!isInspecting)
        {
            return;
        }
        // Cleared first so a repeated call, or ExitInspectionPlayerAction during it, returns
        // early.
        isInspecting = false;
        // Removing a listener that was never added has no effect, so this runs whether or not
        // canExit was set.
        InputManager.Instance.OnPrimaryInteractionEvent.RemoveListener(ExitInspectionPlayerAction);

        // will only be shown if canExit is true, so there is no need for additional checking
        inspectionUi.SetActive(false);

        // Tell the InspectInteraction to set state
        currentInspectionView.ExitInspection(canExitSelf);
        // if it is able to exit, the interactionReciver should be skiped, and the player can instantly re-interact with it.
        if (canExitSelf)
        {
            currentInspectionView.Activate();
        }

        currentInspectionView = null;

        // turn player on
        PlayerData.Instance.TogglePlayerCam(true, false, true);

        OnInspectExitEvent?.Invoke();
        // Listeners fire once per exit and are then dropped, so callers must subscribe again for
        // each inspection.
        OnInspectExitEvent.RemoveAllListeners();
    }

    public void ExitInspectionPlayerAction()
    {
        // Check for state
        if (!isInspecting)
        {
            return;
        }

        // Check if player should be alble to exit itself
        if (!canExitSelf)
        {
            return;
        }

        // Remove lisneer for exit self input
        InputManager.Instance.OnPrimaryInteractionEvent.RemoveListener(ExitInspectionPlayerAction);

        // Exit inspection
        ExitInspection();
    }

    public void ShowExitButton()
    {
        if (isInspecting)
        {
            canExitSelf = true;
            inspectionUi.SetActive(true);
        }
    }

    public void ExitInspectInteraction(bool doDisable)
    {
        // Check for state
        if (!isInspecting)
        {
            return;
        }

        isInspecting = false;

        inspectionUi.SetActive(false);

        // turn player on
        PlayerData.Instance.TogglePlayerCam(true, false, true);

        OnInspectExitEvent?.Invoke();
        OnInspectExitEvent.RemoveAllListeners();
        InputManager.Instance.OnPrimaryInteractionEvent.RemoveListener(ExitInspectionPlayerAction);


        // skip disable so that the player can reuse
        if (doDisable)
        {
            // With doDisable the view gets false and is disabled; otherwise it gets true, but
            // unlike ExitInspection, Activate is never called.
            currentInspectionView.ExitInspection(false);
            currentInspectionView.Disable();
        }
        else
        {
            currentInspectionView.ExitInspection(true);
        }

        currentInspectionView = null;
    }
}
