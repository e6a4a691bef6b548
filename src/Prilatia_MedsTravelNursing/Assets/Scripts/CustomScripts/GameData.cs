using System.Collections.Generic;

/// <summary>
/// Struct for storing player log in level.
/// </summary>
[System.Serializable]
public class LevelTrackLog
{
    /// <summary>
    /// Saves name of the level.
    /// </summary>
    public string LevelName;

    /// <summary>
    /// Saves player log of the level.
    /// </summary>
    public List<LogEntry> Entries;
    /// <summary>
    /// Save time level started.
    /// </summary>
    public float StartTime;
    /// <summary>
    /// Save time level ended or ran out of time.
    /// </summary>
    public float EndTime;
    /// <summary>
    /// Save value for time lost from mistakes in shortest possible time.
    /// </summary>
    public float TimeLostFromMistakes;
    /// <summary>
    /// Saves amount of Mistakes are found in entries.
    /// </summary>
    public float MistakeChoiceAmount;

    /// <summary>
    /// Constructor for LevelTrackLog.
    /// </summary>
    /// <param name="levelName">The name for the level with the data, used for creating report.</param>
    /// <param name="entries">The player log for the level, used for creating report.</param>
    /// <param name="startTime">The time the player started the level.</param>
    /// <param name="endTime">The time the player ended the level or ran out of time.</param>
    /// <param name="timeLostFromMistakes">The amount of time lost from mistakes in shortest possible time.</param>
    public LevelTrackLog(string levelName, List<LogEntry> entries, float startTime, float endTime, float timeLostFromMistakes)
    {
        LevelName = levelName;
        Entries = entries;
        StartTime = startTime;
        EndTime = endTime;
        TimeLostFromMistakes = timeLostFromMistakes;

        // full loop thorugh entries in the start the level, to save the amount of choices that is wrong.
        MistakeChoiceAmount = 0;
        foreach (LogEntry entry in Entries)
        {
            if (entry.EnrtyType == LogEntryType.Wrong)
            {
                MistakeChoiceAmount++;
            }
        }
    }

    /// <summary>
    /// Method to return the amout of time the player spent in the level.
    /// </summary>
    /// <returns>Time the player spent in the level in seconds, minutes, and hours.</returns>
    public string GetTotalTimeSpendInLevel()
    {
        // calculates the amount of seconds the level was betweem StartTime and EndTime
        int deltaTime = (int)(StartTime - EndTime);
        // calculates the amount of minutes in the delta time.
        int mintues = deltaTime / 60;
        // calculates the amount of seconds in the remaining time (after minutes removed).
        int seconds = deltaTime - (mintues * 60);

        // returns message with the delta time.
        return "Minutes: " + $"{mintues:D2}" + ", Seconds: " + $"{seconds:D2}";
    }
    /// <summary>
    /// Method to return the start time of the level.
    /// </summary>
    /// <returns>Returns time the player started the level.</returns>
    public string GetStartTime()
    {
        // calculates the amount of seconds the level was betweem EndTime
        int deltaTime = (int)StartTime;
        // calculates the amount of minutes in the delta time.
        int mintues = deltaTime / 60;
        // calculates the amount of seconds in the remaining time (after minutes removed).
        int seconds = deltaTime - (mintues * 60);

        // returns message with the delta time.
        return $"{mintues:D2}" + ":" + $"{seconds:D2}";
    }
    /// <summary>
    /// Method to get the end time of the level.
    /// </summary>
    /// <returns>Time the player ended the level.</returns>
    public string GetEndTime()
    {
        // calculates the amount of seconds the level was betweem EndTime
        int deltaTime = (int)EndTime;
        // calculates the amount of minutes in the delta time.
        int mintues = deltaTime / 60;
        // calculates the amount of seconds in the remaining time (after minutes removed).
        int seconds = deltaTime - (mintues * 60);

        // returns message with the delta time.
        return $"{mintues:D2}" + ":" + $"{seconds:D2}";
    }
    /// <summary>
    /// Method to get the time lost from mistakes in a shortest possible time.
    /// </summary>
    /// <returns>Time lost from wrong choices.</returns>
    public string GetTimeLostFromMistakes()
    {
        // calculates the amount of seconds the level was betweem EndTime
        int deltaTime = (int)TimeLostFromMistakes;
        // calculates the amount of minutes in the delta time.
        int mintues = deltaTime / 60;
        // calculates the amount of seconds in the remaining time (after minutes removed).
        int seconds = deltaTime - (mintues * 60);

        // returns message with the delta time.
        return $"{mintues:D2}" + ":" + $"{seconds:D2}";
    }
}

/// <summary>
/// Static game data for creating a report of player activity in levels.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Saves player language setting when position scenes.
    /// </summary>
    public static int LanguageIndex = 0;
    /// <summary>
    /// Saves player name when position scenes.
    /// </summary>
    public static string PlayerName = "PlayerName";
    /// <summary>
    /// Saves player skin when position scenes.
    /// </summary>
    public static int CharacterIndex = 0;
    /// <summary>
    /// Saves player volume setting when position scenes.
    /// </summary>
    public static float LoggedMainVolume = 0.42f;
    /// <summary>
    /// The device type the player selected when position scenes.
    /// </summary>
    public static TestDeviceType DeviceType = TestDeviceType.None;

    /// <summary>
    /// The current level number the player is in, saved between scenes.
    /// </summary>
    public static int CurrentLevelNumber = 0;

    /// <summary>
    /// Index of the current level, used for identifying the level in the game data.
    /// </summary>
    public static int LevelIndex = 0;
    /// <summary>
    /// Time the last level ended at, used for calculating time spent in the levels.
    /// </summary>
    public static float LastLevelTime = 3600; // one hour in seconds
                                              /// <summary>
                                              /// Time checker index, used for tracking time spent in the game.
                                              /// </summary>
    public static int LastTimeCheckIndex = 0;

    /// <summary>
    /// Full track log of the player, containing all level logs.
    /// </summary>
    public static List<LevelTrackLog> FullTrackLog = new List<LevelTrackLog>();

    /// <summary>
    /// Level to load when the game starts, used for loading the correct level.
    /// </summary>
    public static string levelToLoad;
    /// <summary>
    /// Ran out of time when completed a level, used for tracking if the player failed the level.
    /// </summary>
    public static bool RanOutOfTime = false;

    /// <summary>
    /// Seen intro the player has seen the intro video, used for tracking if the player has seen the intro.
    /// </summary>
    public static bool seenIntro = false;

}
