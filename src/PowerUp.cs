using UnityEngine;
using Spine.Unity; 

/// <summary>
/// The bonus is recomputed from BasePower at end time. If BasePower changes while the skill is
/// active, Power is left off by the difference.
/// </summary>
public class PowerUp : Skill
{
    public override void StartSkill()
    {
        PlayerManager.Info.AD += PlayerManager.Info.AD_DEFAULT * Info.Param;

        var skeleton = PlayerCtl.Instance.Weapon;
        skeleton.SetColor(ColorTool.Red);
    }
    
    public override void EndSkill()
    {
        PlayerManager.Info.AD -= PlayerManager.Info.AD_DEFAULT * Info.Param;

        var skeleton = PlayerCtl.Instance.Weapon;
        skeleton.SetColor(ColorTool.White);
    }
}
