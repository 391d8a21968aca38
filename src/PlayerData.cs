/*
 * Holds the player's tuning data, loaded by Persistence and read through PlayerManager.Data: crit
 * base and cap, crit damage, growth factors for damage and gold past the table, the per-level
 * damage and cost table, and one level list per skill. LevelParam reads Value and Gold from XML
 * attributes V and G.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
public class PlayerData
{
    public int InitCrit;                       //初始暴击率（基础暴击率，第1阶段的暴击率）
    public int CritMax;                        //最大暴击
    public float CritDamage;                   //基础暴击伤害  x100
    public float Increase_Damage;              //攻击翻倍
    public float Increase_Gold;                //金币涨幅
    public List<LevelParam> Level_Damage;      //每级攻击力和升级花费的金币
    public List<SkillInfo> Level_Slash;        //斩杀的等级信息
    public List<SkillInfo> Level_Fanatical;    //狂热的等级信息
    public List<SkillInfo> Level_Avatar;       //分身的等级信息
    public List<SkillInfo> Level_Crit;         //暴击提升的等级信息
    public List<SkillInfo> Level_SpeedUp;      //加速的等级信息
    public List<SkillInfo> Level_Anger;        //狂怒的等级信息


    public class LevelParam
    {
        [XmlAttribute("V")]
        public double Value;
        [XmlIgnore]
        public int Hex;

        [XmlAttribute("G")]
        public double Gold;
        [XmlIgnore]
        public int GoldHex;
    }
}
