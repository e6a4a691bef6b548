/// <summary>
/// Tests whether a three-cell line running south from the target cell fits by fetching neighbours
/// in a chain, adding each cell it reaches to the hoveredCells list. The third cell is looked up
/// only if the second exists, so one missing link leaves the rest null. The fit fails if any
/// reached cell is occupied or either southern neighbour is missing. Every hovered cell then shows
/// that same verdict, which is also returned.
/// </summary>
public class BlockShape_1x3 : GridShape
{
    public override bool ShapeFitCheck(GridCell targetCell)
    {
        bool canFit = true;
        GridCell secondCell = null;
        GridCell thirdCell = null;
        if (targetCell != null)
        {
            hoveredCells.Add(targetCell);

            secondCell = targetCell.GetCellNeighbour(CellDirection.South);
        }
      
        if (secondCell != null)
        {
            hoveredCells.Add(secondCell);

            thirdCell = secondCell.GetCellNeighbour(CellDirection.South);
        }

        if(thirdCell!= null)
        {
            hoveredCells.Add(thirdCell);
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

        if (thirdCell != null)
        {
            if (!thirdCell.IsEmpty)
            {
                canFit = false;
            }
        }
        else
        {
            canFit = false;
        }

        //Sets the indicator to show whether this block shape can fit or not.
        foreach (GridCell cell in hoveredCells)
        {
            cell.ShowCellState(canFit);
        }
        return canFit;
    }
}
