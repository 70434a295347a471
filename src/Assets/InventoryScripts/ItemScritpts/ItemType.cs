/// <summary>
/// Five item categories: weapon, armor, spell, potion and everything else.
/// </summary>
public enum ItemType
{
    WEAPON,
    ARMOR,
    SPELL,
    POTION,
    OTHER
}
