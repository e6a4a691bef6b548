using UnityEngine;

/// <summary>
/// Script to enable devolper build on WebGL.
/// </summary>
public class HideOnWebGL : MonoBehaviour
{
    void Start()
    {
        // Auto dissable item under this script if in WebGL.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            gameObject.SetActive(false);
        }
    }
}
