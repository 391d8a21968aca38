/// <summary>
/// Kinds of battle enemy; Enemy.Init stores one as its Type.
/// </summary>
public enum EnemyType
{
    Normal,
    Goblin,
    Boss
}
