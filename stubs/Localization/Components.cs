// Stand-in for UnityEngine.Localization.Components: the game names this namespace in a using and calls
// nothing in it, so it holds only the component's name.
namespace UnityEngine.Localization.Components
{
    /// <summary>
    /// Empty here; the package's component holds a string reference and an update event.
    /// </summary>
    public class LocalizeStringEvent : MonoBehaviour
    {
    }
}
