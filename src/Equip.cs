/*
 * Describes one piece of gear loaded from XML as a template with a list of per-level stats. An
 * owned copy also carries runtime fields: its level index, its owner and the matching level entry.
 * LevelUp moves the copy one entry along Levels while charging the user's chips, and ToPrint lists
 * the current level's positive bonuses with Chinese labels. EquipLevel holds one level's values
 * and can be scaled by a factor to form a suit bonus.
 */
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;

public class Equip
{
    [XmlAttribute("ID")]
    public int ID;
    [XmlAttribute("ne")]
    public string Name;
    [XmlAttribute("ic")]
    public string Icon;
    [XmlAttribute("tp")]
    public EquipType Type;

    /// <summary>
    /// Index into Levels of the current level; it is not serialized and is filled from the user's
    /// save.
    /// </summary>
    [XmlIgnore]
    public int Lv;
    /// <summary>
    /// Who wears the item, as the manager reads it: -1 means unworn, 0 the player, and hero ID plus
    /// one a hero.
    /// </summary>
    [XmlIgnore]
    public int Owner;
    /// <summary>
    /// The current level's stats, expected to be Levels[Lv].
    /// </summary>
    [XmlIgnore]
    public EquipLevel Level;

    public List<EquipLevel> Levels;

    public Equip() { }

    /// <summary>
    /// Name starts out equal to the icon string.
    /// </summary>
    public Equip(int id, EquipType type, string icon)
    {
        ID = id;
        Type = type;
        Icon = icon;
        Name = icon;
        Levels = new List<EquipLevel>();
    }

    /// <summary>
    /// Returns the entry after Lv, or null when Lv is the last index; with three levels, Lv 1 gives
    /// Levels[2] and Lv 2 gives null.
    /// </summary>
    public EquipLevel GetNextLv()
    {
        EquipLevel lv = null;
        if (Lv + 1 < Levels.Count)
        {
            lv = Levels[Lv + 1];
        }
        return lv;
    }

    public bool LevelUp()
    {
        bool leveledUp = false;
        // At the last level or on too few chips nothing changes and false is returned.
        if (GetNextLv() != null && Data.User.Chip >= Level.ChipCost)
        {
            // The charge is the current level's ChipCost, not the next level's.
            Data.User.Chip -= Level.ChipCost;
            // Level is set before Lv is bumped because GetNextLv reads Lv.
            Level = GetNextLv();
            Lv += 1;
            leveledUp = true;
        }
        return leveledUp;
    }


    public string ToPrint()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("类型:");
        switch (Type)
        {
            case EquipType.Weapon:
                sb.Append("武器  ");
                break;
            case EquipType.Chest:
                sb.Append("衣服  ");
                break;
            case EquipType.Hat:
                sb.Append("帽子  ");
                break;
            case EquipType.Shoe:
                sb.Append("鞋子  ");
                break;
            case EquipType.Artifact:
                sb.Append("神器  ");
                break;
        }
        sb.Append(string.Format("名称:{0}  ", Name));
        if (Level == null)
        {
            // Filled lazily from Lv, so an Lv past the end of Levels throws here.
            Level = Levels[Lv];
        }
        // Each bonus is appended only when positive; flat damage uses GHTool's short number form
        // and ratios use two decimals.
        if (Level.Damage > 0)
        {
            sb.Append(string.Format("伤害:{0}  ", GHTool.ShowDoubleInShortString(Level.Damage)));
        }
        if (Level.DamageIncrease > 0)
        {
            sb.Append(string.Format("伤害加成:{0:f2}  ", Level.DamageIncrease));
        }
        if (Level.Crit > 0)
        {
            sb.Append(string.Format("暴击加成:{0:f2}  ", Level.Crit));
        }
        if (Level.CritDamage > 0)
        {
            sb.Append(string.Format("暴击伤害:{0:f2}  ", Level.CritDamage));
        }
        if (Level.TeamDMG > 0)
        {
            sb.Append(string.Format("英雄伤害加成:{0:f2}  ", Level.TeamDMG));
        }
        if (Level.TeamSpeed > 0)
        {
            sb.Append(string.Format("英雄速度加成:{0:f2}  ", Level.TeamSpeed));
        }
        if (Level.GoldIncrease > 0)
        {
            sb.Append(string.Format("金币加成:{0:f2}  ", Level.GoldIncrease));
        }
        if (Level.ChipIncrease > 0)
        {
            sb.Append(string.Format("碎片加成:{0:f2}  ", Level.ChipIncrease));
        }
        if (Level.SoulIncrease > 0)
        {
            sb.Append(string.Format("灵魂加成:{0:f2}  ", Level.SoulIncrease));
        }
        if (Level.SkillCD > 0)
        {
            sb.Append(string.Format("技能冷却:{0:f2}  ", Level.SkillCD));
        }
        if (Level.BossDMG > 0)
        {
            sb.Append(string.Format("Boss受伤加成:{0:f2}  ", Level.BossDMG));
        }
        return sb.ToString();
    }
}

/// <summary>
/// One level's stats, read from XML attributes with short names; ChipCost is what LevelUp charges
/// to leave this level.
/// </summary>
public class EquipLevel
{
    [XmlAttribute("cc")]
    public int ChipCost;
    [XmlAttribute("wh")]
    public int Worth;
    [XmlAttribute("de")]
    public double Damage;
    [XmlIgnore]
    public int DamageHex;
    [XmlAttribute("di")]
    public float DamageIncrease;
    [XmlAttribute("ct")]
    public float Crit;
    [XmlAttribute("cd")]
    public float CritDamage;
    [XmlAttribute("hd")]
    public float TeamDMG;
    [XmlAttribute("hs")]
    public float TeamSpeed;
    [XmlAttribute("gi")]
    public float GoldIncrease;
    [XmlAttribute("ci")]
    public float ChipIncrease;
    [XmlAttribute("si")]
    public float SoulIncrease;
    [XmlAttribute("sc")]
    public float SkillCD;
    [XmlAttribute("sd")]
    public float SkillDuring;
    [XmlAttribute("bg")]
    public float BossDMG;

    public EquipLevel() { }

    /// <summary>
    /// Scales every percentage bonus by factor for the suit bonus; ChipCost, Worth and flat Damage
    /// are left at zero in the result.
    /// </summary>
    public static EquipLevel operator *(EquipLevel lv, float factor)
    {
        return new EquipLevel()
        {
            DamageIncrease = lv.DamageIncrease * factor,
            Crit = lv.Crit * factor,
            CritDamage = lv.CritDamage * factor,
            TeamDMG = lv.TeamDMG * factor,
            TeamSpeed = lv.TeamSpeed * factor,
            GoldIncrease = lv.GoldIncrease * factor,
            ChipIncrease = lv.ChipIncrease * factor,
            SoulIncrease = lv.SoulIncrease * factor,
            SkillCD = lv.SkillCD * factor,
            SkillDuring = lv.SkillDuring * factor,
            BossDMG = lv.BossDMG * factor
        };
    }
}
