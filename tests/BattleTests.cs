/*
 * Exercises battle play end to end by driving the game with text commands through Play.Do and
 * checking the game's state and the text the commands return. Each test runs in Fresh.Run; tests
 * that need a save run it twice with one folder from Play.NewFolder, the first run building a
 * player and quitting and the second starting from that folder. Tests often set the state directly
 * (Data.User, PlayerManager.Info, LevelManager fields) to reach a case quickly, then use taps,
 * clicks and waits in game seconds to act. The helpers tap until a stage ends, turn a world point
 * into a screen tap and wait for the fairy.
 */
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Path prefix under the main UI; joined with a child path such as Team/Btn_Start to name
    /// objects for lookups and commands.
    /// </summary>
    const string UI = "MainUI/Main/";

    /// <summary>Taps the battle area until the stage changes (or count taps), 0.1 s apart.</summary>
    static void TapOut(int count = 200)
    {
        // The stage number is read once; the loop ends when it changes or after count taps, so the
        // default bounds a call at 200 taps or 20 game seconds, and TapOut(8) makes just eight
        // taps on a stage that doesn't end.
        int stage = LevelManager.LevelNumber;
        for (int i = 0; i < count && LevelManager.LevelNumber == stage; i++)
        {
            Play.Do("tap 640 300", "wait 0.1");
        }
    }

    /// <summary>A tap on the screen point over a world point (the camera shows 10 units high).</summary>
    static string TapAt(Vector3 world)
    {
        // With 5 units from the centre to the top, the half width is 5 * 1280 / 720, about 8.89
        // units on a 1280 x 720 screen; each axis maps minus half to plus half onto 0 to the
        // screen size, so world (0, 0) gives (640, 360) and world (4.44, 2.5) gives (960, 540).
        float x = (world.x / (5f * 1280 / 720) + 1) / 2 * 1280, y = (world.y / 5f + 1) / 2 * 720;
        // The invariant culture writes the numbers with a dot on any machine.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", x, y);
    }

    /// <summary>Waits up to 41 s for the fairy to fly in.</summary>
    static GameObject NextFairy()
    {
        GameObject fairy = null;
        // Polls once per game second, looking the object up anew each time, and stops as soon as
        // it exists and is active; 41 tries cover the 40 s the fairy may take plus the first wait.
        for (int i = 0; i < 41 && (fairy == null || !fairy.activeSelf); i++)
        {
            Play.Do("wait 1");
            fairy = GameHost.Lookup("Fairy(Clone)");
        }
        Assert.True(fairy.activeSelf);
        return fairy;
    }

    static float Hp()
    {
        // Dereferences EnemyCurrent, so callers use it only while an enemy is present; the float
        // lets asserts compare with values such as 150 - 7.5f.
        return (float)LevelManager.Instance.EnemyCurrent.HP;
    }

    [Fact]
    public void TheCentredStageOnHomeStartsFromTeamAndLaterOnesAreLocked()
    {
        // The first run stores a player at level 3 and quits, so the second builds the home screen
        // from that save.
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            Play.NewPlayer(dir);
            Data.User.Level = 3;
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            Play.Do("wait 8");
            const string list = UI + "Home/LevelList/ScrollView";
            // After the 8 s wait the list must have settled at x -300, the position expected for
            // the centred stage 3.
            Assert.Equal(-300, GameHost.Lookup(list).transform.localPosition.x);
            // Stage 4 is past Level + LayerMax: grey, out of the centred list, no collider.
            GameObject locked = GameHost.Lookup(list + "/Level004");
            Assert.Equal(ColorTool.Gray, locked.transform.GetChild(0).GetComponent<UILabel>().color);
            // Pressing and releasing the locked entry must leave the Team panel closed.
            Play.Do("press " + list + "/Level004", "release " + list + "/Level004", "wait 1");
            Assert.False(GameHost.Lookup(UI + "Team").activeSelf);

            // Stage 3 sits under Center; pressing it sets LevelNumber to 3 and opens Team.
            Play.Do("press " + list + "/Center/Level003", "release " + list + "/Center/Level003", "wait 1");
            Assert.Equal(3, LevelManager.LevelNumber);
            Assert.True(GameHost.Lookup(UI + "Team").activeSelf);
            // Btn_Start leads to the Game scene within 4 s, whose title is the TxtStage format
            // filled with 3.
            Play.Do("click " + UI + "Team/Btn_Start", "wait 4");
            Assert.Equal("Game\n", Play.Do("scene"));
            Assert.Contains("SceneName: " + string.Format(Internation.GetProperty("TxtStage"), 3), Play.Do("show " + UI + "SceneName"));
        }, folder);
    }

    [Fact]
    public void TapsKillTheEnemiesAndTheBossPassesTheStage()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            // A new player's first tap deals 5, leaving 15 of the first enemy's 20 HP.
            string shown = Play.Do("tap 640 300", "wait 0.1", "show MainUI/Main");
            Assert.Contains("Hurt/0: 5", shown);
            Assert.Contains("EnemyHP/Value: 15", shown);
            TapOut();
            Data.Stat stats = GameStat.Stats;
            // Nine kills in all, one of them the boss; the stage end raises the level to 2, the
            // first hero to level 1 and puts equip 101 in the bag.
            Assert.Equal(9, stats.KillEnemy);
            Assert.Equal(1, stats.KillBoss);
            Assert.Equal(2, Data.User.Level);
            Assert.Equal(1, Data.User.HeroLevels[0]);
            Assert.Equal(101, EquipManager.EquipsBag[0].ID);
            Assert.True(Data.User.HasNewEquip);
            // The coins land, wait and fly to the counter: 8 enemies' gold and the boss's.
            Play.Do("wait 6");
            // Eight enemies at 3 gold each give 24, plus the boss's 40: 64, which GoldCount
            // matches.
            Assert.Equal(8 * 3 + 40, Data.User.Gold);
            Assert.Equal(Data.User.Gold, stats.GoldCount);
            shown = Play.Do("show MainUI/Main");
            // Stage 2 starts at 0 of its 8 enemies, now with 30 HP each instead of 20.
            Assert.Contains("Stage/Progress: 0/8", shown);
            Assert.Contains("EnemyHP/Value: 30", shown);
        });
    }

    [Fact]
    public void HeroesOfTheTeamAttackAndShellsHitWhereTheyLand()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            Play.NewPlayer(dir);
            // Set before the quit so that the second run loads a team of the first two heroes,
            // both at level 1, with skill slot 4, which Skill4 below uses.
            Data.User.HeroLevels[0] = Data.User.HeroLevels[1] = 1;
            Data.User.HeroTeam.AddRange(new[] { 0, 1 });
            Data.User.UnlockHeroGuided = true;
            Data.User.SkillHex[4] = 1;
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            Play.Do("wait 8", "click " + UI + "Home/LevelCircle", "wait 1", "click " + UI + "Team/Btn_Start", "wait 4");
            HeroAI[] heroes = HeroManager.Instance.Players;
            Assert.Equal(2, heroes.Length);
            Assert.Equal(PrefabKey.Shell.Shell_LieMoRen, heroes[1].Shell);
            // The thrower's shell flies to the enemy and hits as it reaches its body.
            GameObject shell = GameHost.Lookup("Shell_LieMoRen(Clone)");
            while (!shell.activeSelf || LevelManager.Instance.EnemyCurrent == null || Hp() < 20) Play.Do("wait 0.03");
            float hp = Hp();
            while (shell.activeSelf) Play.Do("wait 0.03");
            // The axe's strike of the same beat lands meanwhile.
            Assert.Equal(hp - heroes[0].Info.Damage - heroes[1].Info.Damage, Hp(), 3);
            GameObject hit = GameHost.Lookup("Hit_LieMoRen(Clone)");
            // The hit effect shows at x past 0.8, where the shell came down.
            Assert.True(hit.activeSelf && hit.transform.position.x > 0.8f);
            Play.Do("wait 6");
            Assert.True(GameStat.Stats.KillEnemy > 0);
            // Hero attacks are not counted as taps, so Click stays 0.
            Assert.Equal(0, GameStat.Stats.Click);

            // SpeedUp: they strike 1.5 times as often for 15 s, then as before.
            HeroInfo axe = heroes[0].Info;
            Play.Do("click " + UI + "SkillBar/Skill4", "wait 0.1");
            // During is divided by 1.5, so a During_Default of 1.5 s becomes 1 s; after 15 s it is
            // back exactly.
            Assert.Equal(axe.During_Default / 1.5f, axe.During, 4);
            Play.Do("wait 15");
            Assert.Equal(axe.During_Default, axe.During);
        }, folder);
    }

    [Fact]
    public void TheFairyComesAndATapOnItOpensAChest()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            GameObject fairy = NextFairy();
            Play.Do("wait 1");
            // TapAt turns the fairy's world position at this moment into the screen tap that hits
            // it.
            Play.Do(TapAt(fairy.transform.position), "wait 0.2");
            Assert.False(fairy.activeSelf);
            // The fairy tap counts once as FairyClick and once as Click.
            Assert.Equal(1, GameStat.Stats.FairyClick);
            Assert.Equal(1, GameStat.Stats.Click);
            string prize = GameHost.Lookup("Chest(Clone)/Value").GetComponent<UILabel>().text;
            // The chest's prize is the Skill_2 skill, which doubles AD from 5 to 10 until the 11 s
            // wait is over, when the chest is hidden too.
            Assert.Equal(Internation.GetProperty("SkillName-Skill_2"), prize);
            Assert.Equal(10, PlayerManager.Info.AD);
            Play.Do("wait 11");
            Assert.Equal(5, PlayerManager.Info.AD);
            Assert.False(GameHost.Lookup("Chest(Clone)").activeSelf);
            // The hit set the timer again: the next fairy comes within 40 s.
            Assert.Equal(fairy, NextFairy());
        });
    }

    [Fact]
    public void SkillsActFromTheSkillBarAndTheirCooldownsBlockReuse()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            for (int i = 0; i < 6; i++) Data.User.SkillHex[i] = 1;
            PlayerInfo player = PlayerManager.Info;
            // Slash: AD x 10 at its event half way.
            Play.Do("wait 0.1", "click " + UI + "SkillBar/Skill0", "wait 1");
            Assert.Equal(1, GameStat.Stats.KillEnemy);
            Assert.Equal("not clickable: " + UI + "SkillBar/Skill0\n", Play.Do("click " + UI + "SkillBar/Skill0"));
            Assert.Contains("Skill0/Time: 29", Play.Do("show " + UI + "SkillBar/Skill0"));
            Play.Do("click " + UI + "SkillBar/Skill1", "click " + UI + "SkillBar/Skill3", "click " + UI + "SkillBar/Skill5", "click " + UI + "SkillBar/Skill2", "wait 0.1");
            // With skills 1, 2, 3 and 5 on, AD, Crit and CritDamage rise from the base 5, 5 and 1
            // that the last test sees, and the avatar appears.
            Assert.Equal(7.5, player.AD);
            Assert.Equal(18, player.Crit);
            Assert.Equal(2, player.CritDamage);
            Assert.True(AvatarAI.Instance.gameObject.activeSelf);
            Play.Do("wait 2");
            Assert.True(GameStat.Stats.KillEnemy > 1);
            // The kills come without taps, so Click stays 0.
            Assert.Equal(0, GameStat.Stats.Click);

            // The description pauses the battle until it is closed.
            string shown = Play.Do("click " + UI + "SkillBar/Skill1/Btn_Desc", "wait 1", "show " + UI + "Desc");
            Assert.Contains("Desc: " + string.Format(Internation.GetProperty("SkillDesc-Skill_2"), 0.5f, 10f), shown);
            // While the description is open GamePlay is false; closing it sets it back.
            Assert.False(LevelManager.Instance.GamePlay);
            Play.Do("click " + UI + "Desc/Gold/Btn_Close", "wait 1");
            Assert.True(LevelManager.Instance.GamePlay);
        });
    }

    [Fact]
    public void SoulsFillTheGaugeThatLetsSuperAttackAndOneKillGo()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            LevelManager mgr = LevelManager.Instance;
            // With an empty gauge Skill7 is refused.
            Assert.Equal("not clickable: " + UI + "SkillBar/Skill7\n", Play.Do("click " + UI + "SkillBar/Skill7"));
            // Each kill drops a soul that flies to the gauge; the stage's 9 and one more fill it.
            TapOut();
            TapOut(8);
            Play.Do("wait 1");
            // Extra kills from TapOut(8) don't raise the gauge past SoulMax, shown as 10/10.
            Assert.Equal(LevelManager.SoulMax, mgr.Soul);
            Assert.Contains("Soul/Value: 10/10", Play.Do("show " + UI + "SkillBar/Soul"));
            int kills = GameStat.Stats.KillEnemy;
            // With EnemyIndex at EnemyCount the enemy after this kill is the boss, on which the
            // SuperAttack part below acts.
            mgr.EnemyIndex = mgr.Level.EnemyCount;
            Play.Do("click " + UI + "SkillBar/Skill7", "wait 0.1");
            // Skill7 kills the current enemy at once, counts one OneKill and empties the gauge.
            Assert.Equal(kills + 1, GameStat.Stats.KillEnemy);
            Assert.Equal(1, GameStat.Stats.OneKill);
            Assert.Equal(0, mgr.Soul);

            // SuperAttack on the boss: held, the button attacks 10 times a second; taps do nothing.
            mgr.Soul = LevelManager.SoulMax;
            PlayerManager.Info.Crit = 0;
            Play.Do("wait 1", "click " + UI + "SkillBar/Skill6", "wait 0.1");
            double damage = GameStat.Stats.AttackCount;
            int clicks = GameStat.Stats.Click;
            Play.Do("tap 640 300", "hold", "wait 1", "unhold", "wait 1");
            // Held 1 s at ten attacks a second, each dealing 5 with crits off: 10 x 5 = 50 added
            // to AttackCount, while the tap adds nothing to Click.
            Assert.Equal(10 * 5, GameStat.Stats.AttackCount - damage);
            Assert.Equal(clicks, GameStat.Stats.Click);

            // The rage ends while the button is held; the next one waits for a new hold.
            Play.Do("hold", "wait 0.5");
            // KeepTime cut to 0.1 s ends the rage during this hold; after the release and a
            // refilled gauge, Skill6 with no new hold adds no damage in 1 s.
            PlayerManager.Info.Skills[6].KeepTime = 0.1f;
            Play.Do("wait 0.5", "unhold", "wait 0.5");
            mgr.Soul = LevelManager.SoulMax;
            damage = GameStat.Stats.AttackCount;
            Play.Do("wait 0.1", "click " + UI + "SkillBar/Skill6", "wait 1");
            Assert.Equal(damage, GameStat.Stats.AttackCount);
        });
    }

    [Fact]
    public void PauseStopsTimeUntilClosedAndHomeLeavesTheStage()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            Play.Do("click " + UI + "Btn_Pause", "wait 1");
            // Pause sets timeScale to 0, so the tap below deals no damage and HP stays 20.
            Assert.Equal(0, Time.timeScale);
            Play.Do("tap 640 300", "wait 1");
            Assert.Equal(20, Hp());
            Assert.Contains("Btn_Music [Btn_Music]", Play.Do("click " + UI + "Menu/Border/Btn_Music", "show " + UI + "Menu"));
            // A single click on Btn_Music leaves both MusicActive and EffectActive false.
            Assert.False(Data.DataCenter.Setting.MusicActive || Data.DataCenter.Setting.EffectActive);
            Play.Do("click " + UI + "Menu/Border/Btn_Close", "wait 1");
            Assert.Equal(1, Time.timeScale);
            Assert.False(GameHost.Lookup(UI + "Menu").activeSelf);
            Play.Do("tap 640 300", "wait 0.1");
            // After close, timeScale is 1 again and a tap takes 5: 20 to 15.
            Assert.Equal(15, Hp());

            Play.Do("click " + UI + "Btn_Pause", "wait 1", "click " + UI + "Menu/Border/Btn_Home", "wait 0.1");
            // Btn_Home ends GamePlay at once; the Menu scene follows within 4 s.
            Assert.False(LevelManager.Instance.GamePlay);
            Play.Do("wait 4");
            Assert.Equal("Menu\n", Play.Do("scene"));
        });
    }

    [Fact]
    public void TheDebugOverlayScalesTimeAttacksCritsResetsAndClearsTheSave()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            string shown = Play.Do("click " + UI + "SceneName", "wait 1", "show " + UI + "Debug");
            Assert.Contains("FPS: FPS:30.0", shown);
            UIScrollBar slider = GameHost.Lookup(UI + "Debug/TimeScale").GetComponent<UIScrollBar>();
            // Slider 0.4 gives timeScale 2 and 0.2 gives 1, so the later waits run at normal
            // speed.
            slider.value = 0.4f;
            Assert.Equal(2, Time.timeScale);
            slider.value = 0.2f;
            Assert.Equal(1, Time.timeScale);

            // Auto attack: a hit every 0.1 s, taps off.
            Play.Do("click " + UI + "Debug/AutoAttack", "tap 640 300", "wait 0.3");
            // 0.3 s at one hit each 0.1 s, 5 damage a hit: 3 x 5 = 15, and the tap is not counted.
            Assert.Equal(3 * 5, GameStat.Stats.AttackCount);
            Assert.Equal(0, GameStat.Stats.Click);
            Play.Do("click " + UI + "Debug/AutoAttack", "wait 1");
            double damage = GameStat.Stats.AttackCount;
            Play.Do("wait 1", "click " + UI + "Debug/CritFull", "tap 640 300", "wait 0.1");
            // With full crit a tap deals 5 plus 5 x CritDamage: 10 when CritDamage is 1.
            Assert.Equal(damage + 5 + 5 * PlayerManager.Info.CritDamage, GameStat.Stats.AttackCount);

            Data.User.SkillHex[0] = 1;
            Play.Do("wait 0.1", "click " + UI + "SkillBar/Skill0", "wait 1", "click " + UI + "Debug/ResetSkill", "wait 0.1");
            // ResetSkill clears Skill0's cooldown, so the click now returns empty text instead of
            // not clickable.
            Assert.Equal("", Play.Do("click " + UI + "SkillBar/Skill0"));
            Play.Do("click " + UI + "Debug/CreateFairy", "wait 0.1");
            Assert.True(GameHost.Lookup("Fairy(Clone)").activeSelf);

            // As a save past its first rebirth has it: the new game starts without its bonus.
            EvolutionManager.EvolutionNow = EvolutionManager.GetEvolution(0);
            Play.Do("click " + UI + "Debug/ClearData", "wait 6");
            // ClearData returns to the Load scene within 6 s with an empty name and zeroed stats.
            Assert.Equal("Load\n", Play.Do("scene"));
            Assert.Contains("PlayerName (input)", Play.Do("show LoadUI/Main/EnterName"));
            Assert.Equal("", Data.User.Name);
            Assert.Equal(0, GameStat.Stats.AttackCount);
            Play.Do("type LoadUI/Main/EnterName/PlayerName Bo", "click LoadUI/Main/EnterName/Btn_Yes", "wait 3");
            // After a new name, the overlay's state shows damage 5, the base tap damage.
            Assert.Contains("伤害:5\n", Play.Do("click " + UI + "SceneName", "wait 1", "show " + UI + "Debug/State"));
        });
    }

    [Fact]
    public void CritsAddCritDamageAndBossesTakeTheBossBonus()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            PlayerInfo player = PlayerManager.Info;
            // No crit by chance; then every tap crits (the overlay's full crit).
            player.Crit = 0;
            player.BossDamage = 0.5f;
            Play.Do("tap 640 300", "wait 0.1");
            // Crit 0 on a normal enemy: BossDamage doesn't apply, 20 - 5 = 15.
            Assert.Equal(15, Hp());
            LevelManager.Instance.EnemyIndex = LevelManager.Instance.Level.EnemyCount;
            // Three more taps of 5 finish the 15 HP left, and with EnemyIndex at EnemyCount the
            // boss follows.
            Play.Do("tap 640 300", "wait 0.1", "tap 640 300", "wait 0.1", "tap 640 300", "wait 1");
            Assert.Equal(EnemyType.Boss, LevelManager.Instance.EnemyCurrent.Type);
            Play.Do("tap 640 300", "wait 0.1");
            // The boss takes 5 x (1 + 0.5) = 7.5 of its 150.
            Assert.Equal(150 - 7.5f, Hp());
            player.Crit = 5;
            Play.Do("click " + UI + "SceneName", "click " + UI + "Debug/CritFull", "tap 640 300", "wait 0.1");
            // A full crit deals (5 + 5 x 1) x 1.5 = 15, leaving 150 - 7.5 - 15 = 127.5.
            Assert.Equal(150 - 7.5f - (5 + 5 * 1) * 1.5f, Hp());
        });
    }

    [Fact]
    public void TapDamageAndItsCostGrowPastTheTable()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            // Level 10 is the table's last row (damage 52, cost 110); each level past it costs
            // x 1.15 more and hits x 1.1 harder.
            Data.User.DamageLv = 9;
            double cost = PlayerManager.ComputeMultipleGold(3);
            // From level 9, three levels cost 110, 126.5 and 145.475: 381.975 in all.
            Assert.Equal(110 * (1 + 1.15 + 1.15 * 1.15), cost, 3);
            Data.User.Gold = cost + 1;
            // Gold of cost + 1 buys exactly three levels; a fourth would need 110 x 1.15 x 1.15 x
            // 1.15, about 167.3, more.
            Assert.Equal(3, PlayerManager.GetMaxLvCanLvUp());
            Assert.True(PlayerManager.LevelUpProperty(3));
            Assert.Equal(12, Data.User.DamageLv);
            Assert.Equal(1, Data.User.Gold, 6);
            // Level 12 is two past the table's last row... three steps of 1.1 from 52: 52 x 1.331
            // = 69.212.
            Assert.Equal(52 * 1.1 * 1.1 * 1.1, PlayerManager.Info.AD, 3);
        });
    }

    [Fact]
    public void StagesPastTheTableRepeatItsRowsWithGrowingHpAndGold()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            LevelInfo last = LevelManager.LevelList[4], row = LevelManager.LevelList[1];
            LevelInfo seventh = LevelManager.LoadLevel(6);
            // LoadLevel takes a zero-based index: index 6, stage 7, is two past index 4, so HP
            // grows by 1.25 twice and boss gold by 1.2 twice, while the boss comes from row 1.
            Assert.Equal(last.EnemyHP * 1.25 * 1.25, seventh.EnemyHP, 3);
            Assert.Equal(last.BossGolds * 1.2 * 1.2, seventh.BossGolds, 3);
            Assert.Equal(row.Boss, seventh.Boss);

            // Stage 7 in play: its row's count of enemies, then its boss; the boss passes it.
            Data.User.Level = 7;
            // Going home and starting from LevelCircle builds stage 7 from the level just set.
            Play.Do("click " + UI + "Btn_Pause", "wait 1", "click " + UI + "Menu/Border/Btn_Home", "wait 4");
            Play.Do("click " + UI + "Home/LevelCircle", "wait 1", "click " + UI + "Team/Btn_Start", "wait 4");
            Assert.Equal(7, LevelManager.LevelNumber);
            // AD of 1e6 makes every tap a kill, so each 0.6 s step meets a new enemy.
            PlayerManager.Info.AD = 1e6;
            LevelManager mgr = LevelManager.Instance;
            while (mgr.EnemyCurrent == null || mgr.EnemyCurrent.Type != EnemyType.Boss)
            {
                if (mgr.EnemyCurrent != null && mgr.EnemyCurrent.Type == EnemyType.Normal)
                {
                    Assert.Equal(seventh.EnemyHP, mgr.EnemyCurrent.HPMax, 6);
                    Assert.Contains(mgr.EnemyCurrent.name.Replace("(Clone)", ""), string.Join(" ", row.Enemies));
                }
                Play.Do("tap 640 300", "wait 0.6");
            }
            // When the boss appears, EnemyIndex equals the row's EnemyCount.
            Assert.Equal(row.EnemyCount, mgr.EnemyIndex);
            Assert.Equal(seventh.Boss + "(Clone)", mgr.EnemyCurrent.name);
            Assert.Equal(seventh.BossHP, mgr.EnemyCurrent.HP, 6);
            Play.Do("tap 640 300", "wait 0.6");
            // One tap kills the boss and moves both the stage and the saved level to 8.
            Assert.Equal(8, LevelManager.LevelNumber);
            Assert.Equal(8, Data.User.Level);

            // Now and then a goblin comes instead of an enemy, with ten times its gold.
            Enemy goblin = null;
            for (int i = 0; i < 100 && goblin == null; i++)
            {
                // A hero unlocked at a boss sets the stats anew.
                PlayerManager.Info.AD = 1e6;
                Play.Do("tap 640 300", "wait 0.6");
                if (mgr.EnemyCurrent != null && mgr.EnemyCurrent.Type == EnemyType.Goblin) goblin = mgr.EnemyCurrent;
            }
            // LevelNumber - 1 is the current stage's index, as LoadLevel(6) is stage 7; the
            // goblin's gold is ten times that stage's EnemyGolds.
            Assert.Equal(LevelManager.LoadLevel(LevelManager.LevelNumber - 1).EnemyGolds * 10, goblin.Gold, 3);
            Assert.Equal("Goblin(Clone)", goblin.name);
        });
    }

    [Fact]
    public void SkillsEndingRestoreTheStatsTheyRaisedEvenAcrossAHeroUnlock()
    {
        Fresh.Run(() =>
        {
            Play.NewPlayer();
            for (int i = 0; i < 6; i++) Data.User.SkillHex[i] = 1;
            PlayerInfo player = PlayerManager.Info;
            // The next enemy is the boss, so TapOut ends the stage while the skills last.
            LevelManager.Instance.EnemyIndex = LevelManager.Instance.Level.EnemyCount;
            Play.Do("wait 0.1", "click " + UI + "SkillBar/Skill1", "click " + UI + "SkillBar/Skill3", "click " + UI + "SkillBar/Skill5", "click " + UI + "SkillBar/Skill4");
            // The boss's death unlocks the first hero, which sets every stat anew meanwhile.
            TapOut();
            Assert.Equal(1, Data.User.HeroLevels[0]);
            // AD is still 7.5 after the hero unlock set the stats anew.
            Assert.Equal(7.5, player.AD);
            Play.Do("wait 10");
            // After 10 s the skills have ended and the base 5, 5 and 1 are back.
            Assert.Equal(5, player.AD);
            Assert.Equal(5, player.Crit);
            Assert.Equal(1, player.CritDamage);
        });
    }
}
