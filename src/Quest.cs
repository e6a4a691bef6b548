/*
 * Holds one quest's runtime state built from a QuestData asset. Name and hint are resolved to
 * strings once, in the constructor, so they keep the locale active at that moment. Prerequisites
 * are reduced to quest IDs. Progress counts only after ActivateQuest, and reaching the target
 * value marks the quest completed and reports it to QuestManager.
 */
using System.Collections.Generic;
using UnityEngine.Localization.Settings;

public class Quest
{
  private int questID;
  private string questName;
  private int questValue;
  private string hintText;
  private List<int> requiredQuestsToUnlock;

  private int currentQuestValue;
  private bool questCompleted;
  private bool isQuestActive;

  #region Getter
  public int QuestID { get { return questID; } }
  public string QuestName { get { return questName; } }
  public int QuestCompleteValue { get { return questValue; } }
  public string HintText { get { return hintText; } }
  public List<int> RequiredQuestsToUnlock { get { return requiredQuestsToUnlock; } }
  public bool QuestCompleted { get { return questCompleted; } }
  public bool IsQuestActive { get { return isQuestActive; } }
  #endregion

  public Quest(QuestData questData)
  {
    currentQuestValue = 0;
    questCompleted = false;
    isQuestActive = false;

    questID = questData.QuestID;

    questName = questData.LocalizedQuestName.GetLocalizedString();

    questValue = questData.QuestCompleteValue;

    // An empty hint reference falls back to the UI_NoHint entry of the UI string table, so a quest
    // without a hint still shows that text.
    if (!questData.LocalizedHintText.IsEmpty)
    {
      hintText = questData.LocalizedHintText.GetLocalizedString();
    }
    else
    {
      hintText = LocalizationSettings.StringDatabase.GetLocalizedString(
                            "UI",
                            "UI_NoHint");
    }
    

    // Prerequisite IDs keep the QuestData order, and duplicates are kept.
    requiredQuestsToUnlock = new List<int>();

    foreach (QuestData quest in questData.RequiredQuestsToUnlock)
    {
      requiredQuestsToUnlock.Add(quest.QuestID);
    }
  }

  public void ActivateQuest()
  {
    isQuestActive = true;
  }

  #region Update Value
  public void UpdateQuestValue()
  {
    // Calls made before ActivateQuest are dropped, not saved for later.
    if (!isQuestActive) { return; }

    currentQuestValue++;

    // With questValue 3, the third call after activation completes the quest; because of >=, a
    // questValue of 0 or less completes on the first call.
    if (currentQuestValue >= questValue)
    {
      questCompleted = true;
      QuestManager.Instance.OnQuestCompleted(this);
    }
  }
  #endregion
}
