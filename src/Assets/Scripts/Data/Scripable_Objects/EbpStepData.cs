/*
 * Asset holding one procedure step for the ordering step: its localized name, procedure title and
 * description.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "EbpStepData", menuName = "Scriptable Objects/EbpStepData")]
public class EbpStepData : ScriptableObject
{
    public int StepNumber;
    public LocalizedString StepName;
    public LocalizedString ProcedureName;
    public LocalizedString StepDescription;
}
