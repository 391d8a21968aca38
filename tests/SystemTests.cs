/*
 * Covers loading, settings and language, the rank list, the guides, leaving the game and the save.
 * Most tests start from a folder made by NewPlayer, a saved player who has cleared stage 1, and
 * boot it again in later Fresh.Run calls. The rank tests write the leaderboard store file in the
 * data folder with Store before the load wait, then read the list's rows through Rows. The exit
 * tests read the store text and Persistence.LoadSave after the dialog's Yes. UI state is read
 * through GameHost.Lookup, the labels of rows and panels, and the progress of each panel's Show
 * animation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>Loading, settings and language, rank, guides, exit and the save.</summary>
public class SystemTests
{
    const string Main = "MainUI/Main/";
    const string GuideButton = Main + "Guide/Panel/Button";
    const string Setting = Main + "Setting/";
    const string Dialog = Main + "Dialog/Panel/";
    const string DialogText = Main + "Dialog/Panel/Text";
    /// <summary>
    /// The centre of the rank scroll view, whose children are the rank rows in display order.
    /// </summary>
    const string RankList = Main + "Rank/RankList/ScrollView/Center";

    /// <summary>
    /// A new player "Ann" in a new folder: the name, the first game's guide, a stage won by taps
    /// (hero 0 unlocks, an item drops), then the app is closed.
    /// </summary>
    static string NewPlayer()
    {
        // Each call makes its own folder, so tests never share a save.
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            Play.NewPlayer(dir);
            Fight();
            Play.Do("quit");
        }, folder);
        return folder;
    }

    static void Fight()
    {
        // 150 taps, 0.1 seconds apart, is 15 seconds of play; the tests expect it to clear stage 1
        // (stage 2 afterwards) and drop one item.
        for (int i = 0; i < 150; i++)
        {
            Play.Do("tap 640 360", "wait 0.1");
        }
    }

    /// <summary>Starts the game on a folder that has a player and waits for the Menu.</summary>
    static void ToMenu(string dir)
    {
        Play.Start(dir);
        Play.Do("wait 8");
        Assert.Equal("Menu\n", Play.Do("scene"));
    }

    /// <summary>
    /// The leaderboard store with one row per (name, level, stage); rows named Ann or Old are this
    /// device's (the player's), the others have their name as device.
    /// </summary>
    static void Store(string dir, params (string name, int lv, int st)[] rows)
    {
        // One JSON object per row, with braces doubled for string.Format; objectId is the row's
        // index plus 1 as 24 hex digits, so row 0 gets 23 zeros and a 1. DD carries this device's
        // id for Ann and Old, so the game takes those rows as the player's.
        IEnumerable<string> json = rows.Select((r, i) => string.Format(
            "{{\"objectId\":\"{0:x24}\",\"DD\":\"{1}\",\"Na\":\"{2}\",\"Lv\":{3},\"St\":{4}}}",
            i + 1, r.name == "Ann" || r.name == "Old" ? SystemInfo.deviceUniqueIdentifier : r.name, r.name, r.lv, r.st));
        // Replaces the whole file, so earlier rows do not carry over.
        File.WriteAllText(Path.Combine(dir, "leancloud.json"), "{\"PlayerRank\":[" + string.Join(",", json) + "]}");
    }

    static string StoreText(string dir)
    {
        return File.ReadAllText(Path.Combine(dir, "leancloud.json"));
    }

    static T Part<T>(string path) where T : Component
    {
        // Throws if the path resolves to nothing or lacks the component.
        return GameHost.Lookup(path).GetComponent<T>();
    }

    /// <summary>Whether the panel's Show clip last ran forward (shown) rather than back (closed).</summary>
    static bool Shown(string path)
    {
        // A closed panel has its Show clip played back to time 0, so any positive time counts as
        // shown.
        return Part<Animation>(path)["Show"].normalizedTime > 0;
    }

    /// <summary>The texts of the rows under a list: each row's labels, one row a line.</summary>
    static List<string> Rows(string list, params string[] labels)
    {
        Transform t = GameHost.Lookup(list).transform;
        List<string> rows = new List<string>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform row = t.GetChild(i);
            // An empty label takes the row's own UILabel, any other is a path under the row; the
            // texts are joined with spaces, so Rank, Name, Lv and Level give "1st Cy 9 5".
            rows.Add(string.Join(" ", labels.Select(l => (l == "" ? row : row.Find(l)).GetComponent<UILabel>().text)));
        }
        return rows;
    }

    /// <summary>The texts of every label under t, shown or not.</summary>
    static IEnumerable<string> Labels(Transform t, string p)
    {
        IEnumerable<string> own = t.gameObject.GetComponents<UILabel>().Select(label => p + ": " + label.text);
        // Recurses through every child, extending the prefix with each child's name; children are
        // listed whether active or not.
        return own.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Labels(t.GetChild(i), p + "/" + t.GetChild(i).name)));
    }

    static string SaveXml()
    {
        // Serialises the in-memory static and settings data as the save would, so two runs can be
        // compared as text.
        Data.SaveData save = new Data.SaveData();
        save.StatData = Data.DataCenter.StaticData;
        save.SettingData = Data.DataCenter.Setting;
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(Data.SaveData)).Serialize(writer, save);
        return writer.ToString();
    }

    [Fact]
    public void LoadingStartsOneManagerEveryTenPercentUpToEighty()
    {
        Fresh.Run(() =>
        {
            Play.Start();
            // Polling starts after a first frame, once the load bar label exists.
            Play.Do("wait 0.03");
            UILabel bar = Part<UILabel>("LoadUI/Main/Loading/LoadBar/Value");
            int percent = 0;
            while (percent < 100)
            {
                Play.Do("wait 0.03");
                // A label that does not parse leaves percent at 0, which expects no manager ready.
                int.TryParse(bar.text.TrimEnd('%'), out percent);
                bool[] ready =
                {
                    ShopManager.ShopData != null, RankManager.Ranks != null, EvolutionManager.EvoData != null,
                    LevelManager.LevelList != null, EquipManager.EquipList != null, HeroManager.Heroes != null,
                    PlayerManager.Info != null, TaskManager.Tasks != null
                };
                // One manager per full ten percent, capped at eight: at 37% the first three (shop,
                // rank, evolution) must be ready and the rest not; at 85% all eight.
                int started = Math.Min(percent / 10, 8);
                Assert.Equal(Enumerable.Range(0, 8).Select(i => i < started), ready);
            }
        });
    }

    [Fact]
    public void SettingsSwitchSoundShowTheStatisticsAndKeepTheLanguage()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // One Btn_Music click turns off both music and effects and mutes every AudioSource on
            // the AudioManager object.
            Play.Do("click " + Main + "Home/Btn_Setting", "wait 1", "click " + Setting + "Btn_Music");
            Assert.False(Data.DataCenter.Setting.MusicActive);
            Assert.False(Data.DataCenter.Setting.EffectActive);
            Assert.All(GameObject.Find("AudioManager").GetComponents<AudioSource>(), source => Assert.True(source.mute));

            // The extra 0.1 second lets the panel's opening animation finish before its rows are
            // clicked.
            Play.Do("click " + Setting + "Btn_Language", "wait 1.1");
            Play.Do("click " + Setting + "Language/Panel/Language/ScrollView/Center/English", "wait 1");
            Assert.True(GameHost.Lookup(Setting + "Language/Panel/Language/ScrollView/Center/English/Check").activeSelf);
            Assert.False(GameHost.Lookup(Setting + "Language/Panel/Language/ScrollView/Center/Chinese/Check").activeSelf);

            Play.Do("click " + Setting + "Btn_Data", "wait 1.1");
            // Each row's own label followed by its first child's label.
            List<string> rows = Rows(Setting + "Data/Panel/DataPanel/ScrollView/Center", "", "Child0");
            Data.Stat s = GameStat.Stats;
            // Compares rows 1 and 2 and everything from row 13 on; row 8 is checked apart for its
            // percent format.
            Assert.Equal(new[]
            {
                "Level 1", "Crit chance " + PlayerManager.Info.Crit + "%",
                "Stages passed " + s.PassLevel, "Taps " + s.Click, "Monsters killed " + s.KillEnemy,
                "Gold earned " + GHTool.ShowDoubleInShortString(s.GoldCount), "Bosses killed " + s.KillBoss,
                "Goblins killed " + s.KillGoblin, "One-hit kills " + s.OneKill, "Offline rewards claimed " + s.OfflineReward,
                "Chips earned " + s.ChipCount, "Fairies caught " + s.FairyClick, "Diamonds earned " + s.DiamondCount,
                "Evolutions " + s.Evolution, "Heroes hired " + s.HiredHero, "Items found " + s.GetEquip,
                "Best team DPS " + GHTool.ShowDoubleInShortString(s.DPSMax),
                "Total damage " + GHTool.ShowDoubleInShortString(s.AttackCount), "Levels bought " + s.PlayerLevel
            }, rows.Take(3).Skip(1).Concat(rows.Skip(13)));
            Assert.Equal(string.Format("Boss damage {0:p1}", GlobalState.PlayerState.BossDMG), rows[8]);
            // Proves the fight in NewPlayer really recorded taps, kills, a stage and an item.
            Assert.True(s.Click > 0 && s.KillEnemy > 0 && s.PassLevel > 0 && s.GetEquip > 0);
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // After a restart the language, the English titles, the music sprite and the effects
            // switch all come back as left.
            Assert.Equal(Internation.Language.English, Internation.LocalLanguage);
            Assert.Contains("Btn_Setting/Title/Txt: Settings", Play.Do("show " + Main + "Home"));
            Assert.Equal("Btn_Music", Part<UISprite>(Setting + "Btn_Music").spriteName);
            Assert.False(Data.DataCenter.Setting.EffectActive);
        }, folder);
    }

    [Fact]
    public void RankListsTheStoreRowsByStageWithThePlayerChecked()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Written after the boot but before the load wait; the player's own row comes from the
            // live save at level 1, stage 2, not from the store.
            Store(dir, ("Bo", 4, 1), ("Cy", 9, 5), ("Di", 2, 3));
            Play.Do("wait 8", "click " + Main + "Home/Btn_Rank", "wait 1");
            Assert.True(Shown(Main + "Rank"));
            // Sorted by stage, highest first: stages 5, 3, 2 and 1.
            Assert.Equal(new[] { "1st Cy 9 5", "2nd Di 2 3", "3rd Ann 1 2", "4th Bo 4 1" }, Rows(RankList, "Rank", "Name", "Lv", "Level"));
            Transform mine = GameHost.Lookup(RankList).transform.GetChild(2);
            Assert.True(mine.Find("Check").gameObject.activeSelf);
            Assert.Equal(Color.green, mine.Find("Name").GetComponent<UILabel>().color);
            // Row 2 is the player's, checked and green, while the first row's name takes
            // ColorTool.First.
            Assert.Equal(ColorTool.First, GameHost.Lookup(RankList).transform.GetChild(0).Find("Name").GetComponent<UILabel>().color);
        }, folder);
    }

    [Fact]
    public void RankCountsThePlayerPastTheTopHundredAndFailsWithoutAServer()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // 150 rows, P0 to P149, on stages 3 to 152, all above the player's stage 2.
            Store(dir, Enumerable.Range(0, 150).Select(i => ("P" + i, 1, 3 + i)).ToArray());
            Play.Do("wait 8", "click " + Main + "Home/Btn_Rank", "wait 1");
            List<string> rows = Rows(RankList, "Rank", "Name", "Level");
            // Only the top 100 are listed, plus the player's own row appended at rank 151 (shown
            // as "151th").
            Assert.Equal(101, rows.Count);
            Assert.Equal("1st P149 152", rows[0]);
            Assert.Equal("100th P50 53", rows[99]);
            Assert.Equal("151th Ann 2", rows[100]);
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Text that is not JSON makes the store read fail: the Rank panel stays closed and a
            // link-failed dialog shows.
            File.WriteAllText(Path.Combine(dir, "leancloud.json"), "server down");
            Play.Do("wait 8", "click " + Main + "Home/Btn_Rank", "wait 1");
            Assert.False(Shown(Main + "Rank"));
            Assert.Contains("Text: " + Internation.GetProperty("TxtLinkFailed"), Play.Do("show " + DialogText));
        }, folder);
    }

    [Fact]
    public void GuidesLeadTheFirstGameAndTheFirstHeroOnce()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Types the name by hand instead of Play.NewPlayer, which would click through the
            // guide.
            Play.Do("wait 6", "type LoadUI/Main/EnterName/PlayerName Ann", "click LoadUI/Main/EnterName/Btn_Yes", "wait 3");
            Assert.Equal(Guide.GuideType.FirstGame, GuideManager.CurrentGuide.Type);
            // A step without a path, or whose target is missing, still moves on.
            GuideManager.CurrentGuide.Steps[0].TargetPath = null;
            GuideManager.CurrentGuide.Steps[1].TargetPath = "Nowhere/Button";
            string[] texts = { "Guide-FirstGame1", "Guide-FirstGame2", "Guide-FirstGame3" };
            for (int i = 0; i < texts.Length; i++)
            {
                string shown = Play.Do("show " + Main + "Guide/Panel");
                // Each guide text is formatted with 50, the diamonds the guide pays at its end.
                Assert.Contains("Notice/Text: " + string.Format(Internation.GetProperty(texts[i]), 50), shown);
                // The pointing hand is expected only on the second step.
                Assert.Equal(i == 1, GameHost.Lookup(Main + "Guide/Panel/Hand").activeSelf);
                Play.Do("click " + GuideButton, "wait 1");
            }
            Assert.Null(GuideManager.CurrentGuide);
            Assert.False(GameHost.Lookup(Main + "Guide").activeSelf);
            Assert.True(Data.User.FirstGameGuided);
            Assert.Equal(50, Data.User.Diamond);
            Fight();
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            Assert.True(Data.User.HeroLevels[0] > 0);
            // Closing the Player panel once hero 0 is unlocked starts the UnlockHero guide.
            Play.Do("click " + Main + "Home/Btn_Player", "wait 1", "click " + Main + "Player/ListPanel/Btn_Close", "wait 1");
            Assert.Equal(Guide.GuideType.UnlockHero, GuideManager.CurrentGuide.Type);
            // The stage circle opens Team, the hero joins the team, then the diamonds.
            Play.Do("click " + GuideButton, "wait 1", "click " + GuideButton, "wait 1");
            Assert.True(Shown(Main + "Team"));
            Play.Do("click " + GuideButton, "wait 1");
            Assert.Equal(new List<int> { 0 }, Data.User.HeroTeam);
            Play.Do("click " + GuideButton, "wait 1");
            Assert.False(GameHost.Lookup(Main + "Guide").activeSelf);
            Assert.True(Data.User.UnlockHeroGuided);
            // The second guide adds another 50, for 100 in all.
            Assert.Equal(100, Data.User.Diamond);

            // Repeating the trigger after both guides are done starts no guide.
            Play.Do("click " + Main + "Team/HeroList/Btn_Close", "wait 1", "click " + Main + "Home/Btn_Player", "wait 1",
                "click " + Main + "Player/ListPanel/Btn_Close", "wait 1");
            Assert.Null(GuideManager.CurrentGuide);
        }, folder);
    }

    [Fact]
    public void BackAsksToLeaveAndYesSavesTheRankAndEverythingThenEnds()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // The back command opens the dialog asking whether to leave, and No closes it without
            // quitting.
            Play.Do("back", "wait 1");
            Assert.True(Shown(Main + "Dialog"));
            Assert.Contains("Text: " + Internation.GetProperty("ExitGame"), Play.Do("show " + DialogText));
            Play.Do("click " + Dialog + "BtnNo", "wait 1");
            Assert.False(Shown(Main + "Dialog"));
            Assert.False(Engine.QuitRequested);

            Play.Do("click " + Main + "Home/Btn_Setting", "wait 1", "click " + Setting + "Btn_Music", "back", "wait 1");
            // The ticks before and after Yes bound the OfflineTicks the save must hold.
            long before = DateTime.Now.Ticks;
            Play.Do("click " + Dialog + "BtnYes", "wait 0.1");
            long after = DateTime.Now.Ticks;
            Assert.True(Engine.QuitRequested);
            // The store now holds the player's row at stage 2, written indented, with a space
            // after each colon, unlike the compact rows Store writes.
            Assert.Contains("\"Na\": \"Ann\"", StoreText(dir));
            Assert.Contains("\"St\": 2", StoreText(dir));
            Data.SaveData saved = Persistence.LoadSave();
            Assert.InRange(saved.StatData.User.OfflineTicks, before, after);
            Assert.Equal(TaskManager.Tasks[(int)TaskType.KillEnemy].Count, saved.StatData.Tasks[(int)TaskType.KillEnemy].Count);
            Assert.Equal(GameStat.Stats.Click, saved.StatData.Stats.Click);
            Assert.False(saved.SettingData.MusicActive);
            // The one item dropped in the NewPlayer fight is saved and reloaded into the bag.
            Assert.Single(saved.StatData.User.Equips);
        }, folder);
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            Assert.Equal(2, Data.User.Level);
            Assert.Single(EquipManager.EquipsBag);
            Assert.Contains("Btn_Player/Title/Txt: Ann", Play.Do("show " + Main + "Home"));
        }, folder);
    }

    [Fact]
    public void TheRankIsUpdatedOnlyWhenStageOrLevelChangedAndAFailedSaveEndsAtOnce()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // The "Old" row already has this device's level 1 and stage 2, so leaving keeps it as
            // it was, still compact and still named Old.
            Store(dir, ("Bo", 3, 7), ("Old", 1, 2));
            Play.Do("wait 8", "back", "wait 1", "click " + Dialog + "BtnYes", "wait 0.1");
            Assert.True(Engine.QuitRequested);
            Assert.Contains("\"Na\":\"Old\"", StoreText(dir));
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // A stage of 1 differs from the player's 2, so leaving rewrites the row, indented,
            // with stage 2.
            Store(dir, ("Bo", 3, 7), ("Ann", 1, 1));
            Play.Do("wait 8", "back", "wait 1", "click " + Dialog + "BtnYes", "wait 0.1");
            Assert.True(Engine.QuitRequested);
            Assert.Contains("\"Na\": \"Ann\",\n      \"Lv\": 1,\n      \"St\": 2", StoreText(dir));
        }, folder);
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // With the store unreadable, Yes still quits and the save still records OfflineTicks.
            File.WriteAllText(Path.Combine(dir, "leancloud.json"), "server down");
            Play.Do("back", "wait 1", "click " + Dialog + "BtnYes", "wait 0.1");
            Assert.True(Engine.QuitRequested);
            Assert.NotEqual(0, Persistence.LoadSave().StatData.User.OfflineTicks);
        }, folder);
    }

    [Fact]
    public void ALanguageChangeReachesEveryPanel()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // The handler count on InitEvent before a battle and back must match after, so the
            // menu panels left behind have unsubscribed.
            int handlers = Internation.InitEvent.GetInvocationList().Length;
            Play.Do("click " + Main + "Home/LevelCircle", "wait 1", "click " + Main + "Team/Btn_Start", "wait 4",
                "click " + Main + "Btn_Pause", "wait 1", "click " + Main + "Menu/Border/Btn_Home", "wait 4");
            // The first menu's panels no longer listen.
            Assert.Equal(handlers, Internation.InitEvent.GetInvocationList().Length);
            Play.Do("click " + Main + "Home/Btn_Setting", "wait 1", "click " + Setting + "Btn_Language", "wait 1.1",
                "click " + Setting + "Language/Panel/Language/ScrollView/Center/English", "wait 1");
            // The task rows are written when their panel opens.
            Play.Do("click " + Setting + "Btn_Close", "wait 1", "click " + Main + "Home/Btn_Task", "wait 1");
            // Keeps every label text with a character in the CJK Unified Ideographs block, U+4E00
            // to U+9FFF, shown or hidden; after switching to English none may remain.
            List<string> chinese = Labels(GameHost.Lookup("MainUI").transform, "MainUI")
                .Where(text => text.Any(c => c >= 0x4e00 && c <= 0x9fff)).ToList();
            Assert.Empty(chinese);
        }, folder);
    }

    [Fact]
    public void TheSaveIsReadBackAsItWasWritten()
    {
        string folder = NewPlayer();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            Play.Do("click " + Main + "Home/Btn_Setting", "wait 1", "click " + Setting + "Btn_Music", "quit");
            // Written after quit, so it captures the data as the save left it.
            File.WriteAllText(Path.Combine(dir, "written.xml"), SaveXml());
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Compared without any wait, so the saved data must be loaded once Start returns.
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "written.xml")), SaveXml());
        }, folder);
    }
}
