/*
 * Kills the current enemy and counts it only when one exists; ending does nothing.
 */
using UnityEngine;

public class OneKill : Skill
{
    public override void StartSkill()
    {
        if (LevelManager.Instance.EnemyCurrent)
        {
            PlayerCtl.Instance.OneKill();
            GameStat.OneKillCount();
        }
    }

    public override void EndSkill()
    {

    }
}
