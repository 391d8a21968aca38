/*
 * Describes one possible drop read from XML, with short attribute names mapped onto fields. Param,
 * ItemID, Change and Type are common to all kinds, and Lv is for equipment.
 */
using System;
using System.Xml.Serialization;

public class DropItem
{
    #region 共有
    /// <summary>
    /// 掉落几率的分子
    /// </summary>
    [XmlAttribute("pa")]
    public double Param;
    [XmlIgnore]
    public int Hex;
    /// <summary>
    /// 物品id
    /// </summary>
    [XmlAttribute("ii")]
    public int ItemID;
    /// <summary>
    /// 掉落数量
    /// </summary>
    [XmlAttribute("ce")]
    public int Change;
    [XmlAttribute("tp")]
    public DropType Type;
    #endregion

    #region 装备掉落
    /// <summary>
    /// 装备[可以掉落的]等级/[具体某一件]装备的等级
    /// </summary>

    [XmlAttribute("lv")]
    public int Lv;
    #endregion
    public enum DropType
    {
        Gold,Chip,Equip
    }
}
