/*
 * Counts how many switches match their target after each toggle and turns the dial to show that
 * count, completing the puzzle once all of them match. Switches are activated and given this
 * puzzle on start, and call OnSwitchClicked when flipped. When solved, they are deactivated, and
 * CompletePuzzle runs 1.3 seconds later.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CircuitbreakerPuzzle : Puzzle
{
    [SerializeField]
    private List<CircuitSwitch> switches;

    [SerializeField]
    private Transform dial;

    [SerializeField]
    private List<AudioClip> switchSounds;

    /// <summary>
    /// Gives the dial angle for each number of correct switches: 0 correct points at 60, and each
    /// further one moves 15 degrees, so 4 correct gives 0 and 8 gives -60.
    /// </summary>
    private List<float> dialPositions = new List<float> { 60f, 45f, 30f, 15f, 0f, -15, -30, -45, -60 };

    public override void OnPuzzleCompleted()
    {
        InspectionManager.Instance.ExitInspectInteraction(true);
    }

    public override void OnStartPuzzle()
    {
        foreach (var circuitSwitch in switches)
        {
            circuitSwitch.ToggleActiveState(true);
            circuitSwitch.SetUp(this);
        }
    }

    public override void PuzzleCleanUp()
    {
        return;
    }

    public void OnSwitchClicked()
    {
        int counter = 0;
        AudioManager.Instance.PlaySoundEffect(switchSounds[Random.Range(0, switchSounds.Count)]);
        foreach (var circuitSwitch in switches)
        {
            if (circuitSwitch.IsInCorrectPosition())
            {
                counter++;
            }
        }

        // Any running dial tween is killed first, so rapid toggles retarget the dial instead of
        // stacking rotations.
        dial.DOKill();
        dial.DOLocalRotate(new Vector3(0, dialPositions[counter], 0), 0.5f);

        if (counter >= switches.Count)
        {
            foreach (var circuitSwitch in switches)
            {
                circuitSwitch.ToggleActiveState(false);
            }

            Invoke("CompletePuzzle", 1.3f);
        }
    }
}
