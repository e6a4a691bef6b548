/*
 * Asset holding graph sprites together with their type names, axis labels and the index of the
 * correct choice.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GraphQuestionData", menuName = "Scriptable Objects/GraphQuestionData")]
public class GraphQuestionData : ScriptableObject
{
    public List<string> GraphNameType;
    public int CorrectChoice;
    public List<Sprite> Graphs;
    public List<string> YName;
    public List<string> xName;
}
