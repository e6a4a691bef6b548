using UnityEngine;

[RequireComponent(typeof(Animator), typeof(AudioSource))]
public class OpenCloseAnimationTrigger : MonoBehaviour
{
    private Animator animator;
    private AudioSource audioSource;
    [SerializeField] private AudioClip openSound;
    [SerializeField] private AudioClip closeSound;

    private bool isOpen = false;
    
    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    public void Toggle(bool value)
    {
        isOpen = value;
        animator.SetBool("IsOpen", isOpen);

        if (audioSource != null)
        {
            if(isOpen)
            {
                audioSource.PlayOneShot(openSound);
            }

            else
            {
                audioSource.PlayOneShot(closeSound);
            }
        }
        
    }

    /// <summary>
    /// Toggle to open and close eventhough it is actual reversed. I only use this on doors becaues I did not
    /// want to make more and need to make a new set of animations. To keep it simpler and less work
    /// </summary>
    public void AutoToggle()
    {
        isOpen = !isOpen;
        animator.SetBool("IsOpen", isOpen);

        if (audioSource != null)
        {
            if(isOpen)
            {
                audioSource.PlayOneShot(openSound);
            }

            else
            {
                audioSource.PlayOneShot(closeSound);
            }
        }
        
    }


    /// <summary>
    /// Opening Animation for the Shelf For the Professor
    /// </summary>
    public void TryDoOpen()
    {
        GetComponent<Animation>().Play();

        if (audioSource != null)
        {
            audioSource.PlayOneShot(openSound);
        }
    }
}
