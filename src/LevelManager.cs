using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle of the Game scene: the stage's enemies one at a time, then its boss, now and then a
/// goblin; kills drop coins and a soul; the boss passes the stage and the next one starts. Also
/// sends the fairy across now and then, and keeps the soul gauge.
/// </summary>
public class LevelManager : MonoBehaviour
{
    // 哥布林的金币是小怪的几倍
    const double GoblinGold = 10;
    // 两只怪之间的间隔（秒）
    const float SpawnDelay = 0.5f;
    // 精灵出现的间隔（秒）
    const float FairyMin = 20f;
    const float FairyMax = 40f;
    // 怪物站位，灵魂飞向的位置（技能栏）
    static readonly Vector3 EnemyPos = new Vector3(2f, -1.8f, 0);
    static readonly Vector3 SoulTarget = new Vector3(5.9f, -3f, 0);

    /// <summary>
    /// Souls that fill the gauge; a full gauge lets the player use SuperAttack or OneKill once.
    /// </summary>
    public const float SoulMax = 10;

    public static LevelManager Instance;
    /// <summary>
    /// The stage being played, from 1; 0 is the daily challenge.
    /// </summary>
    public static int LevelNumber = 1;
    public static List<LevelInfo> LevelList;

    public Enemy EnemyCurrent;
    public bool GamePlay;
    /// <summary>
    /// The stage being played (GameUI shows it).
    /// </summary>
    public LevelInfo Level;
    /// <summary>
    /// Enemies killed on this stage; the boss comes once it reaches Level.EnemyCount.
    /// </summary>
    public int EnemyIndex;
    public float Soul;

    float spawnTime;
    // 0 while a fairy is out (the timer waits for ResetFairy)
    float fairyTime;
    float dpsTime;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
        StartLevel();
        ResetFairy();
    }

    void Update()
    {
        if (!GamePlay) return;

        if (EnemyCurrent == null)
        {
            spawnTime -= Time.deltaTime;
            if (spawnTime <= 0)
            {
                Spawn();
            }
        }

        if (fairyTime > 0)
        {
            fairyTime -= Time.deltaTime;
            if (fairyTime <= 0)
            {
                CreateFairy();
            }
        }

        // The team's DPS feeds the MaxDps task, once a second.
        dpsTime -= Time.deltaTime;
        if (dpsTime <= 0)
        {
            dpsTime = 1;
            GameStat.DPS(HeroManager.Instance.DPS());
        }
    }

    public static void Init()
    {
        if (LevelList == null)
        {
            LevelList = Persistence.LoadLevels();
        }
    }

    /// <summary>
    /// The stage at index (0 is stage 1). Past the table the enemies, boss, count, goblin chance
    /// and drops repeat the table's rows in turn, and HP and gold keep growing from the last row:
    /// HP (and DPSOffline) times Increase_HP, gold (and GoldOffline) times Increase_Gold per stage.
    /// </summary>
    public static LevelInfo LoadLevel(int index)
    {
        if (index < LevelList.Count)
        {
            return LevelList[index];
        }
        LevelInfo last = LevelList[LevelList.Count - 1];
        LevelInfo row = LevelList[index % LevelList.Count];
        int steps = index - (LevelList.Count - 1);
        double hp = MathUtils.Pow(last.Increase_HP, steps);
        double gold = MathUtils.Pow(last.Increase_Gold, steps);

        LevelInfo level = new LevelInfo();
        level.Enemies = row.Enemies;
        level.EnemyCount = row.EnemyCount;
        level.GoblinChance = row.GoblinChance;
        level.Boss = row.Boss;
        level.Drops = row.Drops;
        level.EnemyHP = last.EnemyHP * hp;
        level.BossHP = last.BossHP * hp;
        level.DPSOffline = last.DPSOffline * hp;
        level.EnemyGolds = last.EnemyGolds * gold;
        level.BossGolds = last.BossGolds * gold;
        level.GoldOffline = last.GoldOffline * gold;
        level.Increase_HP = last.Increase_HP;
        level.Increase_Gold = last.Increase_Gold;
        return level;
    }

    void StartLevel()
    {
        // 0 is today's challenge: ChallengeLevel says which level that is.
        Level = LevelNumber == 0 ? ChallengeLevel() : LoadLevel(LevelNumber - 1);
        EnemyIndex = 0;
        spawnTime = SpawnDelay;
        GamePlay = true;
    }

    /// <summary>
    /// The daily challenge (LevelNumber 0) plays today's challenge level.
    /// </summary>
    LevelInfo ChallengeLevel()
    {
        return ChallengeManager.GetChallenge().Levels[Data.User.ChallengeDay];
    }

    /// <summary>
    /// Today's challenge was won: back to the Menu, where MainUI gives its reward.
    /// </summary>
    void ChallengeWon()
    {
        ChallengeManager.Win();
        StopGame();
        GameObject.Find("MainUI/Main/CutScene").GetComponent<CutSceneUI>().Show("Menu");
    }

    void Spawn()
    {
        int key;
        EnemyType type;
        double hp = Level.EnemyHP;
        double gold = Level.EnemyGolds;
        if (EnemyIndex >= Level.EnemyCount)
        {
            key = (int)Level.Boss;
            type = EnemyType.Boss;
            hp = Level.BossHP;
            gold = Level.BossGolds;
        }
        else if (UnityEngine.Random.Range(0f, 1f) < Level.GoblinChance)
        {
            key = (int)PrefabKey.Enemy.Goblin;
            type = EnemyType.Goblin;
            gold = Level.EnemyGolds * GoblinGold;
        }
        else
        {
            key = (int)Level.Enemies[UnityEngine.Random.Range(0, Level.Enemies.Length)];
            type = EnemyType.Normal;
        }

        GameObject go = PoolManager.GetObject(key);
        go.transform.position = EnemyPos;
        Enemy enemy = go.GetComponent<Enemy>();
        enemy.Init(type, hp, gold);
        EnemyCurrent = enemy;
    }

    /// <summary>
    /// Called once by the enemy whose HP reached zero.
    /// </summary>
    public void EnemyDie(Enemy enemy)
    {
        EnemyCurrent = null;
        GameStat.KillEnemy(enemy);
        PoolManager.GetParticle(PrefabKey.FX.Death, enemy.transform.position, 1);
        // A few coins share the gold; goblins and bosses burst into more.
        DropGolds(enemy.Gold, enemy.Type == EnemyType.Normal ? 2 : 8, enemy.transform);
        PoolManager.GetObject((int)PrefabKey.UI.Soul).GetComponent<DropSoul>().Init(enemy.transform.position, SoulTarget);

        if (enemy.Type == EnemyType.Boss)
        {
            PassLevel(enemy);
        }
        else
        {
            EnemyIndex++;
            spawnTime = SpawnDelay;
        }
    }

    /// <summary>
    /// count coins sharing gold (raised by the gold bonus) jump out at point and fly to the gold
    /// counter. Returns the gold they carry.
    /// </summary>
    public static double DropGolds(double gold, int count, Transform point)
    {
        gold *= 1 + GlobalState.PlayerState.GoldIncrease;
        for (int i = 0; i < count; i++)
        {
            PoolManager.GetObject((int)PrefabKey.UI.Gold).GetComponent<DropGold>().Init(gold / count, point);
        }
        return gold;
    }

    void PassLevel(Enemy boss)
    {
        if (LevelNumber == 0)
        {
            ChallengeWon();
            return;
        }
        GameStat.PassLevel();
        if (LevelNumber >= Data.User.Level)
        {
            Data.User.Level = LevelNumber + 1;
        }
        HeroManager.UnlockByLevel();
        GiveDrops(boss.transform);

        LevelNumber++;
        StartLevel();
    }

    /// <summary>
    /// The stage's drop table: each item drops with a chance of Param percent.
    /// </summary>
    void GiveDrops(Transform point)
    {
        for (int i = 0; i < Level.Drops.Count; i++)
        {
            DropItem item = Level.Drops[i];
            if (UnityEngine.Random.Range(0f, 100f) >= item.Param) continue;
            switch (item.Type)
            {
                case DropItem.DropType.Gold:
                    DropGolds(item.Change, 5, point);
                    break;
                case DropItem.DropType.Chip:
                    int chip = (int)(item.Change * (1 + GlobalState.PlayerState.ChipIncrease));
                    Data.User.Chip += chip;
                    GameStat.GetChip(chip);
                    break;
                case DropItem.DropType.Equip:
                    GetEquip(item.ItemID, item.Lv);
                    break;
            }
        }
    }

    /// <summary>
    /// A new item into the bag (new-equipment badge) or, for an artifact not owned yet, into the
    /// artifacts (new-artifact badge); kept in the save.
    /// </summary>
    static void GetEquip(int id, int lv)
    {
        Equip equip = EquipManager.GetEquip(id, lv);
        if (equip.Type == EquipType.Artifact)
        {
            if (EquipManager.ArtifactList.Exists(a => a.ID == id)) return;
            EquipManager.ArtifactList.Add(equip);
            Data.User.HasNewSkill = true;
        }
        else
        {
            EquipManager.EquipsBag.Add(equip);
            Data.User.HasNewEquip = true;
        }
        EquipManager.SaveEquips();
        GameStat.GetArtifact();
    }

    public void StopGame()
    {
        GamePlay = false;
        fairyTime = 0;
    }

    public void CreateFairy()
    {
        fairyTime = 0;
        PoolManager.GetObject((int)PrefabKey.Other.Fairy).GetComponent<Fairy>().Init();
    }

    /// <summary>
    /// The fairy left or was hit: the next one comes in 20 to 40 seconds.
    /// </summary>
    public void ResetFairy()
    {
        fairyTime = UnityEngine.Random.Range(FairyMin, FairyMax);
    }

    /// <summary>
    /// A soul reached the gauge: it fills by 1 plus the soul bonus, up to SoulMax.
    /// </summary>
    public void GetSoul()
    {
        Soul = Math.Min(SoulMax, Soul + 1 + GlobalState.PlayerState.SoulIncrease);
    }
}
