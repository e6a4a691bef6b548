/*
 * Forwards a click on a fuse slot to FindFusePuzzle with this slot's index. The slot is marked
 * used only if the puzzle accepted a fuse, so a refused attempt can be repeated.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FuseSpot : ClickableObject
{
    [SerializeField]
    private FindFusePuzzle fusePuzzle;

    [SerializeField]
    private int fuseSpotIndex;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }

        if (haveBeenClicked)
        {
            return;
        }

        if (fusePuzzle.TryPlaceFuse(fuseSpotIndex))
        {
            haveBeenClicked = true;
        }

    }
}
