// Stand-in for URP's UnityEngine.Rendering.Universal: only what the game calls, a renderer feature whose
// active flag is stored (not abstract here, so the host can make one with ScriptableObject.CreateInstance).
namespace UnityEngine.Rendering.Universal
{
    public class ScriptableRendererFeature : ScriptableObject
    {
        public bool isActive { get; private set; } = true;

        public void SetActive(bool active) { isActive = active; }
    }
}
