/*
 * Task progress record serialized as XML attributes. Notify adds to Count and raises IsNotice once
 * Count reaches Total, while MaxDps keeps the largest value reported instead of a sum. LoopIndex
 * and IsNotice exist only at runtime.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Lets XmlSerializer read and write MaxDps entries inside Task lists.
/// </summary>
[XmlInclude(typeof(MaxDps))]
public class Task
{
    [XmlAttribute("ty")]
    public TaskType Type; // 类型0：角色升级1：角色进化2：赚取金币3：获得材料4：领取离线收益次数5：装备升级
    [XmlAttribute("de")]
    public string Desc; // 描述/提示
    [XmlAttribute("to")]
    public double Total; // 总量
    [XmlAttribute("co")]
    public double Count; // 已完成
    [XmlIgnore]
    public int LoopIndex; // 循环次数
    [XmlIgnore]
    public bool IsNotice; //是否处于提示状态
    [XmlAttribute("di")]
    public int DataIndex; //定义数据

    public virtual void Notify(double co)
    {
        Count += co;
        if (Count >= Total)
        {
            IsNotice = true;
        }
    }

    public virtual string GetCountDesc()
    {
        // From a Total of 1000 upward, both numbers go through the short-number formatter; smaller
        // totals print as plain numbers, for example 3/10.
        if (Total >= 1000)
            return string.Format("{0}/{1}", GHTool.ShowDoubleInShortString(Count), GHTool.ShowDoubleInShortString(Total));
        return string.Format("{0}/{1}", Count, Total);
    }
}

// 最大dps比较特殊，修改前不能通知，修改后做记录
public class MaxDps : Task
{
    public override void Notify(double co)
    {
        if (IsNotice) return;
        if (Count >= Total) return;

        if (co > Count)
        {
            Count = co;
        }

        // A maximum equal to Total completes the task, as in Task.Notify.
        if (Count >= Total)
        {
            IsNotice = true;
        }
    }
}

/// <summary>
/// Task任务存储
/// </summary>
public class TaskData
{
    /// <summary>
    /// One list per task type, indexed by the TaskType value, each holding that type's stages in
    /// loop order.
    /// </summary>
    public List<Task>[] Tasks;
}
