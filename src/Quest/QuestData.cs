/*
 * Asset describing one quest: its ID, plain and localized name and hint, the value that completes
 * it, and its prerequisite quests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "QuestData", menuName = "Scriptable Objects/QuestData")]
public class QuestData : ScriptableObject
{
  public int QuestID;
  public string QuestName;
  public LocalizedString LocalizedQuestName;

  [Space(10)] public string HintText;
  public LocalizedString LocalizedHintText;

  public int QuestCompleteValue = 1;

  public List<QuestData> RequiredQuestsToUnlock;
}
