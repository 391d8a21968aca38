/// <summary>
/// Three reward kinds, valued 0 to 2 in declaration order.
/// </summary>
public enum RewardType
{
    Gold,
    Chip,
    Diamond
}
