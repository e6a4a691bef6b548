using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Script to enable animation to call method to trigger Events in the inspector based on frames in a animation.
/// </summary>
public class AnimationTriggerEvent : MonoBehaviour
{
    /// <summary>
    /// Triggers the animation event.
    /// </summary>
    [SerializeField]
    private UnityEvent OnAnimationEvent;

    /// <summary>
    /// This is the method called from the animation events.
    /// </summary>
    public void DoAnimationEvent()
    {
        // invokes single and multiple event dependencies, provides feedback and tracking.
        OnAnimationEvent?.Invoke();
    }
}
