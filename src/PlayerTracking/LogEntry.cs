/*
 * Holds one tracked log record: a timestamp string, its LogEntryType, its text, and whether it
 * shows as a header or an entry row.
 */
using System;

[Serializable]
public class LogEntry 
{
  public string TimeStamp;
  public LogEntryType EnrtyType;
  public LogEntryDisplayType LogEntryDisplayType;
  public string EntryText;

  public LogEntry(string time, LogEntryType type, string entryText, LogEntryDisplayType displayType)
  {
    TimeStamp = time;
    EnrtyType = type;
    EntryText = entryText;
    LogEntryDisplayType = displayType;
  }
}
