using UnityEngine;

/// <summary>
/// Arrow in the world that points the player towards a trigger zone.
/// </summary>
public class ArrowPointer : MonoBehaviour
{
    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
