/*
 * Tracks a fixed set of indexed measures. DoStart maps each configured Index to its GameObject and
 * an applied flag, and TryApplyMeasure switches a measure on once. IsAllMeasuresApplied then
 * compares the count of successful applications with the configured total.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HealthMeasureType
{
    public int Index;
    public GameObject healthMeasureObject;
}

public class HealthMeasureDetectionTarget : CameraDetectionTarget
{
    [SerializeField] private List<HealthMeasureType> healthMeasures;

    private Dictionary<int, bool> measureApplied;

    private Dictionary<int, GameObject> healthMeasureObjects;

    private int correctPlacedCount;

    public override void DoStart()
    {
        correctPlacedCount = 0;

        healthMeasureObjects = new Dictionary<int, GameObject>();

        measureApplied = new Dictionary<int, bool>();

        // Duplicate Index values make Dictionary.Add throw, so each Index must be unique.
        foreach (HealthMeasureType h in healthMeasures)
        {
            healthMeasureObjects.Add(h.Index, h.healthMeasureObject);

            measureApplied.Add(h.Index, false);
        }
        
    }

    public List<int> GetPlacedMeasures()
    {
        List<int> appliedMeasuresValue = new List<int>();

        foreach (KeyValuePair<int, bool> kvp in measureApplied)
        {
            if (kvp.Value)
            {
                appliedMeasuresValue.Add(kvp.Key);
            }
        } 
        
        return appliedMeasuresValue;
    }

    public bool TryApplyMeasure(int index)
    {
        bool success = false;

        // Unknown or already applied indexes return false and leave the count alone. With measures
        // 1, 2 and 3, applying 2 twice counts once, and all three are needed before
        // IsAllMeasuresApplied returns true.
        if (measureApplied.ContainsKey(index)
            && !measureApplied[index])
        {
            measureApplied[index] = true;
            healthMeasureObjects[index].SetActive(true);

            success = true;

            correctPlacedCount++;
        }

        return success;
    }
    
    public bool IsAllMeasuresApplied()
    {
        if (correctPlacedCount >= healthMeasures.Count)
        {
            return true;
        }

        return false;
    }
}
