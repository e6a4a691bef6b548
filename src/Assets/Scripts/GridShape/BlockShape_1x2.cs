using UnityEngine;

//1 by 2 Block Items, like a table, or hospital bed
//You can shift the position of this block by changing rotated value the type of block (Red or white) can be edited in gridManager
public class BlockShape_1x2 : GridShape
{
    [SerializeField] private bool rotated;
    public override bool ShapeFitCheck(GridCell targetCell)
    {
        bool canFit = true;
        GridCell secondCell = null;
        if (targetCell != null)
        {
            hoveredCells.Add(targetCell);
            if (rotated)
            {
                secondCell = targetCell.GetCellNeighbour(CellDirection.West);
            }
            else
            {
                secondCell = targetCell.GetCellNeighbour(CellDirection.South);
            }
        }
        //If neighbour exists
        if(secondCell != null)
        {
            hoveredCells.Add(secondCell);
        }
      
        //Checks for block shape fit validity 
        if (!targetCell.IsEmpty)
        {
            canFit = false;
        }
        //If the other cell exists,and not null
        if(secondCell != null)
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

        //Sets the indicator to show whether this block shape can fit or not.
        foreach (GridCell cell in hoveredCells)
        {
            cell.ShowCellState(canFit);
        }
        return canFit;
    }
}
