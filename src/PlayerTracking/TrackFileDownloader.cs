/*
 * Writes the whole run's track log as a text file on the desktop. It first lists per-level timing
 * and mistake stats from GameData.FullTrackLog. It then lists every level's entries in order, each
 * tagged Mistake or Correct. Write errors are caught and only logged.
 */
using System;
using System.IO;
using UnityEngine;

public class TrackFileDownloader : MonoBehaviour
{
  private string fileName = "EBP_Game_TrackLog";

  public void SaveFileOnPc()
  {
    var allLevels = GameData.FullTrackLog;
    string fileContent = "PlayerTrackLog for EBP Game\n" + "PlayerName: " + GameData.PlayerName + "\nDate: " + DateTime.Now.ToString("dddd, dd MMMM yyyy");

    //Quick Runtimes
    fileContent += "\n\n======== Quick Level Stats ========\n";
    foreach (var level in allLevels)
    {
      fileContent += "Level: " + level.LevelName + "\n";
      fileContent += "Start Time: "+level.GetStartTime()+"\n";
      fileContent += "End Time: " + level.GetEndTime() + "\n";
      fileContent += "Time spend in Level: " + level.GetTotalTimeSpendInLevel() + "\n";
      fileContent += "Mistakes count in Level: " + level.MistakeChoiceAmount.ToString() + "\n";
      fileContent += "Time lost from mistakes: " + level.GetTimeLostFromMistakes() + "\n\n";
    }

    //Track Log
    fileContent += "\n\n======== Track Log ========\n";
    foreach (var level in allLevels)
    {
      fileContent += "Level: " + level.LevelName + "\n";

      foreach(var entry in level.Entries)
      {
        // Any type other than LogEntryType.Wrong is written as Correct, so a Wrong entry at 10:05
        // with text X becomes " - [10:05] (Mistake): X".
        string t = "Correct";
        if (entry.EnrtyType == LogEntryType.Wrong) { t = "Mistake"; }

        fileContent += " - [" + entry.TimeStamp + "] (" + t + "): " + entry.EntryText + "\n";
      }

      fileContent += "\n\n";
    }

    // The file name is fixed, so each save overwrites the file written by the previous save.
    string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), fileName+".txt");

    try
    {
      File.WriteAllText(filePath, fileContent);
      Debug.Log("File successfully saved to: " + filePath);
    }
    catch (Exception e)
    {
      Debug.LogError("Failed to save file: " + e.Message);
    }
  }
}
