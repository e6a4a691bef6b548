using UnityEngine;

//Make Sure that players origin have a collider that can trigger this

public class Floor : MonoBehaviour
{
    [SerializeField] private FloorType floorType = FloorType.Parquet;
    public FloorType FloorType => floorType;

}
