/*
 * Accumulates one bundle of stat bonuses for a hero, the player or the whole team, chosen by Type.
 * SetSkill and SetEquip add a skill's or an equipment level's fields into the bundle, and each
 * Type reads its own subset of source fields. The + operator folds one bundle into another. Reset
 * zeroes every stat but keeps Type, so a bundle can be rebuilt in place, and ToPrint renders only
 * the positive stats.
 */
using UnityEngine;
using System.Text;

public class AddState
{
    /// <summary>
    /// Selects which source fields SetSkill and SetEquip read; the constructor sets it and Reset
    /// keeps it.
    /// </summary>
    public StateType Type;

    /// <summary>
    /// Flat damage is held as a double, unlike the float ratios below, and ToPrint shows it through
    /// GHTool's short form.
    /// </summary>
    public double Damage;
    public float DamageIncrease;
    public float SpeedUp;

    public float Crit;
    public float CritDamage;

    public float BossDMG;
    public float SkillCD;
    public float SkillDuring;

    public float GoldIncrease;
    public float ChipIncrease;
    public float SoulIncrease;

    public enum StateType
    {
        Hero,
        Player,
        Global
    }

    public AddState(StateType type)
    {
        Type = type;
    }

    public void Reset()
    {
        Damage = DamageIncrease = SpeedUp = Crit = CritDamage = BossDMG = SkillCD = SkillDuring = GoldIncrease = ChipIncrease = SoulIncrease = 0;
    }

    public void SetSkill(HeroSkill skill)
    {
        // Each Type maps differently named skill fields onto the same stats. A Hero bundle takes
        // PowerUp as DamageIncrease, Global takes the Team fields, and Player takes the Player
        // fields plus the cooldown, duration and resource bonuses. Values are added, so calling
        // twice with one skill counts it twice.
        switch (Type)
        {
            case StateType.Hero:
                this.DamageIncrease += skill.PowerUp;
                this.SpeedUp += skill.SpeedUp;
                BossDMG += skill.BossDMG;
                break;
            case StateType.Player:
                DamageIncrease += skill.PlayerDMG;
                BossDMG += skill.PlayerBossDMG;
                Crit += skill.PlayerCrit;
                CritDamage += skill.PlayerCritDamage;
                SkillCD += skill.SkillCD;
                SkillDuring += skill.SkillDuring;
                GoldIncrease += skill.GoldIncrease;
                ChipIncrease += skill.ChipIncrease;
                SoulIncrease += skill.SoulIncrease;
                break;
            case StateType.Global:
                DamageIncrease += skill.TeamDMG;
                SpeedUp += skill.TeamSpeed;
                BossDMG += skill.TeamBossDMG;
                break;
        }
    }

    /// <summary>
    /// Equipment TeamDMG and TeamSpeed count only for Global; flat Damage counts for Hero and
    /// Player.
    /// </summary>
    public void SetEquip(Equip equip)
    {
        EquipLevel level = equip.Level;
        // Unlike SetSkill, a Global bundle takes no BossDMG from equipment and a Hero bundle takes
        // no SpeedUp.
        switch (Type)
        {
            case StateType.Hero:
                Damage += level.Damage;
                DamageIncrease += level.DamageIncrease;
                BossDMG += level.BossDMG;
                break;
            case StateType.Player:
                Damage += level.Damage;
                DamageIncrease += level.DamageIncrease;
                BossDMG += level.BossDMG;
                Crit += level.Crit;
                CritDamage += level.CritDamage;
                SkillCD += level.SkillCD;
                SkillDuring += level.SkillDuring;
                GoldIncrease += level.GoldIncrease;
                ChipIncrease += level.ChipIncrease;
                SoulIncrease += level.SoulIncrease;
                break;
            case StateType.Global:
                DamageIncrease += level.TeamDMG;
                SpeedUp += level.TeamSpeed;
                break;
        }
    }

    /// <summary>
    /// The Type always comes first; every other stat is appended only when above zero, so zero and
    /// negative values are left out. Ratios print with two decimals, for example DamageIncrease 0.5
    /// gives DamageIncrease:0.50 followed by a space.
    /// </summary>
    public string ToPrint()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(string.Format("Type:{0} ", Type));
        if (Damage > 0)
        {
            builder.Append(string.Format("Damage:{0} ", GHTool.ShowDoubleInShortString(Damage)));
        }
        if (DamageIncrease > 0)
        {
            builder.Append(string.Format("DamageIncrease:{0:f2} ", DamageIncrease));
        }
        if (SpeedUp > 0)
        {
            builder.Append(string.Format("SpeedUp:{0:f2} ", SpeedUp));
        }
        if (Crit > 0)
        {
            builder.Append(string.Format("Crit:{0:f2} ", Crit));
        }
        if (CritDamage > 0)
        {
            builder.Append(string.Format("CritDamage:{0:f2} ", CritDamage));
        }
        if (BossDMG > 0)
        {
            builder.Append(string.Format("BossDMG:{0:f2} ", BossDMG));
        }
        if (SkillCD > 0)
        {
            builder.Append(string.Format("SkillCD:{0:f2} ", SkillCD));
        }
        if (SkillDuring > 0)
        {
            builder.Append(string.Format("SkillDuring:{0:f2} ", SkillDuring));
        }
        if (GoldIncrease > 0)
        {
            builder.Append(string.Format("Gold:{0:f2} ", GoldIncrease));
        }
        if (ChipIncrease > 0)
        {
            builder.Append(string.Format("Chip:{0:f2} ", ChipIncrease));
        }
        if (SoulIncrease > 0)
        {
            builder.Append(string.Format("Soul:{0:f2} ", SoulIncrease));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Adds a2 into a1 in place and returns a1 itself rather than a new object, so the result and
    /// every other reference to a1 see the change. a2 is untouched and Type is not combined.
    /// </summary>
    public static AddState operator +(AddState a1, AddState a2)
    {
        a1.Damage += a2.Damage;
        a1.DamageIncrease += a2.DamageIncrease;
        a1.SpeedUp += a2.SpeedUp;
        a1.Crit += a2.Crit;
        a1.CritDamage += a2.CritDamage;
        a1.BossDMG += a2.BossDMG;
        a1.SkillCD += a2.SkillCD;
        a1.SkillDuring += a2.SkillDuring;
        a1.GoldIncrease += a2.GoldIncrease;
        a1.ChipIncrease += a2.ChipIncrease;
        a1.SoulIncrease += a2.SoulIncrease;
        return a1;
    }
}
