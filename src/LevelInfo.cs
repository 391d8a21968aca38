using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One stage: its enemies, boss, rewards and the offline reference values. The rows of
/// Resources/Data/Levels.xml; stages past the table are made by LevelManager.LoadLevel.
/// </summary>
public class LevelInfo
{
    // 小怪（随机其一）
    [XmlAttribute("en")]
    public PrefabKey.Enemy[] Enemies;
    // 小怪数量，打完后出魔王
    [XmlAttribute("ec")]
    public int EnemyCount;
    [XmlAttribute("eh")]
    public double EnemyHP;
    // 每只小怪的金币
    [XmlAttribute("eg")]
    public double EnemyGolds;
    // 每次出怪时出哥布林的几率（0~1）
    [XmlAttribute("gc")]
    public float GoblinChance;

    [XmlAttribute("bo")]
    public PrefabKey.Boss Boss;
    [XmlAttribute("bh")]
    public double BossHP;
    [XmlAttribute("bg")]
    public double BossGolds;

    // 离线收益：参考DPS与每分钟金币
    [XmlAttribute("do")]
    public double DPSOffline;
    [XmlAttribute("go")]
    public double GoldOffline;

    // 超出表格后每关的增长倍数（血量/金币），取表格最后一行的
    [XmlAttribute("hi")]
    public float Increase_HP;
    [XmlAttribute("gi")]
    public float Increase_Gold;

    /// <summary>
    /// Rolled once when the boss dies.
    /// </summary>
    public List<DropItem> Drops;
}
