/*
 * Asset holding an indicator's name, its localized name and whether it is a correct choice.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InidcatorData", menuName = "Scriptable Objects/InidcatorData")]
public class IndicatorData : ScriptableObject
{
    public string IndicatorName;

    public UnityEngine.Localization.LocalizedString LocalizedIndicatorName;

    public bool isCorrect;
}
