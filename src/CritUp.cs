/*
 * Raises player Crit by Param truncated to int and shows the CritUp marker; EndSkill undoes both.
 */
using UnityEngine;

public class CritUp : Skill
{

    public override void StartSkill()
    {
        PlayerManager.Info.Crit += (int)Info.Param;
        PlayerCtl.Instance.CritUp.SetActive(true);
    }

    public override void EndSkill()
    {
        PlayerManager.Info.Crit -= (int)Info.Param;
        PlayerCtl.Instance.CritUp.SetActive(false);
    }
}
