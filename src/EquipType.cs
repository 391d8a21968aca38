/// <summary>
/// Equipment kinds; as an enum, Weapon is 0 and Artifact 4.
/// </summary>
public enum EquipType
{
    Weapon,
    Chest,
    Hat,
    Shoe,
    Artifact
}
