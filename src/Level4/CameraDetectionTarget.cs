/*
 * Abstract base for detectable targets that carries a display name, a localized name, a value and
 * extra info, and can start with its collider switched off.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CameraDetectionTarget : MonoBehaviour
{
    public string NameOfTarget;

    public UnityEngine.Localization.LocalizedString LocalizedNameOfTarget;

    public int TargetValue;

    public List<string> OtherInfo;

    [SerializeField] protected bool startDisabled;

    private void Start()
    {
        if (startDisabled)
        {
            DisableTargetDetection();
        }

        DoStart();
    }

    /// <summary>
    /// Hook for subclasses, run from the private Start after startDisabled has been applied.
    /// </summary>
    public virtual void DoStart()
    {
    }

    public void DisableTargetDetection()
    {
        GetComponent<Collider>().enabled = false;
    }

    public void ActivateTargetDection()
    {
        GetComponent<Collider>().enabled = true;
    }

}
