/// <summary>
/// The category column of an item row.
/// </summary>
public enum MstItemCategory
{
}
