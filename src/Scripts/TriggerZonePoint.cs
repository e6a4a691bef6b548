/*
 * Switches an optional arrow pointer and a trigger zone on or off together. A null ArrowPointer is
 * skipped, but TriggerZone must be set.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerZonePoint
{
  public ArrowPointer ArrowPointer;
  public TriggerZone TriggerZone;

  public void ToggleTriggerPoint(bool value)
  {
    if(ArrowPointer != null)
    {
      if (value)
        ArrowPointer.Activate();
      else
        ArrowPointer.Disable();
    }
    
    TriggerZone.ToggleTrigger(value);
  }
}
