/*
 * Drives the game's Menu through a scripted player and checks both the saved user data and the
 * text the screens show. Each test body runs inside Fresh.Run, so every static starts anew. ToMenu
 * starts the game, lets the test edit the new save through its callback, marks the first guide
 * done and enters a name to reach Home. Play.Do sends commands such as click, wait, type, show and
 * scene and returns their text output, which Show and the assertions read. Tests of what is kept
 * get a folder from Play.NewFolder and pass it to two Fresh.Run calls: the first quits and the
 * second restarts from the same data.
 */
using System;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// UI paths end in '/', so a child name can be appended directly; Show trims the last '/'
    /// before sending the path.
    /// </summary>
    const string Home = "MainUI/Main/Home/";
    const string Player = "MainUI/Main/Player/";
    const string Role = Player + "Role/";
    const string Skills = Player + "ListPanel/SkillList/ScrollView/Center/";
    const string Bag = Player + "ListPanel/EquipList/ScrollView/Center/";
    const string Hero = "MainUI/Main/Hero/";
    const string Hero01 = Hero + "HeroList/ScrollView/Center/Hero01/";
    const string Team = "MainUI/Main/Team/";
    const string Item = "MainUI/Main/Equip/Item/";

    /// <summary>
    /// A new player who has done the first game's guide, on the Menu's Home; ready changes the new
    /// save before the managers load it.
    /// </summary>
    static void ToMenu(Action ready = null, string folder = null)
    {
        // A null folder is passed through as it is; only the tests that check saving across a
        // restart give one.
        Play.Start(folder);
        // Runs between Start and the first wait, so its edits land in the fresh save before any
        // frame lets the managers read it.
        if (ready != null) ready();
        Play.Do("wait 6");
        // Set after the managers have loaded, and before the name is confirmed.
        Data.User.FirstGameGuided = true;
        Play.Do("type LoadUI/Main/EnterName/PlayerName Ann", "click LoadUI/Main/EnterName/Btn_Yes", "wait 3");
    }

    /// <summary>
    /// Returns what the show command prints for the object and its children: lines such as
    /// "Role/Lv: Lv.2", with a bracketed name after a path, as in "Btn_LvUp [Btn_Lock]".
    /// </summary>
    static string Show(string path)
    {
        return Play.Do("show " + path.TrimEnd('/'));
    }

    static bool Shown(string path)
    {
        // activeInHierarchy is false when the object or any parent is inactive, so a closed panel
        // also hides every child checked here.
        return GameHost.Lookup(path).activeInHierarchy;
    }

    /// <summary>How many of the three item lists hold the item.</summary>
    static int Lists(Equip equip)
    {
        // The match uses == on the item. FindAll counts every match, so an item held twice in one
        // list, or in two lists, gives 2. The tests expect 1 while an item is held and 0 once it
        // is sold.
        int count = 0;
        foreach (var list in new[] { EquipManager.EquipsBag, EquipManager.EquipsUsed, EquipManager.ArtifactList })
        {
            count += list.FindAll(e => e == equip).Count;
        }
        return count;
    }

    [Fact]
    public void PlayerLevelUpSpendsGoldAndRaisesAttack()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            Data.User.Gold = 1000;
            // One level from DamageLv 0 costs 10 gold (1000 to 990) and takes attack to 7; the
            // screen shows the level as DamageLv + 1.
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Role + "Btn_LvUp");
            Assert.Equal(1, Data.User.DamageLv);
            Assert.Equal(990, Data.User.Gold);
            Assert.Equal(7, PlayerManager.Info.AD);
            string shown = Show(Role);
            Assert.Contains("Role/Lv: Lv.2", shown);
            Assert.Contains("Role/DMG: DGM:7", shown);
            Assert.Contains("Btn_LvUp/Param: +3 DMG", shown);
            Assert.Contains("Btn_LvUp/Cost: 13", shown);
            // 990 gold buys ten more levels (555.5) but not twenty.
            Assert.Contains("Btn_LvUp10/Cost: 555", shown);
            Assert.DoesNotContain("Btn_LvUp100", shown);

            Play.Do("click " + Role + "Btn_LvUp10");
            Assert.Equal(11, Data.User.DamageLv);
            // 990 - 555.5 leaves 434.5 after the ten-level button.
            Assert.Equal(434.5, Data.User.Gold, 2);

            Data.User.Gold = 5;
            // The short wait lets the button refresh its locked look once gold drops below the
            // cost of 13.
            Play.Do("wait 0.1");
            Assert.Contains("Btn_LvUp [Btn_Lock]", Show(Role));
            // A click on a locked button is refused with this message and changes neither the
            // level nor the gold.
            Assert.Equal("not clickable: " + Role + "Btn_LvUp\n", Play.Do("click " + Role + "Btn_LvUp"));
            Assert.Equal(11, Data.User.DamageLv);
            Assert.Equal(5, Data.User.Gold);
        });
    }

    [Fact]
    public void SkillsUnlockAtTheirLevelAndUpgradeThroughTheirTables()
    {
        Fresh.Run(() =>
        {
            ToMenu(() =>
            {
                Data.User.DamageLv = 19;
                // The third skill row is set to its last entry before the managers load.
                Data.User.SkillHex[2] = 10;
            });
            Data.User.Gold = 5000;
            Play.Do("click " + Home + "Btn_Player", "wait 1");
            string shown = Show(Skills);
            // Slash unlocks at level 10, the rage skill only at 25; the avatar is at its last entry.
            Assert.Contains("SkillItem(Clone)/Btn_LvUp [Btn_2]", shown);
            Assert.Contains("SkillItem(Clone)/Btn_LvUp/Cost: 550", shown);
            Assert.Contains("SkillItem(Clone)#2/Btn_LvUp [Btn_Lock]", shown);
            Assert.Contains("SkillItem(Clone)#3/Btn_Max/Text: " + Internation.GetProperty("TxtMaxLv"), shown);

            Play.Do("click " + Skills + "SkillItem(Clone)/Btn_LvUp");
            Assert.Equal(1, Data.User.SkillHex[0]);
            // 5000 - 550 = 4450.
            Assert.Equal(4450, Data.User.Gold);
            // After one level the player's first skill is the table's entry 1 itself, the same
            // object.
            Assert.Same(PlayerManager.Data.Level_Slash[1], PlayerManager.Info.Skills[0]);
            shown = Show(Skills + "SkillItem(Clone)");
            Assert.Contains("Icon/Lv: Lv.1", shown);
            Assert.Contains("Btn_LvUp/Param: " + string.Format(Internation.GetProperty("SkillParam-Skill_1"), 15f), shown);
            Assert.Contains("Btn_LvUp/Cost: 2.23K", shown);

            Play.Do("click " + Skills + "SkillItem(Clone)/Btn_LvUp", "wait 0.1");
            Assert.Equal(2, Data.User.SkillHex[0]);
            // The second level costs the 2.23K shown: 4450 - 2230 = 2220.
            Assert.Equal(2220, Data.User.Gold);
            // The third entry needs level 30.
            Assert.Contains("Btn_LvUp [Btn_Lock]", Show(Skills + "SkillItem(Clone)"));
        });
    }

    [Fact]
    public void HeroesUnlockLevelUpAndOpenTheirEquipment()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            // Equipment 101 at level 0 goes into the bag before the hero panel opens, so it shows
            // as Item01 there.
            EquipManager.EquipsBag.Add(EquipManager.GetEquip(101, 0));
            Data.User.Gold = 1000;
            Play.Do("click " + Home + "Btn_Hero", "wait 1");
            // Stage 1 unlocks the first hero only; the next shows the level that unlocks it.
            Assert.Equal(1, Data.User.HeroLevels[0]);
            Assert.Equal(0, Data.User.HeroLevels[1]);
            string shown = Show(Hero + "HeroList");
            Assert.Contains("Hero01/Info/Lv: Lv.1", shown);
            Assert.Contains("Hero01/Info/Btn_LvUp/Cost: 50", shown);
            Assert.Contains("Hero02/Lock/Lv: Lv." + HeroManager.All[1].LockLv, shown);

            Play.Do("click " + Hero01 + "Info/Btn_LvUp");
            Assert.Equal(2, Data.User.HeroLevels[0]);
            // The first hero's level-up costs 50: 1000 - 50 = 950.
            Assert.Equal(950, Data.User.Gold);
            // BuyEnable gives how many levels the current gold pays for, and the Max button must
            // buy exactly that many.
            int count = HeroManager.BuyEnable(0);
            Assert.Contains("Btn_LvUpMax/Count: x" + count, Show(Hero01 + "Info"));
            Play.Do("click " + Hero01 + "Info/Btn_LvUpMax");
            Assert.Equal(2 + count, Data.User.HeroLevels[0]);
            // The hero's base damage matches GetDPS called with one less than the stored level, 1
            // + count for a level of 2 + count.
            Assert.Equal(HeroManager.GetDPS(0, 1 + count), HeroManager.Heroes[0].DamageBase);
            Assert.Contains("Info/Lv: Lv." + (2 + count), Show(Hero01 + "Info"));

            // A player level-up after a new stage unlocks the next hero, and the list follows.
            Data.User.Level = HeroManager.All[1].LockLv;
            Data.User.Gold = 100;
            // The player's level-up (10 gold of the 100) is what unlocks the second hero, with
            // HeroLevels[1] going from 0 to 1.
            Play.Do("click " + Hero + "Btn_Close", "wait 1", "click " + Home + "Btn_Player", "wait 1", "click " + Role + "Btn_LvUp");
            Assert.Equal(1, Data.User.HeroLevels[1]);
            Play.Do("click " + Player + "ListPanel/Btn_Close", "wait 1", "click " + Home + "Btn_Hero", "wait 1");
            Assert.Contains("Hero02/Info/Lv: Lv.1", Show(Hero + "HeroList"));

            // The bag and the slots open the equipment panel for the chosen hero.
            double damage = HeroManager.Heroes[0].Damage;
            Play.Do("click " + Hero + "Equip/Bag/ScrollView/Center/Item01", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Equip sword = HeroManager.Heroes[0].Weapon;
            // At least the sword's 20 is added to the hero's damage.
            Assert.True(HeroManager.Heroes[0].Damage >= damage + 20);
            Assert.Equal(101, sword.ID);
            // The owner holds the hero's ID plus one; elsewhere 0 marks an item worn by the player
            // and -1 one in the bag.
            Assert.Equal(HeroManager.All[0].ID + 1, sword.Owner);
            Assert.Contains("Equips/Child0/Icon [Weapon1]", Show(Hero + "Equip"));
            Play.Do("click " + Hero + "Equip/Equips/Child0", "wait 1");
            Assert.True(Shown(Item + "Btn_Remove"));
            // Its level-up is priced by its own cost, 20 chips.
            Data.User.Chip = 10;
            // The wait's output is joined to Show only so that the wait runs first; C# evaluates
            // the two operands left to right.
            Assert.Contains("Btn_LvUp [Btn_Lock]", Play.Do("wait 0.1") + Show(Item));
            Data.User.Chip = 20;
            Play.Do("wait 0.1", "click " + Item + "Btn_LvUp", "wait 1", "click MainUI/Main/Equip/LevelUp/Panel/Btn_Yes");
            // The level-up spends all 20 chips and takes the sword from level 0 to 1.
            Assert.Equal((1, 0), (sword.Lv, Data.User.Chip));
        });
    }

    [Fact]
    public void TheTeamTakesUpToFiveHeroesAndFights()
    {
        Fresh.Run(() =>
        {
            ToMenu(() =>
            {
                // Six heroes are unlocked, one more than the team can take.
                for (int i = 0; i < 6; i++) Data.User.HeroLevels[i] = 1;
            });
            Play.Do("click " + Home + "LevelCircle", "wait 1");
            for (int i = 1; i <= 6; i++)
            {
                Play.Do("click " + Team + "HeroList/ScrollView/Center/TeamHero" + i, "wait 0.5");
            }
            // The sixth click is refused, and the team keeps the first five in the order they were
            // picked.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Data.User.HeroTeam);
            Assert.Contains("DPS/Value: ", Show(Team + "TeamList/Heros/TeamItem(Clone)#5"));

            // Out from the grid, then from the row.
            Play.Do("click " + Team + "HeroList/ScrollView/Center/TeamHero2", "wait 2");
            Play.Do("click " + Team + "TeamList/Heros/TeamItem(Clone)", "click " + Team + "TeamList/Heros/TeamItem(Clone)", "wait 2");
            // {0,1,2,3,4} loses index 1 through the grid and index 0 through the two clicks on the
            // first row, leaving {2,3,4}.
            Assert.Equal(new[] { 2, 3, 4 }, Data.User.HeroTeam);
            Assert.False(Shown(Team + "TeamList/Heros/TeamItem(Clone)"));
            double dps = HeroManager.TeamDPS();
            // The team's DPS is the sum of its members' DPS.
            Assert.Equal(HeroManager.Heroes[2].DPS() + HeroManager.Heroes[3].DPS() + HeroManager.Heroes[4].DPS(), dps);
            Assert.Contains("TeamList/DPS: DPS:" + GHTool.ShowDoubleInShortString(dps), Show(Team + "TeamList"));

            Play.Do("click " + Team + "Btn_Start", "wait 4");
            // scene prints the current scene's name; Btn_Start has moved to the battle.
            Assert.Equal("Game\n", Play.Do("scene"));
            HeroAI[] fighters = HeroManager.Instance.Players;
            // The heroes in battle keep the team's order.
            Assert.Equal(new[] { 2, 3, 4 }, Array.ConvertAll(fighters, ai => ai.Info.Index));
        });
    }

    [Fact]
    public void PlayerEquipmentIsWornLevelledSoldAndKept()
    {
        // The folder lives outside both runs, so the second one reads what the first saved.
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            ToMenu(null, dir);
            Data.User.Chip = 1000;
            EquipManager.EquipsBag.Add(EquipManager.GetEquip(101, 0));
            EquipManager.EquipsBag.Add(EquipManager.GetEquip(102, 3));
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Player + "ListPanel/Tab_Equipment", "wait 1");

            Play.Do("click " + Bag + "EquipItem(Clone)", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Assert.Equal(101, PlayerManager.Info.Weapon.ID);
            // Base attack 5 plus the sword's 20, raised by the sword's 5%: 25 × 1.05 = 26.25.
            Assert.Equal((5 + 20) * 1.05, PlayerManager.Info.AD, 4);
            // The second sword takes the slot and the first goes back to the bag.
            Play.Do("click " + Bag + "EquipItem(Clone)", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Assert.Equal(102, PlayerManager.Info.Weapon.ID);
            // The sword put back into the bag lands at its first place.
            Assert.Equal(101, EquipManager.EquipsBag[0].ID);
            Assert.Contains("Equips/Child0/Icon [Weapon2]", Show(Role));

            Play.Do("click " + Role + "Equips/Child0", "wait 1", "click " + Item + "Btn_LvUp", "wait 1");
            Play.Do("click MainUI/Main/Equip/LevelUp/Panel/Btn_Yes", "wait 1");
            // The fifth level is the last.
            Assert.Equal(4, PlayerManager.Info.Weapon.Lv);
            // Confirming the level-up raises the second sword to level 4 and spends 320 of the
            // 1000 chips.
            Assert.Equal(680, Data.User.Chip);
            // Attack becomes (5 + 1000) × 1.3 = 1306.5 at that level.
            Assert.Equal((5 + 1000) * 1.3, PlayerManager.Info.AD, 4);
            Assert.True(Shown(Item + "Btn_Max"));
            Assert.False(Shown(Item + "Btn_LvUp"));
            // At the last level LevelUp returns false and takes no chips.
            Assert.False(PlayerManager.Info.Weapon.LevelUp());
            Assert.Equal(680, Data.User.Chip);

            Play.Do("click " + Item + "Btn_Close", "wait 1", "click " + Bag + "EquipItem(Clone)", "wait 1");
            Play.Do("click " + Item + "Btn_Sell", "wait 1", "click MainUI/Main/Dialog/Panel/BtnYes", "wait 1");
            Assert.Empty(EquipManager.EquipsBag);
            // Selling the level-0 sword from the bag gives 10 chips: 680 + 10.
            Assert.Equal(690, Data.User.Chip);
            // quit closes the first run here; the second then checks the worn, levelled sword and
            // the empty bag.
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            // No callback, guide flag or name entry here: the save from the first run is loaded as
            // it is.
            Play.Start(dir);
            Play.Do("wait 8");
            Assert.Equal(102, PlayerManager.Info.Weapon.ID);
            Assert.Equal(4, PlayerManager.Info.Weapon.Lv);
            Assert.Empty(EquipManager.EquipsBag);
        }, folder);
    }

    [Fact]
    public void ArtifactsLevelUpForChipsAndCountInTheTotals()
    {
        Fresh.Run(() =>
        {
            // Data.Equip takes an ID, a level and an owner; -1 puts artifact 501 at level 0
            // outside every wearer.
            ToMenu(() => Data.User.Equips.Add(new Data.Equip(501, 0, -1)));
            Data.User.Chip = 100;
            // The artifact at level 0 gives a 10% gold increase, 15% at level 1.
            Assert.Equal(0.1f, GlobalState.PlayerState.GoldIncrease);
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Player + "ListPanel/Tab_Artifact", "wait 1");
            string row = Player + "ListPanel/ArtifactList/ScrollView/Center/ArtifactItem(Clone)/";
            Assert.Contains("Btn_LvUp/Cost: 40", Show(row));
            Play.Do("click " + row + "Btn_LvUp", "wait 0.1");
            // The level costs the 40 shown: 100 - 40 = 60.
            Assert.Equal(60, Data.User.Chip);
            Assert.Equal(1, EquipManager.ArtifactList[0].Lv);
            Assert.Equal(0.15f, GlobalState.PlayerState.GoldIncrease);
            string shown = Show(row);
            // As with the player, the row shows the stored level plus one.
            Assert.Contains("Icon/Lv: Lv.2", shown);
            // 60 chips do not pay the next 80.
            Assert.Contains("Btn_LvUp [Btn_Lock]", shown);
        });
    }

    [Fact]
    public void EvolutionGrantsItsRewardsAndResetsTheRun()
    {
        Fresh.Run(() =>
        {
            ToMenu(() =>
            {
                // The run is set well along: player levels, a skill, a hero in the team, a sword
                // worn by the player (owner 0) and an artifact at level 2.
                Data.User.DamageLv = 79;
                Data.User.Level = 40;
                Data.User.SkillHex[0] = 3;
                Data.User.HeroLevels[0] = 10;
                Data.User.HeroTeam.Add(0);
                Data.User.Equips.Add(new Data.Equip(101, 0, 0));
                Data.User.Equips.Add(new Data.Equip(501, 2, -1));
            });
            Data.User.Gold = 1000;
            // The seventh skill row's level-up opens the evolution prompt instead of buying a
            // level.
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Skills + "SkillItem(Clone)#7/Btn_LvUp", "wait 1");
            Assert.True(Shown(Player + "Evolute"));
            // Confirming reloads the Menu, checked right after through the scene command.
            Play.Do("click " + Player + "Evolute/Panel/BtnYes", "wait 3");

            Assert.Equal("Menu\n", Play.Do("scene"));
            Data.UserInfo user = Data.User;
            Assert.Equal(1, user.EvolutionLv);
            // The first evolution grants 100 chips and 50 diamonds.
            Assert.Equal((100, 50), (user.Chip, user.Diamond));
            Assert.Equal((1, 0, 0.0), (user.Level, user.DamageLv, user.Gold));
            // Skills and hero levels are zeroed with their lengths kept, 7 and 20.
            Assert.Equal(new int[7], user.SkillHex);
            Assert.Equal(new int[20], user.HeroLevels);
            Assert.Null(PlayerManager.Info.Weapon);
            // The worn sword goes back into the bag while the artifact keeps its level 2.
            Assert.Equal(101, EquipManager.EquipsBag[0].ID);
            Assert.Equal(2, EquipManager.ArtifactList[0].Lv);
            // The first evolution adds half the base attack.
            Assert.Equal(7.5, PlayerManager.Info.AD);
            Play.Do("click " + Home + "Btn_Player", "wait 1");
            Assert.Contains("Role/Lv: Lv.1", Show(Role));
            // Only the first evolution marker is shown after one evolution.
            Assert.True(Shown(Role + "Evolute/Child0"));
            Assert.False(Shown(Role + "Evolute/Child1"));
        });
    }

    [Fact]
    public void BadgesShowNewItemsUntilTheirTabIsOpened()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            // As a battle drop leaves them.
            Data.User.HasNewEquip = true;
            Data.User.HasNewSkill = true;
            // The wait lets the badges pick up the two new flags.
            Play.Do("wait 0.1");
            Assert.True(Shown(Home + "Btn_Player/Notice"));
            Play.Do("click " + Home + "Btn_Player", "wait 1");
            Assert.True(Shown(Player + "ListPanel/Tab_Equipment/Notice"));
            Assert.True(Shown(Player + "ListPanel/Tab_Artifact/Notice"));

            Play.Do("click " + Player + "ListPanel/Tab_Equipment", "wait 0.1");
            // Opening the equipment tab clears its flag and badge.
            Assert.False(Data.User.HasNewEquip);
            Assert.False(Shown(Player + "ListPanel/Tab_Equipment/Notice"));
            Play.Do("click " + Player + "ListPanel/Btn_Close", "wait 1");
            // The Home badge stays while the other flag is still set.
            Assert.True(Shown(Home + "Btn_Player/Notice"));

            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Player + "ListPanel/Tab_Artifact", "wait 0.1");
            Assert.False(Shown(Player + "ListPanel/Tab_Artifact/Notice"));
            Play.Do("click " + Player + "ListPanel/Btn_Close", "wait 1");
            // With both tabs opened, the Home badge goes off too.
            Assert.False(Shown(Home + "Btn_Player/Notice"));
        });
    }

    [Fact]
    public void PlayerLevelCostsGrowPastTheTable()
    {
        Fresh.Run(() =>
        {
            // The table holds ten levels; the tenth costs 110, each later one 1.15 times more.
            ToMenu(() => Data.User.DamageLv = 9);
            Data.User.Gold = 1000;
            Play.Do("click " + Home + "Btn_Player", "wait 1");
            double gold = 1000;
            for (int i = 0; i < 3; i++)
            {
                Play.Do("click " + Role + "Btn_LvUp");
                // The three costs are 110, 126.5 and 145.475, so gold falls to 890, 763.5 and
                // 618.025.
                gold -= 110 * Math.Pow(1.15, i);
                Assert.Equal(gold, Data.User.Gold, 2);
            }
            Assert.Equal(12, Data.User.DamageLv);
            // The next cost is 110 × 1.15³ ≈ 167.29, shown as 167.
            Assert.Contains("Btn_LvUp/Cost: 167", Show(Role));
            // Attack grows the same way: 52 at the last entry, 1.1 times more for each level past it.
            Assert.Equal(52 * Math.Pow(1.1, 3), PlayerManager.Info.AD, 2);
        });
    }

    [Fact]
    public void HeroLevelsBoughtAreTheLevelsShownAndCharged()
    {
        Fresh.Run(() =>
        {
            // Level 3 of the first hero is two levels before the end of its five-level table.
            ToMenu(() => Data.User.HeroLevels[0] = 3);
            Data.User.Gold = 1000;
            Play.Do("click " + Home + "Btn_Hero", "wait 1");
            int count = HeroManager.BuyEnable(0);
            // GetCostIncrease gives the total price of that many levels from the current one.
            double cost = HeroManager.GetCostIncrease(0, count);
            Assert.InRange(cost, 0, 1000);
            // count is the largest number of levels the 1000 gold pays for: one more would cost
            // too much.
            Assert.True(HeroManager.GetCostIncrease(0, count + 1) > 1000);
            string shown = Show(Hero01 + "Info");
            // The single level-up button shows the next level's price of 67.
            Assert.Contains("Btn_LvUp/Cost: 67", shown);
            Assert.Contains("Btn_LvUpMax/Count: x" + count, shown);
            Assert.Contains("Btn_LvUpMax/Cost: " + GHTool.ShowDoubleInShortString(cost), shown);

            Play.Do("click " + Hero01 + "Info/Btn_LvUpMax");
            Assert.Equal(3 + count, Data.User.HeroLevels[0]);
            // The Max button charges exactly the total it showed.
            Assert.Equal(1000 - cost, Data.User.Gold, 6);
            Assert.Equal(0, HeroManager.BuyEnable(0));
            // With nothing left to afford, a one-level HeroUp fails.
            Assert.False(HeroManager.HeroUp(0, 1));
        });
    }

    [Fact]
    public void EquipRemoveAndSellKeepEachItemInOneList()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            // The first hero is unlocked before loading so the hero panel can dress it.
            ToMenu(() => Data.User.HeroLevels[0] = 1, dir);
            Equip hat = EquipManager.GetEquip(301, 0);
            Equip shoe = EquipManager.GetEquip(401, 0);
            // The bag starts as [hat, shoe], so the first bag row is the hat.
            EquipManager.EquipsBag.AddRange(new[] { hat, shoe });
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Player + "ListPanel/Tab_Equipment", "wait 1");
            Play.Do("click " + Bag + "EquipItem(Clone)", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Assert.Equal(1, Lists(hat));
            Assert.Contains(hat, EquipManager.EquipsUsed);
            Play.Do("click " + Role + "Equips/Child3", "wait 1", "click " + Item + "Btn_Remove", "wait 1");
            // Taking the hat off moves it from the worn list back to the bag, still in one list
            // only.
            Assert.Equal(1, Lists(hat));
            Assert.Contains(hat, EquipManager.EquipsBag);

            // The shoe, worn by the first hero, is taken off (unowned), worn again and sold from its slot.
            Play.Do("click " + Player + "ListPanel/Btn_Close", "wait 1", "click " + Home + "Btn_Hero", "wait 1");
            Play.Do("click " + Hero + "Equip/Bag/ScrollView/Center/Item01", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Assert.Same(shoe, HeroManager.Heroes[0].Shoe);
            Assert.Equal(1, Lists(shoe));
            Play.Do("click " + Hero + "Equip/Equips/Child3", "wait 1", "click " + Item + "Btn_Remove", "wait 1");
            // Taken off a hero, the shoe goes back to owner -1.
            Assert.Equal(-1, shoe.Owner);
            Play.Do("click " + Hero + "Equip/Bag/ScrollView/Center/Item02", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            Play.Do("click " + Hero + "Equip/Equips/Child3", "wait 1", "click " + Item + "Btn_Sell", "wait 1");
            Play.Do("click MainUI/Main/Dialog/Panel/BtnYes", "wait 1");
            // Selling from a hero's slot removes the shoe from every list and empties the slot.
            Assert.Equal(0, Lists(shoe));
            Assert.Null(HeroManager.Heroes[0].Shoe);
            // The sale gives 10 chips.
            Assert.Equal(10, Data.User.Chip);
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            // The removed hat is back in the bag after a restart, the sold shoe gone.
            Play.Start(dir);
            Play.Do("wait 8");
            // After the restart only the hat remains; the sold shoe is gone from the saved data.
            Assert.Equal(new[] { 301 }, EquipManager.EquipsBag.ConvertAll(e => e.ID));
            Assert.Empty(EquipManager.EquipsUsed);
            Assert.Null(PlayerManager.Info.Hat);
        }, folder);
    }

    [Fact]
    public void TheSuitBonusNeedsAllFourSlots()
    {
        Fresh.Run(() =>
        {
            ToMenu(() =>
            {
                // Three pieces at level 0 are worn by the player (owner 0); the fourth, the shoe,
                // stays in the bag.
                foreach (int id in new[] { 101, 201, 301 }) Data.User.Equips.Add(new Data.Equip(id, 0, 0));
                Data.User.Equips.Add(new Data.Equip(401, 0, -1));
            });
            // Three pieces: only the sword's 5%.
            Assert.Equal(0.05f, PlayerManager.Info.State.DamageIncrease, 5);
            Play.Do("click " + Home + "Btn_Player", "wait 1", "click " + Player + "ListPanel/Tab_Equipment", "wait 1");
            Play.Do("click " + Bag + "EquipItem(Clone)", "wait 1", "click " + Item + "Btn_Equip", "wait 1");
            // Four level-0 pieces make a suit at a fifth of its full 50%.
            Assert.Equal(0.15f, PlayerManager.Info.State.DamageIncrease, 5);
            Play.Do("click " + Role + "Equips/Child0", "wait 1", "click " + Item + "Btn_Remove", "wait 1");
            // Taking the sword off drops both its own 5% and the suit bonus, leaving 0.
            Assert.Equal(0f, PlayerManager.Info.State.DamageIncrease, 5);
        });
    }
}
