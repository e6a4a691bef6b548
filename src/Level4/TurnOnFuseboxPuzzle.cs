/*
 * Fusebox puzzle. Starting it enables an inspect interaction, and inspecting animates four fuses
 * into place one second apart. After the fourth fuse the buttons become clickable, and each click
 * compares all button states with the expected pattern. A full match completes the puzzle, which
 * locks the buttons, leaves the inspection and opens the elevator doors two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class TurnOnFuseboxPuzzle : Puzzle
{
    #region INSPECT
    [SerializeField] private List<MeshRenderer> meshRenderers;

    [SerializeField] private InspectInteraction interaction;

    #endregion

    [SerializeField] private List<FuseBoxButton> fuseBoxButtons;

    [SerializeField] private Animator animator;

    private int fuseIndex;

    private List<bool> correctButtonStates;

    public override void OnPuzzleCompleted()
    {

        foreach (FuseBoxButton f in fuseBoxButtons)
        {
            f.ToggleClickState(false);

            f.OnButtonClickedEvent.RemoveAllListeners();
        }


        interaction.gameObject.SetActive(false);

        InspectionManager.Instance.ExitInspection();

        Invoke(nameof(OpenElevatorDoors), 2f);
    }

    private void OpenElevatorDoors()
    {
        animator.SetTrigger("Activate");
    }

    public override void OnStartPuzzle()
    {
        fuseIndex = 0;

        // Expected states by button position; a click completes the puzzle only when the buttons
        // read false, true, true, true.
        correctButtonStates = new List<bool>
        {
            false, true, true, true
        };

        interaction.gameObject.SetActive(true);

        interaction.Activate();

        interaction.OnInspectEvent.AddListener(PutInFuses);
    }

    public override void PuzzleCleanUp()
    {
        
    }

    public void PutInFuses()
    {
        Debug.Log("Put in fuses");
        interaction.OnInspectEvent.RemoveListener(PutInFuses);

        // Four delayed calls place one fuse each, at one, two, three and four seconds after the
        // inspection.
        Invoke(nameof(PlaceFuse), 1f);
        Invoke(nameof(PlaceFuse), 2f);
        Invoke(nameof(PlaceFuse), 3f);
        Invoke(nameof(PlaceFuse), 4f);
    }

    private void PlaceFuse()
    {
        meshRenderers[fuseIndex].gameObject.SetActive(true);

        // Each fuse moves to z 9.6 and fades its material to full opacity over two seconds.
        meshRenderers[fuseIndex].transform.DOMoveZ(9.6f, 2f);

        meshRenderers[fuseIndex].material.DOFade(1, 2f);

        fuseIndex++;

        // The buttons are enabled only after the fourth fuse is placed.
        if (fuseIndex >= 4)
        {
            foreach (FuseBoxButton f in fuseBoxButtons)
            {
                f.OnButtonClickedEvent.AddListener(FuseButtonClicked);

                f.ToggleClickState(true);
            }
        }
    }

    public void FuseButtonClicked()
    {
        int index = 0;

        bool isCorrect = true;

        // Stops at the first mismatch, so button order must follow correctButtonStates.
        foreach (FuseBoxButton f in fuseBoxButtons)
        {
            if(correctButtonStates[index] != f.State)
            {
                isCorrect = false; 
                break;
            }

            index++;
        }

        if (isCorrect)
        {
            CompletePuzzle();
        }
    }
}
