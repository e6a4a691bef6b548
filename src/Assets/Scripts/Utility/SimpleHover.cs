/*
 * Scales a button up to hoverValue over 0.3 seconds when the pointer enters, and back to 1 when it
 * leaves or is pressed, but only while the button is interactable.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class SimpleHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    [SerializeField] private float hoverValue = 1.2f;

    private Button button = null;

    /// <summary>
    /// The Button is cached on the first enable, so the hover methods rely on OnEnable having run.
    /// </summary>
    private void OnEnable()
    {
        if(button == null)
        {
            button = GetComponent<Button>();
        }
    }

    /// <summary>
    /// Making the ui element bigger using DOTween
    /// </summary>
    public void OnHover()
    {
        if (button.IsInteractable())
        {
            transform.DOScale(hoverValue, 0.3f);
        }
    }

    /// <summary>
    /// Making the ui element smaller using DOTween
    /// </summary>
    public void OnHoverDone()
    {
        // A button that stops being interactable while enlarged keeps its larger scale.
        if (button.IsInteractable())
        {
            transform.DOScale(1f, .3f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnHoverDone();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnHover();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnHoverDone();
    }
}
