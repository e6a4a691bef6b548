using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.Localization;

/// <summary>
/// Guarantees ToggleTrigger always finds a Collider to enable or disable.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerZone : MonoBehaviour
{
    [SerializeField] private GameObject objectToDetect; // Player
    [SerializeField] private string tagToCheck; // Player
    
    public UnityEvent OnTriggerEvent;

    [SerializeField] private bool oneTimeTrigger = true;
    [SerializeField] private bool activateOnStart = false;

    private bool haveUpdatedQuest = false;

    
    
    
    [Space(10)]
    [SerializeField] private int questID = -1;

    #region Track Player Log

    [SerializeField] private string trackLogText;

    [SerializeField] private LocalizedString localizedTrackLogText = null;

    #endregion Track Player Log
    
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

        // This only logs; setup continues without the text.
        if (string.IsNullOrEmpty(localizedTrackLogText.GetLocalizedString()))
        {
            //log if there is an error
            Debug.LogError("Missing log text on trigger zone: " + gameObject.name);
        }
        
        //set the collider if they want the trigger to activated on start
        if (activateOnStart)
        {
            // activateOnStart only ever enables the collider. When false, the collider keeps its
            // scene state.
            ToggleTrigger(true);
        }
    }

    #region CompleteFunctions

    /// <summary>
    /// The assigned object is checked first. Any other object falls through to the tag check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        //if we have an objectToDetect, make sure the object the entered is the same
        if (objectToDetect != null && other.gameObject == objectToDetect)
        {
            DoTrigger();
            return;
        }

        if (!string.IsNullOrEmpty(tagToCheck))
        {
            //No object to check for, so check for the tag. Player Tag is the only stable tag at the moment
            if (other.CompareTag(tagToCheck)) DoTrigger();
            // Returns whether or not the tag matched. The error below is logged only when no tag
            // is set and the entering object is not objectToDetect.
            return;
        }
        
        //Log if there is a problem. 
        Debug.LogError("No object or tag to check for on: " + name);
    }

    private void DoTrigger()
    {
        // The event fires on every trigger, while the quest update below happens at most once per
        // zone.
        OnTriggerEvent?.Invoke(); //Invoke the on trigger event in the inspector

        //Quest Manager Update Quest
        if (questID >= 0 && haveUpdatedQuest == false)
        {
            //So we only update it one time, there are several parts for this same quest that need to update,
            //but after this specific quest, with this index, it does not need to be done again
            haveUpdatedQuest = true;
            QuestManager.Instance.UpdateQuest(questID);
        }
    
        // Only one-time triggers write to the player log and disable themselves. Repeating
        // triggers never log.
        if (oneTimeTrigger)
        {
            //Checking to see if the track log entry is empty.
            if (!localizedTrackLogText.IsEmpty)
            {
                //Log to the player when they have completed this part
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, localizedTrackLogText.GetLocalizedString(), LogEntryDisplayType.Entry);
            }
        
            //Turn off the trigger after they used it once
            ToggleTrigger(false);
        }
    }

    /// <summary>
    /// Toggle the trigger to be active or non active
    /// </summary>
    /// <param name="value"></param>
    public void ToggleTrigger(bool value)
    {
        // With the collider disabled, OnTriggerEnter stops being called.
        GetComponent<Collider>().enabled = value;
    }
    #endregion CompleteFunctions
}
