/// <summary>
/// The kinds of items the player can hand over or place.
/// </summary>
public enum ItemType
{
    Article,
    Key
}
