/*
 * Keeps the game's equipment in static lists: the XML templates, and the owned items split into
 * bag, worn and unworn artifacts. The owned lists are rebuilt from the user's save and written
 * back to it. Init must run before any other member, since every method reads those lists. The
 * Match methods pick a wearer's four slots out of the worn list by Owner. The Equip methods add
 * slot levels, the full-set bonus and artifacts onto the wearer's state objects, which they only
 * add to and never clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipManager : MonoBehaviour
{
    /// <summary>
    /// Templates from Persistence.LoadEquips, from which GetEquip builds owned items; its null
    /// state doubles as the not-yet-initialised flag.
    /// </summary>
    public static List<Equip> EquipList;

    public static List<Equip> EquipsBag;
    public static List<Equip> EquipsUsed;

    //神器
    public static List<Equip> ArtifactList;

    void Start()
    {
        Init();
    }

    public static void Init()
    {
        if (EquipList != null)
        {
            return;
        }
        EquipList = Persistence.LoadEquips();
        List<Data.Equip> lists = Data.User.Equips;
        EquipsBag = new List<Equip>();
        EquipsUsed = new List<Equip>();
        ArtifactList = new List<Equip>();
        for (int i = 0; i < lists.Count; i++)
        {
            Data.Equip data = lists[i];
            Equip equip = GetEquip(data);
            // Owner -1 means unworn; unworn artifacts go to ArtifactList, other unworn gear to the
            // bag. A worn artifact would land in EquipsUsed.
            if (equip.Owner == -1)
            {
                if (equip.Type == EquipType.Artifact)
                {
                    ArtifactList.Add(equip);
                }
                else
                {
                    EquipsBag.Add(equip);
                }
            }
            else
            {
                EquipsUsed.Add(equip);
            }
        }
        Logger.INFO("初始化装备数据");
    }

    public static void SaveEquips()
    {
        // Rebuilds the save list from scratch as bag items, then worn items, then artifacts, each
        // stored as ID, Lv and Owner. Anything held outside these three lists is not saved.
        List<Data.Equip> lists = new List<Data.Equip>();
        for (int i = 0; i < EquipsBag.Count; i++)
        {
            Equip equip = EquipsBag[i];
            lists.Add(new Data.Equip(equip.ID, equip.Lv, equip.Owner));
        }
        for (int i = 0; i < EquipsUsed.Count; i++)
        {
            Equip equip = EquipsUsed[i];
            lists.Add(new Data.Equip(equip.ID, equip.Lv, equip.Owner));
        }
        for (int i = 0; i < ArtifactList.Count; i++)
        {
            Equip equip = ArtifactList[i];
            lists.Add(new Data.Equip(equip.ID, equip.Lv, equip.Owner));
        }
        Data.User.Equips = lists;
    }

    /// <summary>
    /// Builds a new item from the template whose ID matches the save record, taking Lv and Owner
    /// from the record. The copy shares the template's Levels list object rather than duplicating
    /// it. Levels[data.Lv] throws when the saved level is out of range, and the method returns null
    /// when no template matches.
    /// </summary>
    public static Equip GetEquip(Data.Equip data)
    {
        Equip equip = null;
        for (int i = 0; i < EquipList.Count; i++)
        {
            Equip n = EquipList[i];
            if (n.ID == data.ID)
            {
                equip = new Equip();
                equip.ID = n.ID;
                equip.Icon = n.Icon;
                equip.Name = n.Name;
                equip.Type = n.Type;
                equip.Lv = data.Lv;
                equip.Owner = data.Owner;
                equip.Levels = n.Levels;
                equip.Level = n.Levels[data.Lv];
            }
        }
        return equip;
    }

    /// <summary>
    /// Makes the same copy as the other overload, but always unworn with Owner -1, and stops at the
    /// first matching ID.
    /// </summary>
    public static Equip GetEquip(int id, int lv)
    {
        Equip equip = null;
        for (int i = 0; i < EquipList.Count; i++)
        {
            Equip n = EquipList[i];
            if (n.ID == id)
            {
                equip = new Equip();
                equip.ID = n.ID;
                equip.Icon = n.Icon;
                equip.Name = n.Name;
                equip.Type = n.Type;
                equip.Lv = lv;
                equip.Owner = -1;
                equip.Levels = n.Levels;
                equip.Level = n.Levels[lv];
                break;
            }
        }
        return equip;
    }

    /// <summary>
    /// Unequips everything at once: every worn item gets Owner -1 and moves to the end of the bag,
    /// leaving EquipsUsed empty.
    /// </summary>
    public static void ClearUsed()
    {
        for (int i = 0; i < EquipsUsed.Count; i++)
        {
            Equip equip = EquipsUsed[i];
            equip.Owner = -1;
        }
        EquipsBag.AddRange(EquipsUsed);
        EquipsUsed.Clear();
    }

    /// <summary>
    /// Owner 0 marks the player. Slots are cleared first, so a slot with no worn item ends up null.
    /// If two worn items share a slot, the later one in EquipsUsed wins, and artifacts fall through
    /// the switch.
    /// </summary>
    public static void MatchPlayer(PlayerInfo player)
    {
        player.Chest = player.Shoe = player.Hat = player.Weapon = null;
        for (int i = 0; i < EquipsUsed.Count; i++)
        {
            Equip n = EquipsUsed[i];
            if (n.Owner == 0)
            {
                switch (n.Type)
                {
                    case EquipType.Weapon:
                        player.Weapon = n;
                        break;
                    case EquipType.Chest:
                        player.Chest = n;
                        break;
                    case EquipType.Hat:
                        player.Hat = n;
                        break;
                    case EquipType.Shoe:
                        player.Shoe = n;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Adds each filled slot's level to player.State. Only with all four slots filled does it add
    /// the suit bonus: Config's SuitParam scaled by EquipRate through EquipLevel's * operator,
    /// which carries percentages but no flat damage. Every artifact in ArtifactList applies to the
    /// player whatever its Owner, and calling this twice stacks everything twice.
    /// </summary>
    public static void EquipPlayer(PlayerInfo player)
    {
        if (player.Weapon != null)
        {
            Equip(player, player.Weapon.Level);
        }
        if (player.Chest != null)
        {
            Equip(player, player.Chest.Level);
        }
        if (player.Hat != null)
        {
            Equip(player, player.Hat.Level);
        }
        if (player.Shoe != null)
        {
            Equip(player, player.Shoe.Level);
        }
        if (player.Weapon != null && player.Chest != null && player.Hat != null && player.Shoe != null)
        {
            Equip(player, Config.Instance.SuitParam * player.EquipRate());
        }
        for (int i = 0; i < ArtifactList.Count; i++)
        {
            Equip n = ArtifactList[i];
            Equip(player, n.Level);
        }
    }

    /// <summary>
    /// Copies only positive values, so a zero or negative field leaves State unchanged. TeamDMG and
    /// TeamSpeed are not read here.
    /// </summary>
    public static void Equip(PlayerInfo player, EquipLevel level)
    {
        if (level.Damage > 0)
        {
            player.State.Damage += level.Damage;
        }
        if (level.DamageIncrease > 0)
        {
            player.State.DamageIncrease += level.DamageIncrease;
        }
        if (level.Crit > 0)
        {
            player.State.Crit += level.Crit;
        }
        if (level.CritDamage > 0)
        {
            player.State.CritDamage += level.CritDamage;
        }
        if (level.BossDMG > 0)
        {
            player.State.BossDMG += level.BossDMG;
        }
        if (level.SkillCD > 0)
        {
            player.State.SkillCD += level.SkillCD;
        }
        if (level.SkillDuring > 0)
        {
            player.State.SkillDuring += level.SkillDuring;
        }
        if (level.GoldIncrease > 0)
        {
            player.State.GoldIncrease += level.GoldIncrease;
        }
        if (level.ChipIncrease > 0)
        {
            player.State.ChipIncrease += level.ChipIncrease;
        }
        if (level.SoulIncrease > 0)
        {
            player.State.SoulIncrease += level.SoulIncrease;
        }
    }

    /// <summary>
    /// Hero owners are offset by one because 0 is the player and -1 is unworn; hero ID 2 matches
    /// Owner 3. Besides filling the slots, each matched piece's level is added to the hero's states
    /// at once through Equip.
    /// </summary>
    public static void MatchHero(HeroInfo hero)
    {
        hero.Chest = hero.Weapon = hero.Hat = hero.Shoe = null;
        int ownerID = hero.ID + 1;
        for (int i = 0; i < EquipsUsed.Count; i++)
        {
            Equip n = EquipsUsed[i];
            if (n.Owner == ownerID)
            {
                switch (n.Type)
                {
                    case EquipType.Weapon:
                        hero.Weapon = n;
                        Equip(hero, hero.Weapon.Level);
                        break;
                    case EquipType.Chest:
                        hero.Chest = n;
                        Equip(hero, hero.Chest.Level);
                        break;
                    case EquipType.Hat:
                        hero.Hat = n;
                        Equip(hero, hero.Hat.Level);
                        break;
                    case EquipType.Shoe:
                        hero.Shoe = n;
                        Equip(hero, hero.Shoe.Level);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Follows EquipPlayer's pattern for a hero, with the suit factor taken from EquipPercent and
    /// no artifacts.
    /// </summary>
    public static void EquipHero(HeroInfo hero)
    {
        if (hero.Weapon != null)
        {
            Equip(hero, hero.Weapon.Level);
        }
        if (hero.Chest != null)
        {
            Equip(hero, hero.Chest.Level);
        }
        if (hero.Hat != null)
        {
            Equip(hero, hero.Hat.Level);
        }
        if (hero.Shoe != null)
        {
            Equip(hero, hero.Shoe.Level);
        }
        if (hero.Weapon != null && hero.Chest != null && hero.Hat != null && hero.Shoe != null)
        {
            Equip(hero, Config.Instance.SuitParam * hero.EquipPercent());
        }
    }

    /// <summary>
    /// Hero gear feeds two targets: TeamDMG becomes HeroState.DamageIncrease, TeamSpeed becomes
    /// SpeedUp, and gold, soul and chip bonuses go to the hero's PlayerState. A level with TeamDMG
    /// 0.1 and GoldIncrease 0.05 adds 0.1 to HeroState.DamageIncrease and 0.05 to
    /// PlayerState.GoldIncrease. The level's DamageIncrease, Crit, CritDamage, SkillCD and
    /// SkillDuring are not read.
    /// </summary>
    public static void Equip(HeroInfo hero, EquipLevel level)
    {
        if (level.Damage > 0)
        {
            hero.HeroState.Damage += level.Damage;
        }
        if (level.TeamDMG > 0)
        {
            hero.HeroState.DamageIncrease += level.TeamDMG;
        }
        if (level.TeamSpeed > 0)
        {
            hero.HeroState.SpeedUp += level.TeamSpeed;
        }
        if (level.BossDMG > 0)
        {
            hero.HeroState.BossDMG += level.BossDMG;
        }
        if (level.GoldIncrease > 0)
        {
            hero.PlayerState.GoldIncrease += level.GoldIncrease;
        }
        if (level.SoulIncrease > 0)
        {
            hero.PlayerState.SoulIncrease += level.SoulIncrease;
        }
        if (level.ChipIncrease > 0)
        {
            hero.PlayerState.ChipIncrease += level.ChipIncrease;
        }
    }
}
