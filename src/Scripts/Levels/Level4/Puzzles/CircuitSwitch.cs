/*
 * A lever that flips between off and on in OnSwitchToggled, notifies CircuitbreakerPuzzle, and
 * rotates over one second to -35 or 35 degrees around X. Further toggles are ignored until the
 * rotation finishes. IsInCorrectPosition compares the current state with the serialized target.
 */
using DG.Tweening;
using UnityEngine;

public class CircuitSwitch : ClickableObject
{
    private bool isOn;

    [SerializeField]
    private bool correctValue;

    private CircuitbreakerPuzzle puzzle;

    private bool canBeClicked;

    public void SetUp(CircuitbreakerPuzzle puzzleRef)
    {
        puzzle = puzzleRef;
        isOn = false;
        canBeClicked = true;
    }

    public void OnSwitchToggled()
    {
        if (!canBeClicked)
        {
            return;
        }

        canBeClicked = false;
        isOn = !isOn;

        // isOn has already flipped, so the puzzle's count reflects the new position even before
        // the lever finishes moving.
        puzzle.OnSwitchClicked();

        if (isOn)
        {
            transform.DOLocalRotate(new Vector3(-35, 0, 0), 1f).OnComplete(OnRotationDone);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(35, 0, 0), 1f).OnComplete(OnRotationDone);
        }

    }

    private void OnRotationDone()
    {
        canBeClicked = true;
    }

    public bool IsInCorrectPosition()
    {
        if (isOn == correctValue)
        {
            return true;
        }

        return false;
    }
}
