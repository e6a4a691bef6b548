/// <summary>
/// Marks a log entry as correct, wrong or neutral.
/// </summary>
public enum LogEntryType
{
  Correct,
  Wrong,
  Neutral
}
