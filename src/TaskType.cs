/// <summary>
/// Indexes TaskManager.Tasks, TaskData.Tasks and Data.DataCenter.Tasks, so the order matters.
/// </summary>
public enum TaskType
{
    PlayerLevel,
    Evolution,
    GetGold,
    GetChip,
    OfflineReward,
    GetArtifact,
    KillEnemy,
    KillGoblin,
    KillBoss,
    ClickFairy,
    OneKillCount,
    HeroCount,
    MaxDps,
    ClickCount,
    LevelProgress
}
