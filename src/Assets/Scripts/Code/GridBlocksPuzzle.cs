/*
 * Drives a block-filling puzzle. After the intro dialog ends, the puzzle camera turns on and every
 * shape and cell gets a reference back to this puzzle. Cells report hovers here, and shapes report
 * when a drag starts and stops. While a shape is dragged, each hovered in-grid cell is checked for
 * fit. On release, the shape is placed at the last hovered cell or sent back. After each release
 * the grid is checked; once every in-grid cell is filled, all pieces and cells are disabled and
 * completion follows two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridBlocksPuzzle : Puzzle
{
    [SerializeField] private DialogContainer puzzleIntro;
    
    [SerializeField] private GameObject puzzleCam;
    [SerializeField] private List<GridCell> cells;

    [SerializeField] private List<GridShape> shapes;

    private GridCell currentHoveredCell;
    private GridShape currentDraggedShape;

    [SerializeField] private Material dragMaterial;
    
    public override void OnPuzzleCompleted()
    {
        puzzleCam.SetActive(false);
    }

    public override void OnStartPuzzle()
    {
        // The handler removes itself, so one intro activates the pieces only once.
        DialogManager.Instance.OnDialogDoneEvent.AddListener(ActivatePieces);
        DialogManager.Instance.StartNewDialog(puzzleIntro, true);
    }

    public void ActivatePieces()
    {
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(ActivatePieces);
        puzzleCam.SetActive(true);

        foreach (var shape in shapes)
        {
            shape.SetUp(this);
        }

        foreach (var cell in cells)
        {
            cell.SetUp(this);
        }
    }

    public override void PuzzleCleanUp()
    {
    }

    public void OnShapePlaced()
    {
        // Check if the puzzle is complete
        bool completed = true;

        foreach (var cell in cells)
        {
            // Cells flagged as out of grid never need filling, and the first empty in-grid cell
            // ends the check.
            if (!cell.IsOutOfGrid && cell.IsEmpty)
            {
                completed = false;
                break;
            }
        }

        if (completed)
        {
            foreach (var shape in shapes)
            {
                shape.DisablePiece();
            }

            foreach (var cell in cells)
            {
                cell.Disable();
            }
            // Invoke finds the method by name, so the delayed completion depends on CompletePuzzle
            // keeping this exact name.
            Invoke("CompletePuzzle", 2f);
        }
    }
    
    public void OnShapeDragStarted(GridShape shape)
    {
        foreach (var shape1 in shapes)
        {
            shape1.ToggleCollider(false);
        }
        
        shape.UpdateMesh(dragMaterial);
        currentDraggedShape = shape;
    }

    public void OnShapeDragStopped()
    {
        if (currentDraggedShape != null)
        {
            if (currentDraggedShape.CanBePlaced)
            {
                currentDraggedShape.PlaceShape(currentHoveredCell);
            }
            else
            {
                currentDraggedShape.ResetBackToOrigianlPosition();
            }

            currentDraggedShape.ClearHoveredCells();
        }
        
        foreach (var shape1 in shapes)
        {
            shape1.ToggleCollider(true);
        }
      
        currentDraggedShape = null;
        // Both references are cleared so the next hover starts fresh. The completion check then
        // runs even if the shape was sent back.
        currentHoveredCell = null;
        OnShapePlaced();
    }
    
    public void OnCellHovered(GridCell cell)
    {
      
        if (currentDraggedShape != null)
        {
            // Moving off the grid during a drag clears the target cell and the shape's highlighted
            // cells.
            if (cell.IsOutOfGrid)
            {
                currentHoveredCell = null;
                currentDraggedShape.ClearHoveredCells();
                return;
            }
            
            currentHoveredCell = cell;
            currentDraggedShape.CheckIfShapeFits(cell);
        }
        else
        {
            // Without a drag, at most one cell stays highlighted: the previous cell is
            // un-highlighted before the new one is highlighted.
            if (cell.IsOutOfGrid)
            {
                if (currentHoveredCell != null)
                {
                    currentHoveredCell.OnCellHoverExit();
                    currentHoveredCell = null;
                }
            }
            else
            {
                if (currentHoveredCell != null)
                {
                    currentHoveredCell.OnCellHoverExit();   
                    currentHoveredCell = cell;
                    currentHoveredCell.OnCellHover();
                }
                else
                {
                    currentHoveredCell = cell;
                    currentHoveredCell.OnCellHover();
                }
            }
        }
    }
}
