using UnityEngine;

/// <summary>
/// Plays the UI clicks and the sound effects of the game from one place.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    [HideInInspector]
    public static AudioManager Instance { get { return instance; } }

    [SerializeField] private AudioSource uiAudioSource;
    [SerializeField] private AudioSource soundEffectAudioSource;
    [SerializeField] private AudioClip uiClickClip;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Plays the click sound of UI buttons.
    /// </summary>
    public void PlayUiClick()
    {
        uiAudioSource.PlayOneShot(uiClickClip);
    }

    /// <summary>
    /// Plays a sound effect on top of any other playing effects.
    /// </summary>
    public void PlaySoundEffect(AudioClip clip)
    {
        soundEffectAudioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays a clip on the UI source, replacing the clip played there before.
    /// </summary>
    public void PlayClip(AudioClip clip)
    {
        uiAudioSource.clip = clip;
        uiAudioSource.Play();
    }
}
