/*
 * Describes one skill, read from XML under short attribute names; the fields marked XmlIgnore hold
 * runtime state and are neither read from nor written to XML.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

public class SkillInfo
{

    /// <summary>
    /// ID has no XmlAttribute, so XmlSerializer handles it as a child element named ID.
    /// </summary>
    public int ID;

    [XmlAttribute("Ul")]
    public int Unlock;

    [XmlAttribute("Du")]
    public float During;
    [XmlIgnore]

    public float KeepTime;
    [XmlIgnore]

    public float During_Default;
    [XmlAttribute("CD")]

    public float CD;
    [XmlIgnore]

    public float LastTime;
    [XmlIgnore]

    public float CD_Default;
    [XmlAttribute("SN")]

    public string SpriteName;

    /* 技能威力 */
    [XmlAttribute("Pa")]
    public float Param;

    /* 技能升级至下一级所需黑洞结晶数 */
    [XmlAttribute("UC")]
    public double UpgradeCost;
    [XmlIgnore]

    public int UpgradeHex;
    [XmlIgnore]

    public List<SkillInfo> Skills;

    public SkillInfo()
    { }

    /// <summary>
    /// Stores the enum value as an int, so PrefabKey.Skill.OneKill becomes 405.
    /// </summary>
    public SkillInfo(PrefabKey.Skill id, string spriteName)
    {
        this.ID = (int)id;
        this.SpriteName = spriteName;
    }

    public SkillInfo(byte id, string spriteName)
    {
        this.ID = id;
        this.SpriteName = spriteName;
    }

}
