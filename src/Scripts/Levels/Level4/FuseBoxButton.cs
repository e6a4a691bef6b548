/*
 * Provides a click-toggled two-state fuse box switch. When clicking is allowed, each click flips
 * the state, shows the green light for on or the red light for off, and raises
 * OnButtonClickedEvent so listeners can read State. Clicks are ignored until
 * ToggleClickState(true) is called, since canBeClicked starts false.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FuseBoxButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GameObject redLight;

    [SerializeField]
    private GameObject greenLight;

    private bool currentState;

    public UnityEvent OnButtonClickedEvent;

    public bool State => currentState;
    private bool canBeClicked;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!canBeClicked)
        {
            return;
        }

        currentState = !currentState;

        if (currentState)
        {
            redLight.gameObject.SetActive(false);
            greenLight.gameObject.SetActive(true);
        }
        else
        {
            redLight.gameObject.SetActive(true);
            greenLight.gameObject.SetActive(false);
        }
        OnButtonClickedEvent?.Invoke();
    }

    public void ToggleClickState(bool value)
    {
        canBeClicked = value;
    }
}
