/*
 * Casts a ray up to 10 units along the start point's local down direction against the chosen
 * layers. If the hit object has a Floor, it plays a one-shot clip from the sound group for that
 * floor type.
 */
using System.Collections.Generic;
using UnityEngine;

public class FootstepDetector : MonoBehaviour
{
    [SerializeField]private Transform rayStartPoint;
    [SerializeField]private LayerMask layerToDetect;
    [SerializeField]private List<FootstepSoundGroup> footstepSounds;
    [SerializeField]private AudioSource audioSource;

    public void TryDetectFloor()
    {
        if(Physics.Raycast(rayStartPoint.position,rayStartPoint.TransformDirection(Vector3.down), out RaycastHit hitInfo,10,layerToDetect))
        {
            if(hitInfo.transform.TryGetComponent(out Floor floor))
            {
                // The floor type's integer value is used as the list index, so entries must follow
                // FloorType order. A value past the end of the list throws.
                AudioClip clipToPlay = footstepSounds[(int)floor.FloorType].GetFootstepSound();
                if(clipToPlay != null)
                {
                    audioSource.PlayOneShot(clipToPlay);
                }
            }

            Debug.DrawRay(rayStartPoint.position, rayStartPoint.TransformDirection(Vector3.down) * hitInfo.distance, Color.yellow);
        }
        else
        {
            // On a miss, the white ray shows the full 10-unit search length.
            Debug.DrawRay(rayStartPoint.position, rayStartPoint.TransformDirection(Vector3.down) * 10, Color.white);
        }
            
    }
}
