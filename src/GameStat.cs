/*
 * Static statistics hub. Each method adds to a counter on the shared Stats record, and most of
 * them pass the same amount to TaskManager.Notify under the matching task type so that task
 * progress moves with it. Stats must be assigned before any call, and TaskManager.Tasks must be
 * loaded for the methods that notify.
 */
using static Data;
using UnityEngine;

public class GameStat
{
    public static Stat Stats;

    /// <summary>
    /// 角色升级
    /// </summary>
    public static void LevelUp(int upCount)
    {
        Stats.PlayerLevel += upCount;
        // Task progress grows by the number of levels gained, for example 3 for a triple level-up.
        TaskManager.Notify(TaskType.PlayerLevel, upCount);
    }

    /// <summary>
    /// 角色进化
    /// </summary>
    public static void Evolve()
    {
        Stats.Evolution++;
        TaskManager.Notify(TaskType.Evolution, 1);
    }
    
    /// <summary>
    /// 获得金币
    /// </summary>
    public static void GetGold(double gold)
    {
        Stats.GoldCount += gold;
        TaskManager.Notify(TaskType.GetGold, gold);
    }

    /// <summary>
    /// 获得材料
    /// </summary>
    public static void GetChip(int count)
    {
        Stats.ChipCount += count;
        TaskManager.Notify(TaskType.GetChip, count);
    }

    /// <summary>
    /// 获得钻石统计
    /// </summary>
    public static void GetDiamond(int count)
    {
        // Diamonds, like total damage below, are only counted; no task is notified.
        Stats.DiamondCount += count;
    }

    /// <summary>
    /// 收益时间领取离线
    /// </summary>
    public static void OfflineReward()
    {
        Stats.OfflineReward++;
        TaskManager.Notify(TaskType.OfflineReward, 1);
    }

    /// <summary>
    /// 获得装备
    /// </summary>
    public static void GetArtifact()
    {
        Stats.GetEquip++;
        TaskManager.Notify(TaskType.GetArtifact, 1);
    }

    /// <summary>
    /// 杀死怪物
    /// </summary>
    public static void KillEnemy(Enemy enemy)
    {
        // Every kill counts once here, and goblins or bosses count once more in their own stat and
        // task.
        Stats.KillEnemy++;
        TaskManager.Notify(TaskType.KillEnemy, 1);
        if (enemy.Type == EnemyType.Goblin)
        {
            Stats.KillGoblin++;
            TaskManager.Notify(TaskType.KillGoblin, 1);
        }
        else if (enemy.Type == EnemyType.Boss)
        {
            Stats.KillBoss++;
            TaskManager.Notify(TaskType.KillBoss, 1);
        }
    }

    /// <summary>
    /// 点击精灵
    /// </summary>
    public static void GetFairy()
    {
        Stats.FairyClick++;
        TaskManager.Notify(TaskType.ClickFairy, 1);
    }

    /// <summary>
    /// 一击击杀统计
    /// </summary>
    public static void OneKillCount()
    {
        Stats.OneKill++;
        TaskManager.Notify(TaskType.OneKillCount, 1);
    }

    /// <summary>
    /// 雇用英雄
    /// </summary>
    public static void HeroCount()
    {
        Stats.HiredHero++;
        TaskManager.Notify(TaskType.HeroCount, 1);
    }

    /// <summary>
    /// 英雄最大DPS
    /// </summary>
    public static void DPS(double dps)
    {
        // Only a new record is stored and reported, and the full DPS value is sent rather than a
        // delta. This suits MaxDps.Notify, which keeps the largest value it receives.
        if (Stats.DPSMax < dps)
        {
            Stats.DPSMax = dps;
            TaskManager.Notify(TaskType.MaxDps, dps);
        }
    }

    /// <summary>
    /// 总伤害统计
    /// </summary>
    public static void Damage(double damage)
    {
        Stats.AttackCount += damage;
    }

    /// <summary>
    /// 总点击统计
    /// </summary>
    public static void Click()
    {
        Stats.Click++;
        TaskManager.Notify(TaskType.ClickCount, 1);
    }

    /// <summary>
    /// 进度条
    /// </summary>
    public static void PassLevel()
    {
        Stats.PassLevel++;
        TaskManager.Notify(TaskType.LevelProgress, 1);
    }
}
