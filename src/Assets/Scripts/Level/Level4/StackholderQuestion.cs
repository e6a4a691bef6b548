/*
 * Holds one localized question with three localized answers and the number, 1 to 3, of the correct
 * answer.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "StackholderQuestion", menuName = "Scriptable Objects/StackholderQuestion")]
public class StackholderQuestion : ScriptableObject
{
    public int CorrectQuestionIndex;
    public LocalizedString Question;
    public LocalizedString Answer1;
    public LocalizedString Answer2;
    public LocalizedString Answer3;
}
