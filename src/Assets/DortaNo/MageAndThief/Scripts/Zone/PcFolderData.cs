using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public class PcFolderAnswer
{
    public LocalizedString Answer;
    public bool IsCorrect;
    public LocalizedString Feedback;
}

/// <summary>
/// Data for one item( Folder ) in seen on the PC screen. Each item contains data that are both decoys and the real answer.
/// </summary>
[CreateAssetMenu(fileName = "PcFolderData", menuName = "Scriptable Objects/PcFolderData")]
public class PcFolderData : ScriptableObject
{
    public LocalizedString FolderName;
    public bool IsCorrectFolder;
    public char CodeValue;

    public LocalizedString FolderQuestion;

    public List<PcFolderAnswer> FolderAnswers;
}
