using UnityEngine;

/// <summary>
/// Handles door open and close states and events.
/// </summary>
public class Door : MonoBehaviour
{
    /// <summary>
    /// Start togle state and auto enube/disable on start.
    /// </summary>
    [SerializeField]
    private bool isActiveOnStart;
    /// <summary>
    /// Animator for triggering the open and close animations.
    /// </summary>
    [SerializeField]
    private Animator animator;
    /// <summary>
    /// Connected trigger zone.
    /// </summary>
    [SerializeField]
    private DoorTriggerZone doorZone;

    /// <summary>
    /// Start to open on start.
    /// </summary>
    [SerializeField]
    private bool isOpenOnStart;

    /// <summary>
    /// Optional Sound on open.
    /// </summary>
    [SerializeField]
    private AudioClip openSound;
    /// <summary>
    /// Optional Sound on close.
    /// </summary>
    [SerializeField]
    private AudioClip closeSound;

    private bool isOpen;

    // Start is called before the first frame update
    private void Start()
    {
        if (doorZone != null)
        {
            doorZone.SetUp(this);
        }

        if (isActiveOnStart)
        {
            ActivateDoor();

            if (isOpenOnStart)
            {
                TryOpen(false);
            }
        }
        else
        {
            DisableDoor(false);
        }
    }

    /// <summary>
    /// Activate door and the trigger zone.
    /// </summary>
    public void ActivateDoor()
    {
        if (doorZone != null)
        {
            doorZone.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Disable door and the trigger zone. with the option to close the door first.
    /// </summary>
    /// <param name="close"></param>
    public void DisableDoor(bool close = true)
    {
        if (close)
        {
            TryClose(true);
        }

        isOpen = false;

        if (doorZone != null)
        {
            doorZone.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Request to open the door, play optional sound and sets animation trigger.
    /// </summary>
    /// <param name="useSound"></param>
    public void TryOpen(bool useSound = true)
    {
        if (!isOpen)
        {
            if (useSound && openSound != null)
            {
                AudioManager.Instance.PlaySoundEffect(openSound);
            }
            animator.SetTrigger("Open");
            isOpen = true;
        }
    }
    /// <summary>
    /// Request to close the door, play optional sound and sets animation trigger.
    /// </summary>
    /// <param name="useSound"></param>
    public void TryClose(bool useSound = true)
    {
        if (isOpen)
        {
            if (useSound && closeSound != null)
            {
                AudioManager.Instance.PlaySoundEffect(closeSound);
            }
            animator.SetTrigger("Close");
            isOpen = false;
        }
    }

    /// <summary>
    /// toggles the state of the door from open to close and weice verca with optional sound.
    /// </summary>
    public void TriggerAnimation()
    {
        if (isOpen)
        {
            TryClose();
        }
        else
        {
            TryOpen();
        }
    }
}
