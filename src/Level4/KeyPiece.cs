/*
 * Draggable key fragment for BuildKeyPuzzle. SetUp must run first, since it stores the puzzle,
 * records the home position and enables dragging. Starting a drag frees any slot the piece
 * occupies, dragging follows the mouse, and releasing hands the piece to the puzzle to place or
 * reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class KeyPiece : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [SerializeField] private float dragValue = 1;

    [SerializeField] private bool isCorrect;

    [SerializeField] private int correctSlotNumber;

    public int CorrectSlotNumber => correctSlotNumber;

    public bool IsCorrect => isCorrect;

    private BuildKeyPuzzle puzzle;

    private Vector3 mousePositionOffset;

    private bool isActive;

    private Vector3 originalPosition;

    private KeySlotTrigger assignSlot;
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void SetUp(BuildKeyPuzzle buildKeyPuzzle)
    {
        puzzle = buildKeyPuzzle;

        isActive = true;

        originalPosition = transform.position;
    }

    public void SnapToSlot(Transform point)
    {
        transform.position = point.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        // Freeing the slot turns its trigger back on so it can detect a piece again.
        if (assignSlot != null)
        {
            assignSlot.RemovePieceFormSlot();

            assignSlot = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        // The z component is the distance from the camera used by ScreenToWorldPoint, so a
        // dragValue of 1 puts the point one unit in front of the camera.
        Vector3 mousePos = new Vector3(Mouse.current.position.ReadValue().x, Mouse.current.position.ReadValue().y, dragValue);

        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePos);

        // Keeping the current height makes the piece slide on a horizontal plane.
        worldPosition = new Vector3(worldPosition.x, transform.position.y, worldPosition.z);

        transform.position = worldPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        puzzle.OnStopDrag(this);
    }

    public void AssginToSlot(KeySlotTrigger slot)
    {
        assignSlot = slot;
    }

    public void ResetBackToOrigianlPosition()
    {
        transform.position = originalPosition;
    }

    public void DisablePiece()
    {
        isActive = false;
    }
}
