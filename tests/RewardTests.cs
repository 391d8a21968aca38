/*
 * Drives a new player to the Menu scene with typed commands through Play and GameHost, then checks
 * tasks, the daily challenge, offline gold, the shop, sharing and diamond packs. Each check reads
 * both the text the "show" command prints and the values in Data.User and the managers. Every test
 * body runs inside Fresh.Run; tests that need a restart make one folder with Play.NewFolder and
 * pass it to two Fresh.Run calls, so the second boot reads what "quit" saved in the first. Time is
 * made to pass by backdating OfflineTicks after a boot but before its load wait, or by backdating
 * Day and ChallengeDate before quitting.
 */
using System;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;

/// <summary>Tasks, the daily challenge, the offline reward, the shop and the share, played in the Menu.</summary>
public class RewardTests
{
    /// <summary>
    /// Prefix of every main UI path used here; helpers and tests append the panel path to it.
    /// </summary>
    const string M = "MainUI/Main/";
    /// <summary>
    /// The task list's first instantiated row; the tests treat it as the player-level task, since
    /// buying eleven levels shows 11/10 there and claiming it advances the PlayerLevel LoopIndex.
    /// </summary>
    const string Row = M + "Task/ListPanel/TaskList/ScrollView/Center/TaskItem(Clone)";

    /// <summary>A new player: name, the first game's guide, then Home from the pause menu.</summary>
    static void ToMenu(string folder = null)
    {
        // Play.NewPlayer leaves the player inside the first game, so pause and Home are needed to
        // reach the Menu; the four-second wait covers the scene load.
        Play.NewPlayer(folder);
        Play.Do("click " + M + "Btn_Pause", "wait 1", "click " + M + "Menu/Border/Btn_Home", "wait 4");
        // The scene command prints the scene name followed by a newline, hence the "\n" in every
        // scene comparison.
        Assert.Equal("Menu\n", Play.Do("scene"));
    }

    static bool Active(string path)
    {
        // Uses activeInHierarchy, so an object under a hidden parent counts as hidden, and a path
        // that resolves to nothing yields false rather than an exception.
        GameObject go = GameHost.Lookup(M + path);
        return go != null && go.activeInHierarchy;
    }

    static void BuyGold()
    {
        // One gold purchase from the status bar spends the 50 diamonds the first-game guide gives,
        // leaving 0; later tests rely on that empty balance to find the chip, gold and gold-chest
        // buys locked.
        Play.Do("click " + M + "StatuBar/Gold/Buy", "wait 1", "click " + M + "Shop/Gold/Btn_Buy", "wait 2", "click " + M + "Shop/Gold/Btn_Close", "wait 1");
    }

    /// <summary>Plays stage 1 from Home and comes back to the Menu through the pause menu.</summary>
    static void BattleAndBack()
    {
        // The stage circle opens the Team panel and its Start button loads the Game scene; the
        // round trip is used to show that changing scenes on the same day leaves VideoCount as it
        // was.
        Play.Do("click " + M + "Home/LevelCircle", "wait 1", "click " + M + "Team/Btn_Start", "wait 4");
        Assert.Equal("Game\n", Play.Do("scene"));
        Play.Do("click " + M + "Btn_Pause", "wait 1", "click " + M + "Menu/Border/Btn_Home", "wait 4");
        Assert.Equal("Menu\n", Play.Do("scene"));
    }

    static int Yesterday()
    {
        // The day number of this moment one day earlier; stored into Day and ChallengeDate, it
        // makes the next start see a new day.
        return DateTime.Now.AddDays(-1).DayNumber();
    }

    [Fact]
    public void TasksFollowPlayAndGetFliesTheTierRewardToTheDiamonds()
    {
        // No folder is passed, so the player exists only for this run.
        Fresh.Run(() =>
        {
            ToMenu();
            // Gold from the shop and eleven player levels: the first gold and level tasks are complete.
            BuyGold();
            // Btn_LvUp buys one level and Btn_LvUp10 ten more: 1 + 10 = 11, the progress the row
            // shows below.
            Play.Do("click " + M + "Home/Btn_Player", "wait 1", "click " + M + "Player/Role/Btn_LvUp", "click " + M + "Player/Role/Btn_LvUp10", "click " + M + "Player/ListPanel/Btn_Close", "wait 1");
            // The gold task counted exactly the amount one shop purchase gives, EnemyGolds times
            // GoldCount.
            Assert.Equal(MainUI.Level.EnemyGolds * ShopManager.ShopData.GoldCount, TaskManager.Tasks[(int)TaskType.GetGold].Count);
            // The notice dot on the task button is lit because a tier is complete and unclaimed.
            Assert.True(Active("Home/Btn_Task/Notice"));

            // The first player-level tier needs 10 and pays 5 diamonds, and BuyGold left the
            // balance at 0.
            string row = Play.Do("click " + M + "Home/Btn_Task", "wait 1", "show " + Row);
            Assert.Contains("/Progress: 11/10", row);
            Assert.Contains("/Btn_Get/Param: + 5", row);
            Assert.Equal(0, Data.User.Diamond);
            Play.Do("click " + Row + "/Btn_Get", "wait 1");
            Assert.Equal(5, Data.User.Diamond);
            row = Play.Do("show " + Row);
            // After the claim the first star takes the Star2 sprite and the second stays Star, the
            // target rises to 25 with the progress kept at 11, and the button takes Btn_Get2
            // because 11 is short of 25.
            Assert.Contains("/Stars/Star0 [Star2]", row);
            Assert.Contains("/Stars/Star1 [Star]", row);
            Assert.Contains("/Progress: 11/25", row);
            Assert.Contains("/Btn_Get [Btn_Get2]", row);
            // The claim moves the task from tier index 0 to 1.
            Assert.Equal(1, Data.DataCenter.Tasks[(int)TaskType.PlayerLevel].LoopIndex);
        });
    }

    [Fact]
    public void TodaysChallengeIsWonInBattleAndPaysItsReward()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            // The FX on the boss button marks a challenge not yet done today.
            Assert.True(Active("Home/Btn_Boss/FX"));
            // Day0 is today's entry, paying 500 gold, and only its outline is shown.
            Assert.Contains("Day0/Icon/Value: + 500", Play.Do("click " + M + "Home/Btn_Boss", "wait 1", "show " + M + "Challenge/Days/Day0"));
            Assert.True(Active("Challenge/Days/Day0/Outline"));
            Assert.False(Active("Challenge/Days/Day1/Outline"));

            Play.Do("click " + M + "Challenge/Btn_Start", "wait 1", "click " + M + "Team/Btn_Start", "wait 4");
            Assert.Equal("Game\n", Play.Do("scene"));
            // Assert.Same: the loaded level must be the very object the challenge lists first, not
            // an equal copy.
            Assert.Same(ChallengeManager.GetChallenge().Levels[0], LevelManager.Instance.Level);
            // Taps the screen centre every 0.1 seconds, at most 600 times, until the scene leaves
            // Game; the next assert requires that it ended back in the Menu.
            for (int i = 0; i < 600 && Play.Do("scene") == "Game\n"; i++)
            {
                Play.Do("tap 640 360", "wait 0.1");
            }
            Assert.Equal("Menu\n", Play.Do("scene"));
            // The reward arrives during the wait after returning, so the balance is read first:
            // 500 is then expected on top of it.
            double gold = Data.User.Gold;
            Play.Do("wait 3");
            Assert.Equal(gold + 500, Data.User.Gold);
            Assert.True(ChallengeManager.IsFinish);
            Assert.False(Active("Home/Btn_Boss/FX"));
            // Once done, Start shows the Btn_Lock sprite and clicking it no longer opens the Team
            // panel.
            Assert.Contains("Btn_Start [Btn_Lock]", Play.Do("show " + M + "Challenge"));
            Play.Do("click " + M + "Challenge/Btn_Start", "wait 2");
            Assert.False(Active("Team"));
        });
    }

    [Fact]
    public void LeavingRecordsTheTimeAndTheNextStartPaysTheMinutesAway()
    {
        // One folder for both runs, so the second boot loads the save the first one's quit wrote.
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            Play.Do("quit");
            // Quitting stamps OfflineTicks with the current time (within a minute) and stores the
            // team DPS that the offline curve reads on the next start.
            Assert.InRange(DateTime.Now.Ticks - Data.User.OfflineTicks, 0, TimeSpan.TicksPerMinute);
            Assert.Equal(HeroManager.TeamDPS(), Data.User.Dps);
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Moves the departure 90 minutes back before the load wait, so the start computes 90
            // minutes away.
            Data.User.OfflineTicks -= 90 * TimeSpan.TicksPerMinute;
            Play.Do("wait 8");
            Assert.True(Active("Home/Btn_Offline"));
            // No team: the curve's lowest value, 0.5.
            double gold = 90 * MainUI.Level.GoldOffline * 0.5;
            string shown = Play.Do("click " + M + "Home/Btn_Offline", "wait 3", "show " + M + "Offline/Gold");
            // Compared through the same short-number formatting the panel uses, so rounding in the
            // display cannot break the match.
            Assert.Contains("Gold/Value: " + GHTool.ShowDoubleInShortString(gold), shown);
            // Chest_1 pays the base amount; the exact equality also requires the balance before
            // the claim to be 0.
            Play.Do("click " + M + "Offline/Chest_1", "wait 3", "click " + M + "Offline/Btn_Back", "wait 1");
            Assert.Equal(gold, Data.User.Gold, 6);
            Assert.False(Active("Home/Btn_Offline"));
        }, folder);
    }

    [Fact]
    public void TheShopSellsForDiamondsAndLocksWhenTheyAreShort()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            // The chip pack gives 100 chips for the 50 guide diamonds, leaving none.
            Play.Do("click " + M + "StatuBar/Chip/Buy", "wait 1", "click " + M + "Shop/Chip/Btn_Buy", "wait 2");
            Assert.Equal(100, Data.User.Chip);
            Assert.Equal(0, Data.User.Diamond);
            Assert.Contains("Chip/Btn_Buy [Btn_Lock]", Play.Do("show " + M + "Shop/Chip"));
            // With no diamonds, the button takes the Btn_Lock sprite and the host refuses the
            // click with a "not clickable" reply.
            Assert.StartsWith("not clickable", Play.Do("click " + M + "Shop/Chip/Btn_Buy"));
            Play.Do("click " + M + "Shop/Chip/Btn_Close", "wait 1", "click " + M + "StatuBar/Gold/Buy", "wait 1");
            // The gold pack shows the same amount the gold task counted in the first test, and is
            // locked too.
            Assert.Contains("Gold/Count: + " + GHTool.ShowDoubleInShortString(MainUI.Level.EnemyGolds * ShopManager.ShopData.GoldCount), Play.Do("show " + M + "Shop/Gold"));
            Assert.StartsWith("not clickable", Play.Do("click " + M + "Shop/Gold/Btn_Buy"));
            Play.Do("click " + M + "Shop/Gold/Btn_Close", "wait 1");

            // With CanUse false, opening the diamond shop shows the link-failed dialog and the
            // shop lists no prices.
            ShopManager.CanUse = false;
            Play.Do("click " + M + "StatuBar/Diamond/Buy", "wait 1");
            Assert.Contains(Internation.GetProperty("TxtLinkFailed"), Play.Do("show " + M + "Dialog"));
            Assert.DoesNotContain("Btn_Buy/Price", Play.Do("show " + M + "Shop/Diamond"));
        });
    }

    [Fact]
    public void TheFirstShareOfTheDayGivesDiamondsOnce()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            // Makes the next share report a cancel: the balance stays at the 50 guide diamonds.
            ShareSDK.NextResult = ResponseState.Cancel;
            Play.Do("click " + M + "StatuBar/Btn_Share", "wait 2");
            Assert.Equal(50, Data.User.Diamond);
            // A successful share adds ShareDiamond once and greys the share icon; a third share on
            // the same day adds nothing.
            ShareSDK.NextResult = ResponseState.Success;
            Play.Do("click " + M + "StatuBar/Btn_Share", "wait 2");
            Assert.Equal(50 + Config.Instance.ShareDiamond, Data.User.Diamond);
            Assert.Equal(Color.gray, GameHost.Lookup(M + "StatuBar/Btn_Share/Icon").GetComponent<UISprite>().color);
            Play.Do("click " + M + "StatuBar/Btn_Share", "wait 2");
            Assert.Equal(50 + Config.Instance.ShareDiamond, Data.User.Diamond);
        });
    }

    [Fact]
    public void ATaskMovesToItsNextTierWithItsProgressAndStopsAtTheLast()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // Puts the player-level task on tier index 4 with progress 500; quit saves both for
            // the next boot.
            Data.DataCenter.Tasks[(int)TaskType.PlayerLevel].LoopIndex = 4;
            TaskManager.Tasks[(int)TaskType.PlayerLevel].Count = 500;
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            string row = Play.Do("wait 8", "click " + M + "Home/Btn_Task", "wait 1", "show " + Row);
            // Tier index 4 needs 200 and pays 50, so the claim takes the balance from 50 to 100.
            Assert.Contains("/Progress: 500/200", row);
            Assert.Contains("/Btn_Get/Param: + 50", row);
            Play.Do("click " + Row + "/Btn_Get", "wait 1");
            Assert.Equal(100, Data.User.Diamond);
            // The sixth tier is reached at once and is the last: nothing more to claim.
            row = Play.Do("show " + Row);
            Assert.Contains("/Progress: 500/400", row);
            Assert.Contains("/Stars/Star4 [Star2]", row);
            Assert.Contains("/Btn_Get [Btn_Get2]", row);
            // At tier index 5 the button refuses clicks although 500 passes the 400 target, while
            // the task still reports a notice.
            Assert.StartsWith("not clickable", Play.Do("click " + Row + "/Btn_Get"));
            Assert.Equal(5, Data.DataCenter.Tasks[(int)TaskType.PlayerLevel].LoopIndex);
            Assert.True(TaskManager.Tasks[(int)TaskType.PlayerLevel].IsNotice);
        }, folder);
    }

    [Fact]
    public void OfflineGoldIsCappedAtADayAndTheChestsMultiplyIt()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // Spends the guide diamonds so that the gold chest is unaffordable below.
            BuyGold();
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // Loads stage 0's data directly to read its offline gold and offline DPS.
            LevelManager.Init();
            LevelInfo level = LevelManager.LoadLevel(0);
            // Two days away, but offline gold counts at most one day, 1440 minutes.
            Data.User.OfflineTicks -= 2 * TimeSpan.TicksPerDay;
            // Four times the stage's offline DPS: the curve gives 2.
            Data.User.Dps = 4 * level.DPSOffline;
            Play.Do("wait 8", "click " + M + "Home/Btn_Offline", "wait 3");
            // 1440 minutes times the stage's gold per minute times the curve's 2.
            double reward = 1440 * level.GoldOffline * 2;
            Assert.Equal(reward, OfflineUI.GoldReward, 6);
            double gold = Data.User.Gold;

            // The gold chest costs diamonds the player no longer has.
            Play.Do("click " + M + "Offline/Chest_3", "wait 1", "click " + M + "Dialog/Panel/BtnYes", "wait 3");
            Assert.Equal(gold, Data.User.Gold);
            Assert.Equal(reward, OfflineUI.GoldReward, 6);

            Assert.Equal(Config.Instance.VideoMax, Data.User.VideoCount);
            // The video chest pays twice the reward and uses one of the day's videos.
            Play.Do("click " + M + "Offline/Chest_2", "wait 1", "click " + M + "Dialog/Panel/BtnYes", "wait 4");
            Assert.Equal(gold + 2 * reward, Data.User.Gold, 6);
            Assert.Equal(Config.Instance.VideoMax - 1, Data.User.VideoCount);
            // The same day: a trip to a battle and back does not refill the videos.
            Play.Do("click " + M + "Offline/Btn_Back", "wait 1");
            BattleAndBack();
            Assert.Equal(Config.Instance.VideoMax - 1, Data.User.VideoCount);
        }, folder);
    }

    [Fact]
    public void ANewDayResetsTheShareTheChallengeAndTheVideos()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            ToMenu(dir);
            // The first share of the day sets ShareToday.
            Play.Do("click " + M + "StatuBar/Btn_Share", "wait 2");
            Assert.True(Data.User.ShareToday);
            // Yesterday's share and challenge, done.
            Data.User.Day = Yesterday();
            Data.User.ChallengeDate = Yesterday();
            Data.User.IsChallengeDone = true;
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // A day away gives the start an offline reward to show.
            Data.User.OfflineTicks -= TimeSpan.TicksPerDay;
            Play.Do("wait 8");
            // The new day clears ShareToday, moves the challenge to day 1 with its FX, Btn_2
            // sprite and Day1 outline, and refills the videos to VideoMax.
            Assert.False(Data.User.ShareToday);
            Assert.Equal(1, Data.User.ChallengeDay);
            Assert.True(Active("Home/Btn_Boss/FX"));
            Assert.Contains("Btn_Start [Btn_2]", Play.Do("click " + M + "Home/Btn_Boss", "wait 1", "show " + M + "Challenge"));
            Assert.True(Active("Challenge/Days/Day1/Outline"));
            Assert.Equal(Config.Instance.VideoMax, Data.User.VideoCount);

            // The day's offline gold, ten times for the gold chest's diamonds.
            Play.Do("click " + M + "Challenge/Border/Btn_Close", "wait 1");
            // GoldReward is read before the offline panel opens, so the start-up wait has already
            // set it; the gold chest pays ten times it and costs GoldChestCost diamonds.
            double gold = Data.User.Gold + 10 * OfflineUI.GoldReward;
            int diamonds = Data.User.Diamond - Config.Instance.GoldChestCost;
            Play.Do("click " + M + "Home/Btn_Offline", "wait 3", "click " + M + "Offline/Chest_3", "wait 1", "click " + M + "Dialog/Panel/BtnYes", "wait 5");
            Assert.Equal(gold, Data.User.Gold, 6);
            Assert.Equal(diamonds, Data.User.Diamond);
        }, folder);
    }

    [Fact]
    public void ADiamondPackLeftUnpaidGivesNothing()
    {
        Fresh.Run(() =>
        {
            ToMenu();
            string pack = "click " + M + "Shop/Diamond/List/Child0/Btn_Buy";
            // With the default pay status the first diamond pack is left unpaid, and the balance
            // stays at the 50 guide diamonds.
            Play.Do("click " + M + "StatuBar/Diamond/Buy", "wait 1", pack, "wait 2");
            Assert.Equal(50, Data.User.Diamond);
            // Paid, the same pack flies its diamonds.
            UnityEngine.AndroidJavaObject.PayStatus = 1;
            Play.Do(pack, "wait 2");
            Assert.Equal(50 + ShopManager.ShopData.ShopItems[0].Count, Data.User.Diamond);
        });
    }
}
