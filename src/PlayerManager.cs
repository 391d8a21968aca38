/*
 * Loads and holds the global player data and live player state, and works out the costs and values
 * of attack levels. LoadGlobal runs LoadData before LoadInfo, because the info picks each skill's
 * current level from the data's lists using the saved SkillHex indices. LoadInfo then adds three
 * built-in skill slots, matches equipment and refreshes global state; once loaded, neither step
 * runs again. The level table covers only the first levels. Past its end, damage and cost grow
 * geometrically from the last entry by Increase_Damage and Increase_Gold.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {
    public static PlayerData Data;
    public static PlayerInfo Info;

    void Init()
    {
        LoadGlobal();
    }

    public static void LoadGlobal()
    {
        LoadData();
        LoadInfo();
    }
    static void LoadData()
    {
        if (Data == null)
        {
            Data = Persistence.LoadPlayer();
            LoadSkill(Data.Level_Slash);
            LoadSkill(Data.Level_Fanatical);
            LoadSkill(Data.Level_Avatar);
			LoadSkill (Data.Level_Crit);
			LoadSkill (Data.Level_SpeedUp);
			LoadSkill (Data.Level_Anger);
            Logger.INFO("加载玩家数据");
        }
    }

    /// <summary>
    /// Saves each level's During and CD as defaults and links each level to its full list, which
    /// the skill upgrade uses to fetch the next level.
    /// </summary>
    static void LoadSkill(List<SkillInfo> skills)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            SkillInfo skill = skills[i];
            skill.During_Default = skill.During;
            skill.CD_Default = skill.CD;
            skill.Skills = skills;
        }
    }

    static void LoadInfo()
    {
        if (Info == null)
        {
            Info = new PlayerInfo();
            // SkillHex holds one level index per table skill, in the order Slash, Fanatical,
            // Avatar, Crit, SpeedUp, Anger; Info.Skills keeps the same order at indices 0–5.
            int[] skills = global::Data.User.SkillHex;

            List<SkillInfo> mList = new List<SkillInfo>();
            Info.Skills = mList;
            mList.Add(Data.Level_Slash[skills[0]]);
            mList.Add(Data.Level_Fanatical[skills[1]]);
            mList.Add(Data.Level_Avatar[skills[2]]);
            mList.Add(Data.Level_Crit[skills[3]]);
            mList.Add(Data.Level_SpeedUp[skills[4]]);
            mList.Add(Data.Level_Anger[skills[5]]);

            // Slots 6–8 do not come from SkillHex: rage with the configured duration and Param 10,
            // instant kill, and a placeholder whose Unlock comes from
            // EvolutionManager.EvolutionNext.LockLv.
            SkillInfo superAttack = new SkillInfo(PrefabKey.Skill.SuperAttack, "Skill_7");
            superAttack.During = superAttack.During_Default = Config.Instance.SuperAttackDuring;
            superAttack.Param = 10;
            mList.Add(superAttack); //狂怒（第7个技能）的默认技能属性为 无任何特效
            mList.Add(new SkillInfo(PrefabKey.Skill.OneKill, "Skill_8"));

            SkillInfo unknownSkill = new SkillInfo(PrefabKey.Skill.Null, "Skill_9");
            unknownSkill.Unlock = EvolutionManager.EvolutionNext.LockLv;
            mList.Add(unknownSkill);    //未知

            EquipManager.MatchPlayer(Info);
            Logger.INFO("加载玩家信息");
            GlobalState.UpdateState();
        }
    }

    //连续升级count级攻击力需要的金币
    public static double ComputeMultipleGold(int count)
    {
        // Adds table costs from the current level, then geometric costs past the table. With 3
        // table levels, a last cost of 100, Increase_Gold 2, level 2 and count 3, the sum is 100 +
        // 100·2 + 100·4 = 700.
        double gold = 0;
        int ADLv = global::Data.User.DamageLv;
        List<PlayerData.LevelParam> levelParams = Data.Level_Damage;
        for (; ADLv < levelParams.Count && count > 0; ADLv++, count--)
        {
            gold += levelParams[ADLv].Gold;
        }

        if (count > 0)
        {
            float step = Data.Increase_Gold;
            double lastGold = levelParams[levelParams.Count - 1].Gold;
            for (; count > 0; count--)
            {
                gold += lastGold * MathUtils.Pow(step, ADLv - levelParams.Count + 1);
                ADLv++;
            }
        }
        return gold;
    }

    /// <summary>
    /// 按出现顺序升级属性
    /// </summary>
    public static bool LevelUpProperty(int count)
    {
        Data.UserInfo  UserInfo = global::Data.User;
        List<PlayerData.LevelParam> levelParams = Data.Level_Damage;
        //攻击力的等级
        int ADLv = UserInfo.DamageLv;
        double golds = UserInfo.Gold;
        int bought = 0;
        double lastCost = levelParams[levelParams.Count - 1].Gold;
        // Buys one level at a time while gold covers the next cost, stopping at count or the first
        // unaffordable level; the working copies are written back only if at least one level was
        // bought.
        while (count > bought)
        {
            double gold = 0d;        //升级攻击力需要的金币
            if (ADLv < levelParams.Count)
            {
                gold = levelParams[ADLv].Gold;
            }
            else
            {
                gold = lastCost * MathUtils.Pow(Data.Increase_Gold, ADLv - levelParams.Count + 1);
            }
            if (golds - gold >= 0)
            {
                golds -= gold;
                ADLv++;
                bought++;
            }
            else
            {
                break;
            }
        }
        if (bought > 0)
        {
            UserInfo.DamageLv = ADLv;
            UserInfo.Gold = golds;
            GlobalState.UpdateState();
            GameStat.LevelUp(bought);
            HeroManager.UnlockByLevel();
        }
        return bought > 0;
    }

    /// <summary>
    /// Uses the same cost rule with no count limit and changes nothing; it returns how many levels
    /// in a row the current gold can buy.
    /// </summary>
    public static int GetMaxLvCanLvUp()
    {
        Data.UserInfo UserInfo = global::Data.User;
        List<PlayerData.LevelParam> levelParams = Data.Level_Damage;
        //攻击力的等级
        int ADLv = UserInfo.DamageLv;
        double golds = UserInfo.Gold;
        double lastCost = levelParams[levelParams.Count - 1].Gold;
        int bought = 0;
        while (true)
        {
            double gold = 0d;        //升级攻击力需要的金币
            if (ADLv < levelParams.Count)
            {
                gold = levelParams[ADLv].Gold;
            }
            else
            {
                gold = lastCost * MathUtils.Pow(Data.Increase_Gold, ADLv - levelParams.Count + 1);
            }
            if (golds - gold >= 0)
            {
                golds -= gold;
                ADLv++;
                bought++;
            }
            else
            {
                break;
            }
        }
        return bought;
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    /// <param name="order">技能序号</param>
    /// <param name="levelInfo">技能当前等级信息</param>
    /// <returns></returns>
    public static bool LevelUpProperty(int order, SkillInfo levelInfo)
    {
        bool suc = false;
        Data.UserInfo UserInfo = global::Data.User;
        // SkillHex[order] and Info.Skills[order] advance together; the next level comes from the
        // skill's own list, linked by LoadSkill.
        if (UserInfo.Gold >= levelInfo.UpgradeCost)
        {
            UserInfo.Gold -= levelInfo.UpgradeCost;
            UserInfo.SkillHex[order]++;
            Info.Skills[order] = levelInfo.Skills[UserInfo.SkillHex[order]];
            suc = true;
        }
        return suc;
    }


    /// <summary>
    /// 重置加成属性
    /// </summary>
    public static void ResetAddPro()
    {
        // Info goes back to base values first, then EquipManager.EquipPlayer applies equipment to
        // it.
        Info.ResetState();
        EquipManager.EquipPlayer(Info);
    }

    //X级的攻击力
    public static double Compute2Lv(int Lv)
    {
        var levels = Data.Level_Damage;
        double val = 0;
        // Past the table, the last Value is multiplied by Increase_Damage once per extra level:
        // last 1000, factor 1.1 and Lv equal to Count give 1100.
        if (Lv < levels.Count)
        {
            val = levels[Lv].Value;
        }
        else
        {
            var last = levels[levels.Count - 1];
            val = last.Value * MathUtils.Pow(Data.Increase_Damage, Lv - levels.Count + 1);
        }

        return val;
    }

    //升1级增加的攻击力
    public static double GetLvUpDMG(int curLv)
    {
        // Taken as the difference of two Compute2Lv values, so the geometric rule past the table
        // applies here too.
        return Compute2Lv(curLv + 1) - Compute2Lv(curLv);
    }

    private void Start()
    {
        Init();
    }
}
