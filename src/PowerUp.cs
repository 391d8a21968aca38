using UnityEngine;
using Spine.Unity; 

/// <summary>
/// The bonus is recomputed from AD_DEFAULT at end time. A change of AD_DEFAULT while the skill is
/// active comes from GlobalState.UpdateState, which resets AD and starts the running skills again,
/// so both ends use the same value.
/// </summary>
public class PowerUp : Skill
{
    public override void StartSkill()
    {
        PlayerManager.Info.AD += PlayerManager.Info.AD_DEFAULT * Info.Param;

        PlayerCtl.Instance.Weapon.SetColor(ColorTool.Red);
    }
    
    public override void EndSkill()
    {
        PlayerManager.Info.AD -= PlayerManager.Info.AD_DEFAULT * Info.Param;

        PlayerCtl.Instance.Weapon.SetColor(ColorTool.White);
    }
}
