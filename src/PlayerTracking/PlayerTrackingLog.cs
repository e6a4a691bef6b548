/*
 * Keeps the current level's LogEntry list in a scene singleton and renders logs into a scroll
 * view. AddToPlayerLog stamps each non-empty text with the phone's current time. ResetTracking
 * empties the list and hides the panel between levels. ShowCurrentLog turns this level's entries
 * into header or entry rows and wires the next-level button to the level. ShowCompleteTrackLog
 * instead renders every level stored in GameData.FullTrackLog under its name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTrackingLog : MonoBehaviour
{
  private static PlayerTrackingLog instance;

  [SerializeField] private GameObject uiPanel;
  [SerializeField] private Transform scrollViewParentTransform;
  [SerializeField] private UiTrackLogHeader uiTrackLogHeaderPrefab;
  [SerializeField] private UiTrackLogEntry uiTrackLogEntryPrefab;
  private List<LogEntry> entries;

  [SerializeField] private Button nextLevelButton;
  [SerializeField] private TextMeshProUGUI nextLevelButtonText;

  [HideInInspector]
  public static PlayerTrackingLog Instance { get { return instance; } }

  #region Singleton
  private void Awake()
  {

    // A second instance destroys its whole GameObject, and entries is only created in the instance
    // that survives.
    if (instance != null && instance != this)
    {

      Destroy(gameObject);
    }
    else
    {
      entries = new List<LogEntry>();
      instance = this;
    }
  }
  #endregion

  //Clear List for new Level
  public void ResetTracking(int levelNumber)
  {
    entries.Clear(); 
    uiPanel.SetActive(false);

    // Level number 0 leaves the player controller as it is, and any other number re-enables it.
    if(levelNumber != 0)
    {
      PlayerData.Instance.TogglePlayerController(true);
    }
  }

  #region Tracking Handlung
  //Add Tracking
  public void AddToPlayerLog(LogEntryType type, string entryText, LogEntryDisplayType displayType = LogEntryDisplayType.Entry)
  {
    // Null or empty text is dropped without a timestamp, so no blank rows reach the log.
    if(string.IsNullOrEmpty(entryText)) { return; }

    LogEntry entry = new LogEntry(PhoneManager.Instance.GetCurrentTime(), type, entryText, displayType);
    entries.Add(entry);
  }

  //Get List
  public List<LogEntry> GetEntries()
  {
    // Returns the live list rather than a copy, so a later ResetTracking also empties what callers
    // hold.
    return entries;
  }
  #endregion

  #region UI
  public void ShowCurrentLog(Level levelRef)
  {
    foreach (var entry in entries)
    {
      // Header-type entries get a header row with only their text, and all other entries get a row
      // with time, text and type.
      if(entry.LogEntryDisplayType == LogEntryDisplayType.Header)
      {
        UiTrackLogHeader newHeader = Instantiate(uiTrackLogHeaderPrefab, scrollViewParentTransform);
        newHeader.SetUp(entry.EntryText);
        newHeader.gameObject.SetActive(true);
      }
      else
      {
        UiTrackLogEntry newEntry = Instantiate(uiTrackLogEntryPrefab, scrollViewParentTransform);
        newEntry.SetUp(entry.TimeStamp, entry.EntryText, entry.EnrtyType);
        newEntry.gameObject.SetActive(true);
      }
    }

    uiPanel.SetActive(true);
    // Listeners are removed first so repeated calls don't stack several LevelCompletedEvents
    // handlers on the button.
    nextLevelButton.onClick.RemoveAllListeners();
    nextLevelButton.onClick.AddListener(levelRef.LevelCompletedEvents);

    // From level 5 upward the button label reads End Game.
    if(GameData.CurrentLevelNumber >= 5)
    {
      nextLevelButtonText.text = "End Game";
    }
  }

  public void ShowCompleteTrackLog()
  {
    uiPanel.SetActive(true);
    // Each stored level gets a header from its LevelName and then one entry row per LogEntry,
    // without checking the entries' display type.
    foreach (var level in GameData.FullTrackLog) 
    {
      UiTrackLogHeader uiTrackLogHeader = Instantiate(uiTrackLogHeaderPrefab, scrollViewParentTransform);
      uiTrackLogHeader.SetUp(level.LevelName);
      uiTrackLogHeader.gameObject.SetActive(true);

      foreach(LogEntry entry in level.Entries)
      {
        UiTrackLogEntry newEntry = Instantiate(uiTrackLogEntryPrefab, scrollViewParentTransform);
        newEntry.SetUp(entry.TimeStamp, entry.EntryText, entry.EnrtyType);
        newEntry.gameObject.SetActive(true);
      }
    }
  }
  #endregion
}
