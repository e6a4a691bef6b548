/*
 * Makes a UI element draggable between UiDropZone containers. On drag start the element leaves its
 * current zone, stops blocking raycasts so the zone under the pointer can receive the drop, and
 * reparents to the canvas; while dragging, it follows the pointer in canvas space. A zone that
 * accepts the drop reparents it and calls AssignNewDropZone. If the drag ends with the element
 * still under the canvas, it is returned to its last zone. Start registers the element with its
 * parent zone if it begins inside one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


[RequireComponent(typeof(RectTransform), typeof(CanvasGroup))]
public class UiDragable : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IDropHandler
{
    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private float scaleFactor = 1.25f;

    [Space(10)]
    [SerializeField]
    private int customValue = -1;

    private UiDropZone oldParent;
    private UiDropZone currentDropZone;

    private RectTransform rectTransform;

    private CanvasGroup canvasGroup;

    public UnityEvent OnBeginDragEvent;
    public UnityEvent OnEndDragEvent;

    private Vector2 mousePos;

    public int CustomValue => customValue;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();

        if (customValue < 0)
        {
            Debug.LogError("UiDragabl with name: " + name + ". Have a custom value of -1");
        }
    }



    private void Start()
    {

        if (transform.parent.TryGetComponent(out UiDropZone dropZone))
        {
            dropZone.AddDragable(this);
        }
        else
        {
            Debug.Log("Ui object did not start inside drop zone!");
        }



    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (currentDropZone != null)
        {
            currentDropZone.RemoveDragable(this);
        }

        OnBeginDragEvent?.Invoke();

        ToggleCanvasGroupBlocksRaycasts(false);

        // While the canvas is the parent, OnEndDrag can tell that no zone has taken the element.
        transform.parent = canvas.transform;
    }

    /// <summary>
    /// When called, will assign current drop zone AND the previous drop zone to the new one.
    /// </summary>
    public void AssignNewDropZone(UiDropZone dropZone)
    {
        currentDropZone = dropZone;
        oldParent = currentDropZone;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 position;
        // Converts the pointer's screen position into the canvas rect's local space using the
        // press camera, then places the element there.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out position);
        rectTransform.localPosition = position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragEvent?.Invoke();

        // Raycasts are restored before the parent is checked; Unity runs a zone's OnDrop before
        // OnEndDrag, so a successful drop has already reparented the element.
        ToggleCanvasGroupBlocksRaycasts(true);

        if (transform.parent == canvas.transform)
        {
            if (oldParent != null)
            {
                Debug.Log("Outisde Drop zone. Old parent: " + oldParent.name);
            }

            // oldParent is the zone last assigned, so an unaccepted drop re-adds the element
            // there; with no previous zone it stays under the canvas.
            if (oldParent != null && oldParent.TryGetComponent(out UiDropZone dropZone))
            {
                dropZone.AddDragable(this);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("Droping item");
    }

    public void ToggleCanvasGroupBlocksRaycasts(bool value)
    {
        canvasGroup.blocksRaycasts = value;
    }
}
