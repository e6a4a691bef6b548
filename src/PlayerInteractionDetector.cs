/*
 * Keeps one scene-wide detector that tracks which InteractionReceiver the player's trigger
 * collider is touching. It focuses that receiver and unfocuses the one it replaces. Primary and
 * secondary input events, subscribed in SetUp, go to that receiver. It also drives an on-screen
 * panel: button label, interactability and an optional pulsing scale. SetUp must run before
 * ShowInteractionPanel, because the pulse resets to the scale captured there.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Collider))]
public class PlayerInteractionDetector : MonoBehaviour
{
  private static PlayerInteractionDetector instance;

  [Header("UI Refs")]
  [SerializeField] private GameObject interactionUiPanel;
  [SerializeField] private Button primaryButton;
  [SerializeField] private TextMeshProUGUI primaryTextDisplay;
  /// <summary>
  /// The single receiver that input presses are routed to; while null, presses are ignored.
  /// </summary>
  private InteractionReceiver currentInteractionReceiver;

  private bool animateButton;
  private Vector3 originalScale;

  [HideInInspector]
  public static PlayerInteractionDetector Instance { get { return instance; } }

  #region Set Up
  private void Awake()
  {
    // A second detector destroys its whole GameObject, so the first one to wake stays as Instance.
    if (instance != null && instance != this)
    {
      Destroy(gameObject);
    }
    else
    {
      instance = this;
    }
  }

  public void SetUp()
  {
    // Captured once so each ShowInteractionPanel call can restore this scale before starting a new
    // pulse.
    originalScale = interactionUiPanel.transform.localScale;
    animateButton = false;
    InputManager.Instance.OnPrimaryInteractionEvent.AddListener(DoPrimaryInteraction);
    InputManager.Instance.OnSecondaryInteractionEvent.AddListener(DoSecondaryInteraction);
  }
  #endregion

  #region Collider Events
  private void OnTriggerEnter(Collider other)
  {
    if (currentInteractionReceiver != null)
    {
      if (currentInteractionReceiver.gameObject == other.gameObject)
      {
        Debug.Log("Same object");
        return;
      }

      // Only a collider carrying an InteractionReceiver takes over focus; entering a plain
      // collider keeps the current receiver focused.
      if (other.TryGetComponent<InteractionReceiver>(out InteractionReceiver receiver))
      {
        currentInteractionReceiver.UnFocus();
        currentInteractionReceiver = receiver;
        currentInteractionReceiver.Focus();
      }
    }
    else
    {
      if (other.TryGetComponent<InteractionReceiver>(out InteractionReceiver receiver))
      {
        currentInteractionReceiver = receiver;
        currentInteractionReceiver.Focus();
      }
    }
  }

  private void OnTriggerExit(Collider other)
  {
    if (currentInteractionReceiver != null)
    {
      // Leaving a receiver that is not the focused one, such as one already replaced by entering
      // another, changes nothing.
      if (currentInteractionReceiver.gameObject == other.gameObject)
      {
        currentInteractionReceiver.UnFocus();
        currentInteractionReceiver = null;
      }
    }
  }

  public void SetCurrentInteractionToNull()
  {
    if (currentInteractionReceiver != null)
    {
      currentInteractionReceiver.UnFocus();
      currentInteractionReceiver = null;
    }
  }

  public void SetCurrentInteraction(InteractionReceiver receiver)
  {
    // Focus is called straight on the argument, so receiver must not be null;
    // SetCurrentInteractionToNull is the way to clear.
    currentInteractionReceiver = receiver;
    currentInteractionReceiver.Focus();
  }
  #endregion

  #region All Events
  private void DoPrimaryInteraction()
  {
    if (currentInteractionReceiver != null)
    {
      currentInteractionReceiver.DoPrimary();
    }
  }

  private void DoSecondaryInteraction()
  {
    if (currentInteractionReceiver != null)
    {
      currentInteractionReceiver.DoSecondary();
    }
  }

  public void ToggleButtonAnimation(bool value)
  {
    // Only ShowInteractionPanel reads this, so a change takes effect the next time the panel is
    // shown.
    animateButton = value;
  }
  #endregion

  #region UI
  public void ShowInteractionPanel(string primaryText, bool canPress)
  {
    interactionUiPanel.SetActive(true);

    // Stops any running pulse before the scale reset, so repeated calls don't stack tweens or
    // start from a mid-pulse scale.
    interactionUiPanel.transform.DOKill();
    interactionUiPanel.transform.localScale = originalScale;

    if (animateButton)
    {
      // Endless yoyo: with originalScale (1,1,1) the panel grows to (1.1,1.1,1.1) over one second,
      // then shrinks back over the next.
      interactionUiPanel.transform.DOScale(originalScale * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    if (!string.IsNullOrEmpty(primaryText))
    {
      primaryButton.gameObject.SetActive(true);
      primaryTextDisplay.text = primaryText;
    }
    else
    {
      // With null or empty text the button is not activated and the label keeps its previous text.
      Debug.LogError("No Primary Text assigned On interaction!");
    }

    if (canPress)
    {
      primaryButton.interactable = true;
    }
    else
    {
      primaryButton.interactable = false;
    }
  }

  //Hide Panel
  public void HideInteractionPanel()
  {
    interactionUiPanel.SetActive(false);
  }

  //When Showing of the Map is no more, show the Interaction Panel Again;
  public void ShowInteractionPanelAgain()
  {
    // Only reactivates the panel; label and interactability stay as the last ShowInteractionPanel
    // set them.
    interactionUiPanel.SetActive(true);
  }
  #endregion
}
