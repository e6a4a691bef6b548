using UnityEngine;

/// <summary>
/// trigger zone connected to a door. holds a ref to that door it regusters enter abd exit
/// event this reutns to the door.
/// </summary>
public class DoorTriggerZone : MonoBehaviour
{
    private Door door;

    public void SetUp(Door doorRef)
    {
        door = doorRef;

        // if there is a mesh renderer attached, disable it so it is invisible.
        if (TryGetComponent(out MeshRenderer renderer))
        {
            renderer.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            door.TryOpen();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            door.TryClose();
        }
    }
}
