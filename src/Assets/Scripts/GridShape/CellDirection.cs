//Directions a block shape reaches from its target cell
public enum CellDirection
{
    South,
    West
}
