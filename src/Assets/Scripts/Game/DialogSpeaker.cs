using UnityEngine;
using UnityEngine.Localization;

/// <summary>
/// A character that speaks in dialogs.
/// </summary>
[CreateAssetMenu(fileName = "DialogSpeaker", menuName = "Scriptable Objects/DialogSpeaker")]
public class DialogSpeaker : ScriptableObject
{
    public LocalizedString LocalizedName;
}
