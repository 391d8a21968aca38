using UnityEngine;

/// <summary>
/// Adds Param on start and subtracts the same amount on end. Param must not change in between, or
/// CritDamage drifts.
/// </summary>
public class CritPowerUp : Skill
{
    public override void StartSkill()
    {
        PlayerManager.Info.CritDamage += Info.Param;
        PlayerCtl.Instance.CritPowerUp.SetActive(true);
    }

    public override void EndSkill()
    {
        PlayerManager.Info.CritDamage -= Info.Param;
        PlayerCtl.Instance.CritPowerUp.SetActive(false);
    }
}
