/*
 * Runs a drag-and-drop key assembly puzzle. Starting it binds each KeyPiece to this puzzle and
 * plays an intro dialog, and the end of that dialog opens an inspect view. Each drop comes back
 * through OnStopDrag, which places the piece or sends it home. Once every slot holds a piece
 * flagged correct, completion runs a second later and swaps the loose pieces for the finished key
 * item.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class BuildKeyPuzzle : Puzzle
{
    [SerializeField] private GameObject keyMesh;

    [SerializeField] private ItemPickUp keyItem;

    [SerializeField] private List<KeySlotTrigger> slots;

    [SerializeField] private List<KeyPiece> pieces;

    [SerializeField] private DialogContainer keyPuzzleIntroDialog;

    [SerializeField] private DialogContainer keyPuzzleDoneDialog;

    [SerializeField] private InspectInteraction keyPuzzleInspectInteraction;

    [SerializeField] private List<AudioClip> attachKeySounds;

    /// <summary>
    /// Hides pieces by fixed position, so the pieces list needs at least three entries.
    /// </summary>
    public override void OnPuzzleCompleted()
    {
        keyMesh.SetActive(false);

        pieces[0].gameObject.SetActive(false);

        pieces[1].gameObject.SetActive(false);

        pieces[2].gameObject.SetActive(false);

        keyItem.TryGrabItem();

        InspectionManager.Instance.ExitInspectInteraction(true);

        DialogManager.Instance.StartNewDialog(keyPuzzleDoneDialog, true);
    }

    public override void OnStartPuzzle()
    {
        foreach (KeyPiece piece in pieces)
        {
            piece.SetUp(this);
        }

        // The handler is subscribed before the dialog starts so it is in place when the intro
        // ends, and it removes itself when it runs.
        DialogManager.Instance.OnDialogDoneEvent.AddListener(TriggerInspectInteraction);

        DialogManager.Instance.StartNewDialog(keyPuzzleIntroDialog, true);
    }

    private void TriggerInspectInteraction()
    {
        QuestManager.Instance.UpdateQuest(402);

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(TriggerInspectInteraction);

        keyPuzzleInspectInteraction.DoPrimary();
    }

    public override void PuzzleCleanUp()
    {
    }

    public void OnStopDrag(KeyPiece keyPiece)
    {
        if (isCompleted)
        {
            return;
        }

        bool assigned = false;

        // Every slot whose trigger currently holds an object receives the piece, and that
        // assignment clears the slot's detected object.
        foreach(KeySlotTrigger keySlotTrigger in slots)
        {
            if (keySlotTrigger.DetectedObject != null)
            {
                keySlotTrigger.AssignPieceToSlot(keyPiece);

                assigned = true;
            }
        }

        if (!assigned)
        {
            keyPiece.ResetBackToOrigianlPosition();
        }
        else
        {

            // Random.Range with int arguments excludes the upper bound, so with three clips the
            // index is 0, 1 or 2.
            AudioManager.Instance.PlayClip(
                attachKeySounds[Random.Range(0, attachKeySounds.Count)]
            );

            #region FOR EACH

            bool done = true;

            foreach (KeySlotTrigger slot in slots)
            {
                if (!slot.IsCorrectPieceConnected())
                {
                    done = false;

                    break;
                }
            }

            #endregion

            // Slots and pieces are locked first so no drag can change the result during the
            // one-second delay before CompletePuzzle.
            if (done)
            {
                foreach (KeySlotTrigger slot in slots)
                {
                    slot.DisableSlot();
                }

                foreach (KeyPiece piece in pieces)
                {
                    piece.DisablePiece();
                }

                Invoke(nameof(CompletePuzzle), 1f);
            }
        }
    }
}
