using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What Unity would load from the three scene files: the root objects with their scripts, in a
/// start order that works, and the few children whose count or names the code reads. Every other
/// child is made when the code first looks it up.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Load", Load);
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Game", Game);
    }

    static void Load()
    {
        Root("AssetLoader").AddComponent<AssetLoader>();
        Root("PhoneListener").AddComponent<PhoneListener>();
        Root("Bmob").AddComponent<Bmob>();
        Root("ShareSDK").AddComponent<ShareManager>();
        // The name panel is off until the "ShowName" clip turns it on.
        GameObject load = Root("LoadUI");
        Transform main = load.transform.Find("Main");
        main.Find("EnterName").gameObject.SetActive(false);
        AnimationClip showName = new AnimationClip();
        showName.SetCurve("EnterName", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 1)));
        main.GetComponent<Animation>().AddClip(showName, "ShowName");
        load.AddComponent<LoadUI>();
    }

    static void Menu()
    {
        GameObject ui = Root("MainUI");
        Transform main = ui.transform.Find("Main");
        main.Find("CutScene").gameObject.AddComponent<CutSceneUI>();
        main.Find("Guide").gameObject.SetActive(false);
        main.Find("Offline").gameObject.AddComponent<AnimEvent>();
        foreach (string panel in new[] { "Player", "Hero", "Team", "Task", "Rank", "Offline", "Challenge", "Setting", "Equip", "Dialog", "Shop" })
        {
            main.Find(panel).gameObject.SetActive(false);
        }
        foreach (string panel in new[] { "Home", "Player", "Hero", "Team", "Task", "Rank", "Challenge", "Setting", "Dialog" })
        {
            HiddenAfter(main.Find(panel), "Show");
        }
        HiddenAfter(main.Find("Shop"), "ShowGold", "ShowChip", "ShowDiamond");
        // Show2 closes only the level-up view over the item.
        HiddenAfter(main.Find("Equip"), "Show", "Show3");
        main.Find("Player/Evolute").gameObject.SetActive(false);
        Children(main.Find("Challenge/Days"), "Day", 7);
        // A day's outline is off until ChallengeUI marks today's.
        for (int i = 0; i < 7; i++) main.Find("Challenge/Days/Day" + i + "/Outline").gameObject.SetActive(false);
        Transform languages = main.Find("Setting/Language/Panel/Language/ScrollView/Center");
        foreach (string language in Enum.GetNames(typeof(Internation.Language)))
        {
            languages.Find(language);
        }
        ui.AddComponent<GuideManager>();
        ui.AddComponent<MainUI>();
    }

    static void Game()
    {
        GameObject camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Camera view = camera.AddComponent<Camera>();

        // The battle area: a tap anywhere on the screen reaches it, behind the fairy.
        GameObject touch = Root("TouchArea");
        touch.tag = "Touch";
        touch.layer = Layer.TouchLayer;
        touch.transform.position = new Vector3(0, 0, 1);
        touch.AddComponent<BoxCollider2D>().size = new Vector2(2 * view.orthographicSize * view.aspect, 2 * view.orthographicSize);

        Root("OneKeyKill");
        Root("LevelManager").AddComponent<LevelManager>();
        Root("HeroManager").AddComponent<HeroManager>();
        Root("SkillManager").AddComponent<SkillManager>();

        GameObject player = Root("LiYa");
        Children(player.transform, "Trail", 5);
        player.AddComponent<PlayerCtl>();
        GameObject avatar = Root("Avatar");
        Children(avatar.transform, "Trail", 5);
        avatar.AddComponent<AvatarAI>();

        GameObject ui = Root("MainUI");
        Transform main = ui.transform.Find("Main");
        main.Find("CutScene").gameObject.AddComponent<CutSceneUI>();
        main.Find("Guide").gameObject.SetActive(false);
        main.Find("Desc").gameObject.SetActive(false);
        HiddenAfter(main.Find("Desc"), "ShowGold");
        main.Find("Menu").gameObject.AddComponent<AnimEvent>();
        // The pause menu's clip freezes time at its end (its SetTimeScale event).
        main.Find("Menu").GetComponent<Animation>().AddClip(new AnimationClip { length = 0.3333f }, "PauseMenu");
        Children(main.Find("Debug/Anims"), "Hero", 5);
        ui.AddComponent<GuideManager>();
        ui.AddComponent<GameUI>();
    }

    /// <summary>
    /// A panel closes by playing its clip backwards: the receiver's "SetActive" at the clip's start
    /// hides it then, as the pause menu's own event does.
    /// </summary>
    static void HiddenAfter(Transform panel, params string[] clips)
    {
        panel.gameObject.AddComponent<AnimEvent>();
        foreach (string name in clips)
        {
            AnimationClip clip = new AnimationClip();
            clip.AddEvent(new AnimationEvent { time = 0, functionName = "SetActive", objectReferenceParameter = panel.gameObject });
            panel.GetComponent<Animation>().AddClip(clip, name);
        }
    }

    static GameObject Root(string name)
    {
        return new GameObject(name);
    }

    static void Children(Transform parent, string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            parent.Find(name + i);
        }
    }
}
