using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Class containing logic for click interactions in UI.
/// </summary>
public class ClickableObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    protected bool doScaleOnHover;
    [SerializeField]
    protected bool startActive;

    /// <summary>
    /// Invoked on OnPointerClick();
    /// </summary>
    public UnityEvent<ClickableObject> OnClickedEvent;

    /// <summary>
    /// start scale of the gameobject.
    /// </summary>
    protected Vector3 startScale;
    /// <summary>
    /// Active or inactive.
    /// </summary>
    protected bool isActive = false;

    [SerializeField]
    protected bool onlyOneTimeClickable = false;
    protected bool haveBeenClicked;


    /// <summary>
    /// Speed of the hover to go from 1 to max size.
    /// </summary>
    [SerializeField]
    protected float hoverSpeed = 0.8f;
    /// <summary>
    /// Size max of the hover effect.
    /// </summary>
    [SerializeField]
    protected float hoverScaleValue = 1.1f;

    private void Start()
    {
        // save start scale.
        startScale = transform.localScale;
        isActive = startActive;
    }

    /// <summary>
    /// Toggles active state of this class,
    /// </summary>
    /// <param name="value">True for active</param>
    public void ToggleActiveState(bool value)
    {
        isActive = value;
    }

    #region click methods
    /// <summary>
    /// EventSystem style OnPointerClick method registered for the interface.
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // check for active state.
        if (!isActive)
        {
            return;
        }

        // check for one time clickable only.
        if (onlyOneTimeClickable)
        {
            if (haveBeenClicked)
            {
                // do not return invoked event.
                return;
            }
            haveBeenClicked = true;

        }

        // return invoked event.
        OnClickedEvent?.Invoke(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // check for ective state.
        if (!isActive)
        {
            return;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // check for ective state.
        if (!isActive)
        {
            return;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // check for ective state.
        if (!isActive)
        {
            return;
        }

        // check for scale on hover setting.
        if (doScaleOnHover)
        {
            DoHover();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // check for ective state.
        if (!isActive)
        {
            return;
        } 
        
        // check for scale on hover setting.
        if (doScaleOnHover)
        {
            ResetHover();
        }
    }
    #endregion

    public void DoHover()
    {
        // check for hover tween.
        if (!DOTween.IsTweening(transform))
        {
            // add tween for hover scale effect.
            transform.DOScale(startScale * hoverScaleValue, hoverSpeed);
        }
        else
        {
            // kill tween and add tween for hover scale effect.
            transform.DOKill();
            transform.DOScale(startScale * hoverScaleValue, hoverSpeed);
        }
    }

    public void ResetHover()
    {
        // check for hover tween.
        if (!DOTween.IsTweening(transform))
        {
            // add tween for revert scale, to remove hover scale effect.
            transform.DOScale(startScale, hoverSpeed);
        }
        else
        {
            // kill tween and add tween for hover scale effect.
            transform.DOKill();
            transform.DOScale(startScale, hoverSpeed);
        }
    }
}
