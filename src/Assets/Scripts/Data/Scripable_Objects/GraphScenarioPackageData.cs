/*
 * Asset for one graph scenario shown in the overview panel: its localized name, its graph sprites
 * and a correctness flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "GraphQuestionData", menuName = "Scriptable Objects/GraphScenarioPackage")]
public class GraphScenarioPackageData : ScriptableObject
{
    public bool IsCorrect;
    public LocalizedString LocalizedScenarioName;
    public List<Sprite> Graphs;
}
