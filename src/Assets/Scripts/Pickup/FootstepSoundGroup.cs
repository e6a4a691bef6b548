using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class FootstepSoundGroup
{
    [SerializeField] private FloorType floorType = FloorType.Parquet;
    [SerializeField] private List<AudioClip> clips = null; //All the clips that are on this floor type

    public FloorType FloorType => floorType;

    /// <summary>
    /// Getting a random footstep sound from this floor type
    /// </summary>
    /// <returns></returns>
    public AudioClip GetFootstepSound()
    {
        if(clips != null && clips.Count > 0)
        {
            return clips[Random.Range(0, clips.Count)];
        }

        return null;    
    }
}
