using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Game scene's UI root (the "MainUI" object; its panels under "Main"): builds the skill
/// description, pause menu and debug overlay, and shows gold, stage, enemy HP, the soul gauge,
/// the skill bar and the damage numbers.
/// </summary>
public class GameUI : MonoBehaviour
{
    const int HurtCount = 8;
    const float HurtTime = 0.8f;

    /// <summary>
    /// The gold icon, bounced when a coin arrives.
    /// </summary>
    public static UIPlayTween TweenGold;

    Transform UI;
    DescUI DescUI;
    MenuUI MenuUI;
    DebugUI DebugUI;

    UILabel Gold;
    UILabel SceneName;
    UILabel Progress;
    GameObject EnemyHP;
    UISprite HPBar;
    UILabel HPValue;
    UISprite SoulBar;
    UILabel SoulValue;

    // PlayerManager.Info.Skills, kept as SkillManager keeps it (DebugUI's clear data drops Info),
    // and one button per entry: SkillBar/Skill0, Skill1 ...
    List<SkillInfo> Skills;
    Transform[] SkillBtns;

    // Damage numbers, reused in turn
    UILabel[] Hurts = new UILabel[HurtCount];
    float[] HurtTimes = new float[HurtCount];
    int HurtIndex;

    void Start()
    {
        UI = transform.Find("Main");
        DescUI = new DescUI(UI.Find("Desc"), this);
        MenuUI = new MenuUI(UI.Find("Menu"));
        DebugUI = new DebugUI(UI.Find("Debug"), this);
        UI.Find("Desc").gameObject.SetActive(false);
        UI.Find("Menu").gameObject.SetActive(false);
        UI.Find("Debug").gameObject.SetActive(false);

        TweenGold = UI.Find("StatuBar/Gold/Icon").GetComponent<UIPlayTween>();
        Gold = UI.Find("StatuBar/Gold/Value").GetComponent<UILabel>();
        SceneName = UI.Find("SceneName").GetComponent<UILabel>();
        Progress = UI.Find("Stage/Progress").GetComponent<UILabel>();
        EnemyHP = UI.Find("EnemyHP").gameObject;
        HPBar = UI.Find("EnemyHP/Bar").GetComponent<UISprite>();
        HPValue = UI.Find("EnemyHP/Value").GetComponent<UILabel>();
        SoulBar = UI.Find("SkillBar/Soul").GetComponent<UISprite>();
        SoulValue = UI.Find("SkillBar/Soul/Value").GetComponent<UILabel>();

        UIController.RegisteredCallBack(UI.Find("Btn_Pause"), () => MenuUI.ShowUI(true), AudioList.UI_Clcik);

        Skills = PlayerManager.Info.Skills;
        SkillBtns = new Transform[Skills.Count];
        for (int i = 0; i < Skills.Count; i++)
        {
            int index = i;
            Transform btn = UI.Find("SkillBar/Skill" + i);
            SkillBtns[i] = btn;
            UIEventListener.Get(btn.gameObject).onClick = (sender) => UseSkill(index);
            UIEventListener.Get(btn.Find("Btn_Desc").gameObject).onClick = (sender) =>
            {
                DescUI.ShowUI(Skills[index]);
            };
            // The last entry (no skill) stands for the evolution in PlayerUI, not for the battle.
            btn.gameObject.SetActive(Skills[i].ID != (int)PrefabKey.Skill.Null);
        }

        for (int i = 0; i < HurtCount; i++)
        {
            Hurts[i] = UI.Find("Hurt/" + i).GetComponent<UILabel>();
            Hurts[i].gameObject.SetActive(false);
        }
        PlayerCtl.AttackEvent += ShowHurt;

        // A new player's first battle is guided.
        if (!Data.User.FirstGameGuided)
        {
            GuideManager.Instance.BeginGuide(Guide.GuideType.FirstGame);
        }
    }

    void OnDestroy()
    {
        PlayerCtl.AttackEvent -= ShowHurt;
    }

    void Update()
    {
        DebugUI.ShowUI();

        Gold.text = GHTool.ShowDoubleInShortString(Data.User.Gold);

        LevelManager mgr = LevelManager.Instance;
        SceneName.text = LevelManager.LevelNumber == 0
            ? Internation.GetProperty("TxtChallenge")
            : string.Format(Internation.GetProperty("TxtStage"), LevelManager.LevelNumber);
        Progress.text = mgr.EnemyIndex >= mgr.Level.EnemyCount
            ? Internation.GetProperty("TxtBoss")
            : string.Format("{0}/{1}", mgr.EnemyIndex, mgr.Level.EnemyCount);

        Enemy enemy = mgr.EnemyCurrent;
        EnemyHP.SetActive(enemy != null);
        if (enemy != null)
        {
            HPBar.fillAmount = (float)(enemy.HP / enemy.HPMax);
            HPValue.text = GHTool.ShowDoubleInShortString(enemy.HP);
        }

        SoulBar.fillAmount = mgr.Soul / LevelManager.SoulMax;
        SoulValue.text = string.Format("{0}/{1}", (int)mgr.Soul, LevelManager.SoulMax);

        ShowSkills();
        HideHurts();
    }

    /// <summary>
    /// Each skill's icon, lock, cooldown (mask and seconds left) and whether it can be tapped.
    /// </summary>
    void ShowSkills()
    {
        for (int i = 0; i < Skills.Count; i++)
        {
            SkillInfo info = Skills[i];
            if (info.ID == (int)PrefabKey.Skill.Null) continue;
            Transform btn = SkillBtns[i];
            btn.GetComponent<UISprite>().spriteName = info.SpriteName;
            btn.Find("Lock").gameObject.SetActive(!Unlocked(i, info));
            btn.Find("Mask").GetComponent<UISprite>().fillAmount = info.CD > 0 ? info.LastTime / info.CD : 0;
            btn.Find("Time").GetComponent<UILabel>().text = info.LastTime > 0 ? Mathf.Ceil(info.LastTime).ToString() : "";
            btn.GetComponent<BoxCollider>().enabled = CanUse(i, info);
        }
    }

    /// <summary>
    /// The skills of the tables once learnt (PlayerUI); SuperAttack and OneKill, which have no
    /// cooldown, while the soul gauge is full.
    /// </summary>
    static bool Unlocked(int index, SkillInfo info)
    {
        if (IsSoulSkill(info))
        {
            return LevelManager.Instance.Soul >= LevelManager.SoulMax;
        }
        return Data.User.SkillHex[index] > 0;
    }

    static bool IsSoulSkill(SkillInfo info)
    {
        return info.ID == (int)PrefabKey.Skill.SuperAttack || info.ID == (int)PrefabKey.Skill.OneKill;
    }

    static bool CanUse(int index, SkillInfo info)
    {
        return Unlocked(index, info) && info.LastTime <= 0;
    }

    void UseSkill(int index)
    {
        SkillInfo info = Skills[index];
        if (!CanUse(index, info)) return;
        if (IsSoulSkill(info))
        {
            LevelManager.Instance.Soul = 0;
        }
        SkillManager.Instance.UseSkill(index);
    }

    /// <summary>
    /// PlayerCtl.AttackEvent: the damage at the enemy's HUD for a moment, red for a crit.
    /// </summary>
    void ShowHurt(Transform hud, bool isCrit, double damage)
    {
        UILabel label = Hurts[HurtIndex];
        HurtTimes[HurtIndex] = HurtTime;
        HurtIndex = (HurtIndex + 1) % HurtCount;
        label.text = GHTool.ShowDoubleInShortString(damage);
        label.color = isCrit ? Color.red : Color.white;
        label.transform.position = hud.position;
        label.gameObject.SetActive(true);
    }

    void HideHurts()
    {
        for (int i = 0; i < HurtCount; i++)
        {
            if (HurtTimes[i] > 0)
            {
                HurtTimes[i] -= Time.deltaTime;
                if (HurtTimes[i] <= 0)
                {
                    Hurts[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
