using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//Base for the block shapes of the grid blocks puzzle. The shape is dragged over the cells,
//its fit check tells which cells it would cover and if it can be placed there.
public abstract class GridShape : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private float dragValue = 1;
    [SerializeField] private MeshRenderer meshRenderer;
    [SerializeField] private Material shapeMaterial;
    [SerializeField] private Collider shapeCollider;

    protected List<GridCell> hoveredCells = new List<GridCell>();
    private List<GridCell> placedCells = new List<GridCell>();

    private GridBlocksPuzzle puzzle;
    private Vector3 originalPosition;
    private bool isActive;
    private bool canBePlaced;

    public bool CanBePlaced => canBePlaced;

    //Adds the cells the shape would cover from the target cell to hoveredCells, shows and returns if it fits
    public abstract bool ShapeFitCheck(GridCell targetCell);

    public void SetUp(GridBlocksPuzzle gridBlocksPuzzle)
    {
        puzzle = gridBlocksPuzzle;
        originalPosition = transform.position;
        isActive = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        //Picking a placed shape up frees its cells
        foreach (GridCell cell in placedCells)
        {
            cell.EmptyCell();
        }
        placedCells.Clear();

        puzzle.OnShapeDragStarted(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        Vector3 pointerPos = new Vector3(eventData.position.x, eventData.position.y, dragValue);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(pointerPos);
        transform.position = new Vector3(worldPosition.x, transform.position.y, worldPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        puzzle.OnShapeDragStopped();
    }

    public void CheckIfShapeFits(GridCell cell)
    {
        ClearHoveredCells();
        canBePlaced = ShapeFitCheck(cell);
    }

    public void PlaceShape(GridCell cell)
    {
        transform.position = new Vector3(cell.transform.position.x, transform.position.y, cell.transform.position.z);

        foreach (GridCell hoveredCell in hoveredCells)
        {
            hoveredCell.FillCell();
            placedCells.Add(hoveredCell);
        }

        UpdateMesh(shapeMaterial);
    }

    public void ResetBackToOrigianlPosition()
    {
        transform.position = originalPosition;
        UpdateMesh(shapeMaterial);
    }

    public void ClearHoveredCells()
    {
        foreach (GridCell cell in hoveredCells)
        {
            cell.OnCellHoverExit();
        }

        hoveredCells.Clear();
        canBePlaced = false;
    }

    public void UpdateMesh(Material material)
    {
        meshRenderer.material = material;
    }

    public void ToggleCollider(bool value)
    {
        shapeCollider.enabled = value;
    }

    public void DisablePiece()
    {
        isActive = false;
    }
}
