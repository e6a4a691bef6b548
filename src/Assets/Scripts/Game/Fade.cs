using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup = null;

    private bool isFadedIn = false;

    public bool IsFadedIn => isFadedIn; //Used for when a character is walking into the area. 
    
    /// <summary>
    /// Fading ahndle. Fade In -> Player Stay there -> Fade Out.
    /// </summary>
    private void Awake()
    {
        canvasGroup.alpha = 1;
    }

    private void Start()
    {
        Invoke(nameof(WaitWithFadeOut), 1.2f);
    }

    private void WaitWithFadeOut()
    {
        DoFadeOut(1.4f);
        isFadedIn = false;
    }

    /// <summary>
    /// Fade in the UI. Every scene begins with a fade in
    /// </summary>
    public void DoFadeIn()
    {
        isFadedIn = true;
        canvasGroup.DOFade(1, 1f);
    }

    public void DoFadeOut(float fadeTime = 1f)
    {
        isFadedIn = false;
        canvasGroup.DOFade(0, fadeTime).SetEase(Ease.InExpo); //Fade out the UI
    }
}
