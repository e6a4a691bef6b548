// Stand-in for the UI-side types of UnityEngine (Canvas, CanvasGroup, Sprite, RectTransformUtility):
// only what the game calls. Values are stored and read back; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>Fades a UI subtree: alpha and blocksRaycasts, stored as set.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    /// <summary>An image asset; the host makes blank ones with new Sprite { name = ... }.</summary>
    public sealed class Sprite : Object
    {
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rect's local space: plainly the point minus the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}
