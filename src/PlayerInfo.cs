using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo
{
    /// <summary>
    /// 当前攻击力
    /// </summary>
    public double AD;
    /// <summary>
    /// 基础攻击力
    /// </summary>
    public double AD_DEFAULT;
    /// <summary>
    /// 当前暴击
    /// </summary>
    public int Crit;
    /// <summary>
    /// 基础暴击率（第一阶段的暴击率）
    /// </summary>
    public int Crit_DEFAULT;
    /// <summary>
    /// 当前暴击伤害
    /// </summary>
    public float CritDamage;
    /// <summary>
    /// 基础暴击伤害
    /// </summary>
    public float CritDamage_DEFAULT;
    /// <summary>
    /// 对boss额外伤害
    /// </summary>
    public float BossDamage;
    /// <summary>
    /// 攻击状态
    /// </summary>
    public AddState State = new AddState(AddState.StateType.Player);
    /// <summary>
    /// A second state kept next to State; ApplyEquip adds every piece of equipment to both.
    /// </summary>
    public AddState StateEquip = new AddState(AddState.StateType.Global);

    /// <summary>
    /// 头盔
    /// </summary>
    public Equip Hat;
    /// <summary>
    /// 靴子
    /// </summary>
    public Equip Shoe;
    /// <summary>
    /// 匕首
    /// </summary>
    public Equip Weapon;
    /// <summary>
    /// 项链
    /// </summary>
    public Equip Chest;
    /// <summary>
    /// 技能列表
    /// </summary>
    public List<SkillInfo> Skills;

    /// <summary>
    /// 重置为基础属性
    /// </summary>
    public void ResetState()
    {
        State.Reset();
        StateEquip.Reset();
        // Base attack is recomputed from the saved damage level, then both current and default
        // values share it.
        AD_DEFAULT = AD = PlayerManager.Compute2Lv(Data.User.DamageLv);
        Crit_DEFAULT = Crit = PlayerManager.Data.InitCrit;
        CritDamage_DEFAULT = CritDamage = PlayerManager.Data.CritDamage;
        // The boss bonus starts at zero each reset; some other code must set it again.
        BossDamage = 0f;
    }

    /// <summary>
    /// 把已穿戴的装备加到状态上
    /// </summary>
    public void ApplyEquip()
    {
        // Missing slots are skipped, and the same equipment goes into both states.
        if (Hat != null)
        {
            State.SetEquip(Hat);
            StateEquip.SetEquip(Hat);
        }
        if (Shoe != null)
        {
            State.SetEquip(Shoe);
            StateEquip.SetEquip(Shoe);
        }
        if (Weapon != null)
        {
            State.SetEquip(Weapon);
            StateEquip.SetEquip(Weapon);
        }
        if (Chest != null)
        {
            State.SetEquip(Chest);
            StateEquip.SetEquip(Chest);
        }
    }

    /// <summary>
    /// 已穿戴装备的等级加成
    /// </summary>
    public float EquipRate()
    {
        // Each worn piece adds its level plus one, so a level 0 piece still counts 1.
        int total = 0;
        if (Hat != null)
        {
            total += Hat.Lv + 1;
        }
        if (Shoe != null)
        {
            total += Shoe.Lv + 1;
        }
        if (Weapon != null)
        {
            total += Weapon.Lv + 1;
        }
        if (Chest != null)
        {
            total += Chest.Lv + 1;
        }
        // With all four pieces at level 4, total is 20 and the rate is 1.0.
        return total / 20f;
    }

}
