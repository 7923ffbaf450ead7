/// <summary>
/// Kinds of pickup; each item template's ItemView carries one of them.
/// </summary>
public enum ItemType
{
    Gold,
    AidKit,
    Power
}
