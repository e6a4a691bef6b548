/*
 * Runs a rotation puzzle. Starting it enables each piece and its click handling, subscribes to the
 * piece's rotation event and activates the inspection interaction. Every rotation plays a random
 * spin sound and checks whether all pieces sit at rotation value 0. On a full solve the pieces are
 * locked and a chain of timed Invoke calls plays the door sequence, ending in FinishPuzzle, which
 * hides the door camera and calls CompletePuzzle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PyramidPuzzle : Puzzle
{
    [SerializeField] private List<RotationPiece> rotationPieces;
    [SerializeField] private InspectInteraction interaction;
    [SerializeField] Animator secretDoor;
    [SerializeField] GameObject doorCam;
    [SerializeField] private List<AudioClip> spinAudioClips;
    [SerializeField] AudioClip hiddenDoorOpenAudio;
    /// <summary>
    /// Set once on solve so that later rotation events return early and the door sequence cannot be
    /// scheduled twice.
    /// </summary>
    private bool solved;

    public override void OnPuzzleCompleted()
    {
        InspectionManager.Instance.ExitInspection();
    }

    void TriggerSecretDoor()
    {
        doorCam.SetActive(true);
        secretDoor.SetTrigger("Open");
        Invoke(nameof(PlayHiddenDoorAudio), 1f);
        Invoke(nameof(FinishPuzzle), 5f);
    }

    void PlayHiddenDoorAudio()
    {
        AudioManager.Instance.PlayClip(hiddenDoorOpenAudio);
    }

    public override void OnStartPuzzle()
    {
        foreach (var item in rotationPieces)
        {
            item.ToggleState(true);
            item.OnRotationEvent.AddListener(OnPieceRotated);
            item.GetComponent<ClickableObject>().ToggleActiveState(true);
        }

        interaction.gameObject.SetActive(true);
        interaction.Activate();
    }

    /// <summary>
    /// Digit keys 1 to 4 rotate pieces 0 to 3 directly, so the list must hold at least four pieces
    /// or these lookups throw.
    /// </summary>
    private void Update()
    {
        if (Keyboard.current.digit1Key.wasPressedThisFrame)
        {
            rotationPieces[0].RotatePiece();
        }
        if (Keyboard.current.digit2Key.wasPressedThisFrame)
        {
            rotationPieces[1].RotatePiece();
        }
        if (Keyboard.current.digit3Key.wasPressedThisFrame)
        {
            rotationPieces[2].RotatePiece();
        }
        if (Keyboard.current.digit4Key.wasPressedThisFrame)
        {
            rotationPieces[3].RotatePiece();
        }
    }

    public override void PuzzleCleanUp()
    {
    }

    private void OnPieceRotated()
    {
        if (solved)
        {
            return;
        }

        AudioManager.Instance.PlayClip(spinAudioClips[Random.Range(0, spinAudioClips.Count)]);

        // The puzzle is solved only when every piece reports CurrentRotationValue 0, and the first
        // nonzero piece ends the scan.
        bool completeSolve = true;
        foreach (var piece in rotationPieces)
        {
            if (piece.CurrentRotationValue != 0)
            {
                completeSolve = false;
                break;
            }
        }

        if (completeSolve)
        {
            solved = true;
            foreach (var item in rotationPieces)
            {
                item.ToggleState(false);
                item.GetComponent<ClickableObject>().ToggleActiveState(false);
            }
            
            // With this 1.4 s delay plus the 1 s audio and 5 s finish delays in TriggerSecretDoor,
            // CompletePuzzle runs about 6.4 s after the solving rotation.
            Invoke(nameof(TriggerSecretDoor), 1.4f);
        }
    }

    private void FinishPuzzle()
    {
        doorCam.SetActive(false);
        CompletePuzzle();
    }
}
