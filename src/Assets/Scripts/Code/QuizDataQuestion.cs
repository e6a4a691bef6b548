using System.Collections.Generic;
using UnityEngine.Localization;

/// <summary>
/// One question of the report quiz with its answers (answer text and whether it is correct).
/// </summary>
[System.Serializable]
public class QuizDataQuestion
{
    /// <summary>
    /// Public, so Unity's serializer saves both with the holding object.
    /// </summary>
    public LocalizedString Question;
    public List<PcFolderAnswer> Answers;
}
