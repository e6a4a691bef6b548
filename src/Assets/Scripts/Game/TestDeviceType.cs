/// <summary>
/// Names three device kinds: none, PC and mobile.
/// </summary>
public enum TestDeviceType
{
    None,
    Pc,
    Mobile
}
