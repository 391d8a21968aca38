using System.Collections.Generic;


/// <summary>
/// A single drop event can contain several items.
/// </summary>
public class DropData
{
    /// <summary>
    /// 一次掉落包含的掉落物
    /// </summary>
    public List<DropInfo> Infos;
}
