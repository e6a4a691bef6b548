// Stand-in for Cinemachine (Unity.Cinemachine): only what the game calls, a camera with a lens whose field
// of view is stored and read back.
namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineCamera : UnityEngine.MonoBehaviour
    {
        public LensSettings Lens = new LensSettings { FieldOfView = 60f };
    }
}
