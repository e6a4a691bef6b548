using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class EnterExitZoneTrigger : MonoBehaviour
{
    [SerializeField] private bool activateOnStart = false;

    public UnityEvent OnEnterTriggerEvent;
    public UnityEvent OnExitTriggerEvent;

    private bool haveUpdatedQuest = false;

    [SerializeField] private string trackLogText;
   
    
    /// <summary>
    /// On Start
    /// </summary>
    private void Start()
    {
        //Disable the mesh if it has one 
        if (TryGetComponent(out MeshRenderer meshRenderer))
        {
            meshRenderer.enabled = false;
        }

        //set the collider if they want the trigger to activated on start
        if (activateOnStart)
        {
            ToggleTrigger(true);
            return;
        }

        ToggleTrigger(false);

    }

    #region CompleteFunctions

    private void OnTriggerEnter(Collider other)
    {
        DoEnterTrigger();
    }

    private void OnTriggerExit(Collider other)
    {
        DoExitTrigger(); //Do the exit trigger when we exit the zone
    }

    private void DoEnterTrigger()
    {
        OnEnterTriggerEvent?.Invoke(); //Invoke the on trigger event in the inspector

        if (!string.IsNullOrEmpty(trackLogText))
        {
            //Log to the player when they have enter trigger
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Neutral, trackLogText, LogEntryDisplayType.Entry);
        }
        
    }

    private void DoExitTrigger()
    {
        OnExitTriggerEvent?.Invoke(); //Invoke the on exit event in the inspector

        if (!string.IsNullOrEmpty(trackLogText))
        {
            //Log to the player when they have exit trigger
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Neutral, trackLogText, LogEntryDisplayType.Entry);
        }
    }

    /// <summary>
    /// Toggle the trigger to be active or non active
    /// </summary>
    /// <param name="value"></param>
    public void ToggleTrigger(bool value)
    {
        GetComponent<Collider>().enabled = value;
    }
    #endregion CompleteFunctions
}
