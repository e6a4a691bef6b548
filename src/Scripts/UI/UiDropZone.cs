/*
 * Keeps a list of UiDragable elements and parents them under objectParentTransform. Elements
 * arrive through OnDrop, and dragables also call AddDragable and RemoveDragable directly when they
 * start in a zone, begin dragging, or return after an unaccepted drop. Each add or remove fires a
 * pair of events, one carrying the dragable and one carrying this zone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UiDropZone : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private Transform objectParentTransform;

    private List<UiDragable> dragablesInZone;

    public UnityEvent<UiDragable> OnObjectAddedToZoneEvent;

    public UnityEvent<UiDropZone> OnObjectAddedToDropZoneEvent;
    public UnityEvent<UiDragable> OnObjectRemovedFromZoneEvent;

    public UnityEvent<UiDropZone> OnObjectRemovedFromDropZoneEvent;

    public List<UiDragable> ObjectsInZone => dragablesInZone;

    private void Awake()
    {
        dragablesInZone = new List<UiDragable>();

        if (objectParentTransform == null)
        {
            Debug.Log("Need to assgin parent transform on Object: " + name);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        GameObject movingObject = eventData.pointerDrag;

        // pointerDrag is the object being dragged; anything without a UiDragable is rejected with
        // an error.
        if (movingObject.TryGetComponent(out UiDragable dragable))
        {
            AddDragable(dragable);
        }
        else
        {
            Debug.LogError("No UiDragabl found on dropped object(" + movingObject.name + ")");
        }


    }

    public void AddDragable(UiDragable dragable)
    {
        // Duplicate adds are ignored, which keeps each dragable listed once.
        if (dragablesInZone.Contains(dragable))
        {
            Debug.Log("This should not happen! You're trying to add dragable to dropzone which already contains this dragable");
            return;
        }

        dragable.AssignNewDropZone(this);




        // Once reparented here, the dragable's OnEndDrag no longer sees the canvas as its parent
        // and leaves it in this zone.
        dragable.transform.parent = objectParentTransform;
        dragablesInZone.Add(dragable);

        OnObjectAddedToZoneEvent?.Invoke(dragable);
        OnObjectAddedToDropZoneEvent?.Invoke(this);
    }

    public void RemoveDragable(UiDragable dragable)
    {
        // Removing a dragable that is not listed logs an error and fires no events.
        if (dragablesInZone.Contains(dragable))
        {
            dragablesInZone.Remove(dragable);

            OnObjectRemovedFromZoneEvent?.Invoke(dragable);

            OnObjectRemovedFromDropZoneEvent?.Invoke(this);
        }
        else
        {
            Debug.LogError("Can't remove dragable Ui with name: " + dragable.name + " from dropzone: " + name);
        }


    }
}
