/*
 * Fills one log row with its time and text. Wrong entries tint the type image red, and other types
 * keep the prefab's color.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiTrackLogEntry : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI timeDisplay;
  [SerializeField] private TextMeshProUGUI logEntryDisplay;
  [SerializeField] private Image entryTypeColor;

  public void SetUp(string time, string logEntry, LogEntryType entryType) 
  {
    timeDisplay.text = time;
    logEntryDisplay.text = logEntry;

    if(entryType == LogEntryType.Wrong)
    {
      entryTypeColor.color = Color.red;
    }
  }
}
