public class DropInfo
{
    public DropType Type;
    /// <summary>
    /// 道具参数
    /// </summary>
    public float Param;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float During;
    /// <summary>
    /// 数量
    /// </summary>
    public int Change;

    /// <summary>
    /// A second enum of drop kinds, separate from DropItem.DropType.
    /// </summary>
    public enum DropType:int
    {
        Gold, Chip, Diamond,
        Avatar, PowerUp,CritUp,CritPowerUp,SpeedUp
    }
}
