/*
 * Decides whether a four-cell line running south from the hovered cell can be placed, and makes
 * every hovered cell show the verdict. Neighbours are fetched in a chain, so one missing link
 * leaves every later cell null and unhovered. Any occupied or missing cell fails the whole shape.
 */
using UnityEngine;

//Block Shape 4 by 1
//used as food delaviery
public class BlockShape_1x4 : GridShape
{
    public override bool ShapeFitCheck(GridCell targetCell)
    {
        bool canFit = true;
        GridCell secondCell = null;
        GridCell thirdcell = null;
        GridCell fourthCell = null;
        if (targetCell != null)
        {
            hoveredCells.Add(targetCell);
            secondCell = targetCell.GetCellNeighbour(CellDirection.South);
        }
  
        if (secondCell != null)
        {
            hoveredCells.Add(secondCell);
            thirdcell = secondCell.GetCellNeighbour(CellDirection.South);
        }

        // Only a found third cell can supply the fourth; a null here skips the remaining lookups.
        if (thirdcell != null)
        {
            hoveredCells.Add(thirdcell);
         
            fourthCell = thirdcell.GetCellNeighbour(CellDirection.South);
        }
       

        if(fourthCell != null)
        {
            hoveredCells.Add(fourthCell);
        }

        //Checks for block shape fit validity 
        if (!targetCell.IsEmpty)
        {
            canFit = false;
        }

        if (secondCell != null)
        {
            if (!secondCell.IsEmpty)
            {
                canFit = false;
            }
        }
        else
        {
            canFit = false;
        }

        if (thirdcell != null)
        {
            if (!thirdcell.IsEmpty)
            {
                canFit = false;
            }
        }
        else
        {
            canFit = false;
        }

        if (fourthCell != null)
        {
            if (!fourthCell.IsEmpty)
            {
                canFit = false;
            }
        }
        else
        {
            // A missing fourth cell fails the fit even when the first three cells are empty.
            canFit = false;
        }

        //Sets the indicator to show whether this block shape can fit or not.
        foreach (GridCell cell in hoveredCells)
        {
            // All hovered cells share one verdict, so a partial line of existing cells is shown as
            // not fitting.
            cell.ShowCellState(canFit);
        }
        return canFit;
    }
}
