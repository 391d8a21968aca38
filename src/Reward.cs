using System.Xml.Serialization;

public class Reward
{
    /// <summary>
    /// Short XML attribute names keep the saved file small; renaming them breaks reading old saves.
    /// </summary>
    [XmlAttribute("tp")]
    public RewardType Type; // 类型：1 钻石；2 金币
    [XmlAttribute("va")]
    public double Value; // 数量

    [XmlIgnore]
    public int Hex;
    [XmlAttribute("rt")]
    RewardType rewardType; // 类型：1 钻石；2 金币

    public Reward() { }
    public Reward(RewardType type, double v) { Type = type; Value = v; }

}
