/*
 * Slot that a key piece snaps into. While it is empty, its trigger records the object currently
 * inside it. AssignPieceToSlot snaps and links a piece and switches the slot's renderer and
 * collider off, and RemovePieceFormSlot reverses that when the piece is dragged away.
 */
using UnityEngine;

public class KeySlotTrigger : MonoBehaviour
{
    [SerializeField] private Transform connectPoint;

    [SerializeField] private int correctKeyPiece;

    [SerializeField] private MeshRenderer meshRenderer;

    [SerializeField] private Collider collider;

    private bool isSlotFull;

    private KeyPiece assignedPiece;

    public Transform ConnectPoint => connectPoint;

    private GameObject detectedObject;

    public GameObject DetectedObject => detectedObject;
    /// <summary>
    /// Depends only on the assigned piece's IsCorrect flag, not on which slot the piece sits in.
    /// </summary>
    public bool IsCorrectPieceConnected()
    {
        if (assignedPiece == null)
        {
            return false;
        }

        if (assignedPiece.IsCorrect )
        {
            return true;
        }

        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // While the slot is full, enter and exit events leave detectedObject unchanged.
        if (isSlotFull)
        {
            return;
        }

        detectedObject = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        if (isSlotFull)
        {
            return;
        }

        Debug.Log(other.name + " exited Trigger");

        detectedObject = null;
    }

    public void AssignPieceToSlot(KeyPiece piece)
    {
        assignedPiece = piece;

        assignedPiece.transform.position = connectPoint.position;

        isSlotFull = true;

        // Clearing detectedObject keeps this slot from also taking the next dropped piece.
        detectedObject = null;

        meshRenderer.enabled = false;

        collider.enabled = false;

        piece.AssginToSlot(this);
    }

    public void RemovePieceFormSlot()
    {
        meshRenderer.enabled = true;

        isSlotFull = false;

        assignedPiece = null;

        collider.enabled = true;
    }

    public void DisableSlot()
    {
        detectedObject = null;

        meshRenderer.enabled = false;

        collider.enabled = false;
    }
}
