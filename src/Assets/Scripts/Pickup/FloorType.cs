//Also the index of the floor's sound group in FootstepDetector
public enum FloorType
{
    Parquet
}
