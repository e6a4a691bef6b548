/*
 * A singleton that turns a level's QuestData into Quest objects and tracks which ones are active
 * and completed, mirroring changes on the phone. ReadyNewLevel resets all lists and activates only
 * the first quest. UpdateQuest forwards progress to the first active quest with a matching ID.
 * When a quest completes, each incomplete quest that lists it as a prerequisite is activated once
 * all its prerequisites are done.
 */
using System.Collections.Generic;
using UnityEngine;


public class QuestManager : MonoBehaviour
{
  private static QuestManager instance;

  private List<Quest> activeQuests = new List<Quest>();
  private List<Quest> allQuets = new List<Quest>();
  private List<Quest> completedQuests = new List<Quest>();

  [HideInInspector]
  public static QuestManager Instance { get { return instance; } }

  #region Set Up
  private void Awake()
  {
    if (instance != null && instance != this)
    {
      Destroy(gameObject);
    }
    else
    {
      instance = this;
    }
  }

  public void ReadyNewLevel(List<QuestData> questData)
  {
    allQuets.Clear();
    activeQuests.Clear();
    completedQuests.Clear();

    // The phone's quest log is cleared before the new quests are built, so no quests from the
    // earlier level remain shown.
    PhoneManager.Instance.ClearQuestLog();

    foreach (QuestData quest in questData)
    {
      allQuets.Add(new Quest(quest));
    }

    if (allQuets.Count > 0)
    {
      // Only the first quest in data order starts active, and the others only become active
      // through OnQuestCompleted.
      ActivateNewQuest(allQuets[0]);
    }
  }
  #endregion

  #region Quest Actions
  public void UpdateQuest(int questID)
  {
    foreach (Quest openQuest in activeQuests)
    {
      if (openQuest.QuestID == questID)
      {
        openQuest.UpdateQuestValue();
        // Stops at the first match, so only one active quest per ID is advanced.
        return;
      }
    }
  }

  public void OnQuestCompleted(Quest completedQuest)
  {
    PhoneManager.Instance.OnQuestComplete(completedQuest.QuestID);

    completedQuests.Add(completedQuest);
    activeQuests.Remove(completedQuest);

    foreach (Quest remaningQuest in allQuets)
    {
      if (!remaningQuest.QuestCompleted)
      {
        if (remaningQuest.RequiredQuestsToUnlock.Contains(completedQuest.QuestID))
        {
          bool allQuestsCompleted = true;

          // With a single prerequisite, that prerequisite is the quest that just completed, so the
          // full check is skipped.
          if (remaningQuest.RequiredQuestsToUnlock.Count > 1)
          {
            // Any quest whose ID is in the prerequisite list and is still incomplete blocks
            // activation. For example, requirements {1, 2} stay locked after quest 1 completes
            // until quest 2 is also done.
            foreach (Quest requiredQuest in allQuets)
            {
              if (remaningQuest.RequiredQuestsToUnlock.Contains(requiredQuest.QuestID))
              {
                if (!requiredQuest.QuestCompleted)
                {
                  allQuestsCompleted = false;
                  break; 
                }
              }
            }
          }

          if (allQuestsCompleted)
          {
            ActivateNewQuest(remaningQuest);
          }
        }
      }
    }

    if (activeQuests.Count == 0)
    {
      Debug.Log("All Quest Completed");
    }
  }

  private void ActivateNewQuest(Quest questToActivate)
  {
    questToActivate.ActivateQuest();
    activeQuests.Add(questToActivate);
    
    PhoneManager.Instance.AddNewQuest(questToActivate);
  }
  #endregion
}
