/*
 * Holds the unlock level and rewards of one rebirth stage, plus the rule for stages beyond the
 * listed table. EvolutionData carries per-stage increments next to the explicit list, and Add
 * applies those increments lv times onto a copied stage.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

//重生 
public class Evolution
{
    [XmlAttribute("ll")]
    public int LockLv;

    //主角伤害
    [XmlAttribute("pd")]
    public float PlayerDMG;
    //英雄伤害
    [XmlAttribute("hd")]
    public float HeroDMG;
    //碎片
    [XmlAttribute("cp")]
    public int Chip;
    //钻石
    [XmlAttribute("dd")]
    public int Diamond;

    public Evolution() { }

    public Evolution(int lv, float pd, float hd, int chip, int diamond)
    {
        LockLv = lv;
        PlayerDMG = pd;
        HeroDMG = hd;
        Chip = chip;
        Diamond = diamond;
    }

    public void Copy(Evolution evo)
    {
        LockLv = evo.LockLv;
        PlayerDMG = evo.PlayerDMG;
        HeroDMG = evo.HeroDMG;
        Chip = evo.Chip;
        Diamond = evo.Diamond;
    }

    /// <summary>
    /// Each field grows by its increment times lv; Chip 100 with an increment of 20 and lv 3 gives
    /// 160.
    /// </summary>
    public void Add(EvolutionData evo, int lv)
    {
        LockLv += evo.LockLv * lv;
        PlayerDMG += evo.PlayerDMG * lv;
        HeroDMG += evo.HeroDMG * lv;
        Chip += evo.Chip * lv;
        Diamond += evo.Diamond * lv;
    }
}

public class EvolutionData
{
    [XmlAttribute("ll")]
    public int LockLv;

    //主角伤害
    [XmlAttribute("pd")]
    public float PlayerDMG;
    //英雄伤害
    [XmlAttribute("hd")]
    public float HeroDMG;

    [XmlAttribute("cp")]
    public int Chip;
    [XmlAttribute("dd")]
    public int Diamond;

    public List<Evolution> Evolutions;
}
