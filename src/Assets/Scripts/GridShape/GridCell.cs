/*
 * Each cell keeps whether it is filled, links to its south and west neighbours and shows one of
 * four display materials. SetUp binds the cell to the puzzle, empties it and makes it active.
 * After that, pointer entry passes the cell to the puzzle until Disable is called. Shapes fill and
 * empty the cells they cover, and callers switch the material for hover and fit feedback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//One cell of the grid blocks puzzle. Cells marked out of grid only tell the puzzle the pointer left the grid.
public class GridCell : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private bool isOutOfGrid;

    [Header("Neighbours")]
    [SerializeField] private GridCell southNeighbour;
    [SerializeField] private GridCell westNeighbour;

    [Header("Display")]
    [SerializeField] private MeshRenderer meshRenderer;
    [SerializeField] private Material defaultMaterial;
    [SerializeField] private Material hoverMaterial;
    [SerializeField] private Material canFitMaterial;
    [SerializeField] private Material cantFitMaterial;

    private GridBlocksPuzzle puzzle;
    private bool isFilled;
    /// <summary>
    /// This stays false until SetUp and again after Disable, so pointer entries are ignored before
    /// the puzzle reference is set.
    /// </summary>
    private bool isActive;

    //A cell out of the grid can never take a block
    public bool IsEmpty => !isFilled && !isOutOfGrid;
    public bool IsOutOfGrid => isOutOfGrid;

    public void SetUp(GridBlocksPuzzle gridBlocksPuzzle)
    {
        puzzle = gridBlocksPuzzle;
        isFilled = false;
        isActive = true;
    }

    public GridCell GetCellNeighbour(CellDirection direction)
    {
        switch (direction)
        {
            case CellDirection.South:
                return southNeighbour;
            case CellDirection.West:
                return westNeighbour;
            default:
                // An enum value with no case, such as a cast integer, gives null, the same as a
                // neighbour that was never assigned.
                return null;
        }
    }

    public void FillCell()
    {
        isFilled = true;
    }

    public void EmptyCell()
    {
        isFilled = false;
    }

    public void ShowCellState(bool canFit)
    {
        meshRenderer.material = canFit ? canFitMaterial : cantFitMaterial;
    }

    public void OnCellHover()
    {
        meshRenderer.material = hoverMaterial;
    }

    public void OnCellHoverExit()
    {
        meshRenderer.material = defaultMaterial;
    }

    public void Disable()
    {
        isActive = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        puzzle.OnCellHovered(this);
    }
}
