/// <summary>
/// One day of the daily challenge: a level the battle plays as it plays a stage (its enemies, then
/// its boss), and the reward MainUI gives once it is won.
/// </summary>
public class ChallengeLevel : LevelInfo
{
    public Reward Reward;
}
