/*
 * Builds an empty GameObject for each prefab the game loads, registers it in Resources under
 * Prefabs/kind/name, and adds the components its kind needs. Enemy, boss, hero, shell, skill and
 * effect names come from the PrefabKey enums; chests, fairy, drops and UI items are listed by
 * hand. Register must run before anything loads from these paths.
 */
using System;
using UnityEngine;

/// <summary>
/// Prefab placeholders under the Resources paths the game's loader asks for
/// (Prefabs/&lt;kind&gt;/&lt;name&gt;), each carrying the script its kind needs. There is no art.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Heroes that fire shells; each gets Shell_&lt;name&gt; as its Shell, the others get no Shell
    /// set here.
    /// </summary>
    static readonly string[] Shooters = { "AiDe", "FaShi", "KaiEn", "LieMoRen", "MoNv", "WuYi", "XiaoShanRen", "YaoJiShi", "YinYuFaShi", "ZhuBaoShanRen" };

    public static void Register()
    {
        foreach (string name in Enum.GetNames(typeof(PrefabKey.Enemy))) Foe("Enemy", name);
        foreach (string name in Enum.GetNames(typeof(PrefabKey.Boss))) Foe("Boss", name);
        foreach (string name in Enum.GetNames(typeof(PrefabKey.Hero)))
        {
            GameObject hero = Make("Hero", name);
            hero.transform.Find("AttackPoint");
            HeroAI ai = hero.AddComponent<HeroAI>();
            // Every hero needs an FX member Hit_<name>, and every shooter a Shell_<name>;
            // Enum.Parse throws on a missing one.
            ai.Fx = (PrefabKey.FX)Enum.Parse(typeof(PrefabKey.FX), "Hit_" + name);
            if (Array.IndexOf(Shooters, name) >= 0)
            {
                ai.Shell = (PrefabKey.Shell)Enum.Parse(typeof(PrefabKey.Shell), "Shell_" + name);
            }
        }
        foreach (string name in Enum.GetNames(typeof(PrefabKey.Shell)))
        {
            // Null is an empty key with no prefab, here and for skills.
            if (name == "Null") continue;
            GameObject shell = Make("Shell", name);
            shell.AddComponent<Rigidbody2D>();
            shell.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            shell.AddComponent<Shell>();
        }
        foreach (string name in Enum.GetNames(typeof(PrefabKey.Skill)))
        {
            if (name == "Null") continue;
            // The skill's script is the type of the same name in the Game assembly.
            Make("Skill", name).AddComponent(Type.GetType(name + ", Game"));
        }
        foreach (string name in Enum.GetNames(typeof(PrefabKey.FX))) Make("FX", name);

        Make("Other", "Chest").AddComponent<FairyChest>();
        GameObject fairy = Make("Other", "Fairy");
        fairy.tag = "Fairy";
        // Tag and touch layer are set on the prefab, so every spawned copy carries them.
        fairy.layer = Layer.TouchLayer;
        fairy.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        fairy.AddComponent<Fairy>().Speed = 3;

        GameObject gold = Make("UI", "Gold");
        gold.AddComponent<Rigidbody2D>();
        gold.AddComponent<DropGold>();
        Make("UI", "Soul").AddComponent<DropSoul>();
        // Each icon's GoldChest gets a Target: gold, chip and diamond spaced 300 apart along y
        // 330.
        Icon("IconGold", new Vector3(-520, 330, 0));
        Icon("IconChip", new Vector3(-220, 330, 0));
        Icon("IconDiamond", new Vector3(80, 330, 0));
        foreach (string name in new[] { "LevelItem", "LevelItemCenter" })
        {
            GameObject item = Make("UI", name);
            item.AddComponent<BoxCollider>();
            item.AddComponent<UICenterOnClick>();
            item.transform.GetChild(0).GetChild(0);
        }
        // A task row shows one star per tier.
        Transform stars = Make("UI", "TaskItem").transform.Find("Stars");
        for (int i = 0; i < 6; i++) stars.Find("Star" + i);
        foreach (string name in new[] { "SkillItem", "HeroItem", "HeroSkillItem", "TeamHero", "TeamItem", "EquipItem", "ParamItem", "ParamItemLvUp", "DataText", "RankItem", "ArtifactItem" })
        {
            Make("UI", name);
        }
    }

    // An enemy's body is a trigger that the heroes' shells fly into.
    static void Foe(string kind, string name)
    {
        GameObject foe = Make(kind, name);
        BoxCollider2D body = foe.AddComponent<BoxCollider2D>();
        // A 2 by 4 trigger box: a shell entering it reaches Enemy.OnTriggerEnter2D, which makes
        // the shell attack.
        body.size = new Vector2(2, 4);
        body.isTrigger = true;
        foe.AddComponent<Enemy>();
    }

    static void Icon(string name, Vector3 target)
    {
        Make("UI", name).AddComponent<GoldChest>().Target = target;
    }

    static GameObject Make(string kind, string name)
    {
        // The same object is registered and returned, so components added after this call are on
        // the registered prefab.
        GameObject go = new GameObject(name);
        // Registered before any script is added, so only the copies wake up.
        Resources.Register("Prefabs/" + kind + "/" + name, go);
        return go;
    }
}
