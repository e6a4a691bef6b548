/// <summary>
/// Shows a log entry either as an entry or as a header.
/// </summary>
public enum LogEntryDisplayType
{
  Entry,
  Header
}
