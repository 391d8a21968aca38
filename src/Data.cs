using System;
using System.Collections.Generic;

/// <summary>
/// The save: one SaveData holds the user, the per-task progress, the statistics and the settings.
/// Every type here is public with public fields so XmlSerializer can write and read it.
/// </summary>
public static class Data
{
    public static UserInfo User
    {
        get { return DataCenter.StaticData.User; }
    }

    public class UserInfo
    {
        public string Name = "";
        public double Gold;
        public int Chip;
        public int Diamond;
        // 0 is level 1.
        public int DamageLv;
        // Highest stage reached.
        public int Level = 1;
        public int EvolutionLv;
        // Index into each skill's level table; 0 = locked.
        public int[] SkillHex = new int[7];
        // 0 = locked.
        public int[] HeroLevels = new int[20];
        public List<int> HeroTeam = new List<int>();
        public List<Equip> Equips = new List<Equip>();
        public List<int> Unlocked = new List<int>();
        public bool FirstGameGuided;
        public bool UnlockHeroGuided;
        public bool HasNewEquip;
        public bool HasNewSkill;
        public bool ShareToday;
        public int Day;
        public long OfflineTicks;
        public int VideoCount;
        public double Dps;
        public bool ShareTX;
        public bool IsChallengeDone;
        public int ChallengeDay;
        // Date ChallengeDay belongs to, in days since 0001-01-01 (as Day).
        public int ChallengeDate;
    }

    /// <summary>
    /// Saved progress of one task type.
    /// </summary>
    public class Task
    {
        public int LoopIndex;
        public double Count;
    }

    /// <summary>
    /// An owned item: table ID, level and owner (-1 none, 0 the player, hero ID + 1).
    /// </summary>
    public class Equip
    {
        public int ID;
        public int Lv;
        public int Owner;

        public Equip() { }

        public Equip(int id, int lv, int owner)
        {
            ID = id;
            Lv = lv;
            Owner = owner;
        }
    }

    public class Stat
    {
        public int PassLevel;
        public int Click;
        public int KillEnemy;
        public double GoldCount;
        public int KillBoss;
        public int KillGoblin;
        public int OneKill;
        public int OfflineReward;
        public int ChipCount;
        public int FairyClick;
        public int DiamondCount;
        public int Evolution;
        public int HiredHero;
        public int GetEquip;
        public double DPSMax;
        public double AttackCount;
        public int PlayerLevel;
    }

    public class Setting
    {
        public bool MusicActive = true;
        public bool EffectActive = true;
        public Internation.Language Language;
    }

    /// <summary>
    /// The game part of the save.
    /// </summary>
    public class GameData
    {
        public UserInfo User;
        // One per TaskType, indexed by (int)TaskType.
        public Task[] Tasks;
        public Stat Stats;
    }

    public class SaveData
    {
        public GameData StatData;
        public Setting SettingData;

        /// <summary>
        /// A new game.
        /// </summary>
        public static SaveData Empty()
        {
            GameData game = new GameData();
            game.User = new UserInfo();
            game.Stats = new Stat();
            game.Tasks = new Task[Enum.GetValues(typeof(TaskType)).Length];
            for (int i = 0; i < game.Tasks.Length; i++)
            {
                game.Tasks[i] = new Task();
            }

            SaveData save = new SaveData();
            save.StatData = game;
            save.SettingData = new Setting();
            return save;
        }
    }

    /// <summary>
    /// The loaded save, read from disk on first use.
    /// </summary>
    public static class DataCenter
    {
        static GameData staticData;
        static Setting setting;

        public static GameData StaticData
        {
            get
            {
                if (staticData == null)
                {
                    Load();
                }
                return staticData;
            }
            set
            {
                staticData = value;
                GameStat.Stats = value.Stats;
            }
        }

        public static Setting Setting
        {
            get
            {
                if (setting == null)
                {
                    Load();
                }
                return setting;
            }
            set
            {
                setting = value;
            }
        }

        public static Task[] Tasks
        {
            get { return StaticData.Tasks; }
        }

        static void Load()
        {
            SaveData save = Persistence.LoadSave();
            StaticData = save.StatData;
            Setting = save.SettingData;
        }

        /// <summary>
        /// Writes the save as it is now; callers copy runtime state in first
        /// (TaskManager.SaveTasks, EquipManager.SaveEquips).
        /// </summary>
        public static void Save()
        {
            SaveData save = new SaveData();
            save.StatData = StaticData;
            save.SettingData = Setting;
            Persistence.Save(save);
        }
    }
}
