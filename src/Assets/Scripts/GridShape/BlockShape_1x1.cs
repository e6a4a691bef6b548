/*
 * Checks whether a one-cell block fits: the target cell joins hoveredCells, every hovered cell
 * shows the verdict, and the cell's emptiness decides it.
 */
using UnityEngine;

public class BlockShape_1x1 : GridShape
{
    public override bool ShapeFitCheck(GridCell targetCell)
    {
        bool canFit = true;
        if(targetCell != null)
        {
            hoveredCells.Add(targetCell);
        }

    
        if (!targetCell.IsEmpty)
        {
            canFit = false;
        }
        foreach (GridCell cell in hoveredCells)
        {
            cell.ShowCellState(canFit);
        }
        return canFit;
    }
}
