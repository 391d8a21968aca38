/*
 * Drives an equipment detail window with three panels: an item panel for gear worn by the player
 * or a hero, a level-up panel, and an artifact panel. The UpdateUI overloads fill a panel from an
 * Equip and set Method (1–4), which records who owns the slot and whether the item is worn. The
 * button callbacks wired in the constructor read Method to decide how LevelUp, Equip, Sell and
 * Remove move the item between EquipManager.EquipsBag and EquipsUsed, change the owner's slot, and
 * notify MainUI. Stat rows come from pooled prefabs and are stacked downward by a shared row
 * counter that each refresh resets. Show and hide both go through one Animation, and requests made
 * while a clip is still playing are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipUI
{
    #region variables
    /// <summary>
    /// Row layout: row n sits at StartY + n * OffsetY, so rows 0, 1 and 2 land at y = 70, 30 and
    /// -10.
    /// </summary>
    private const int StartY = 70;
    private const int OffsetY = -40;
    private const string ShowAnim2 = "Show2";
    private const string ShowAnim3 = "Show3";
    /// <summary>
    /// Highest value of Equip.Lv. At this level the level-up button is replaced by the Btn_Max
    /// marker.
    /// </summary>
    private const int MaxLevel = 4;
    /// <summary>
    /// Row-count thresholds used to turn on the BoxCollider of each stat row in the item, artifact
    /// and level-up lists.
    /// </summary>
    private const int ParamCountEquip = 3;
    private const int ParamCountLvUp = 6;

    private Transform UI;
    private GameObject mGo;
    private MainUI Main;
    private Animation Anim;

    private UISprite Icon;
    private UISprite Lv;
    private UILabel Name;
    private UISprite[] Stars;
    private List<GameObject> ParamObjs = new List<GameObject>();
    private List<GameObject> ParamObjsLvUp = new List<GameObject>();
    private Transform ListView;
    private Transform ListViewLvUp;
    private UILabel Cost;
    /// <summary>
    /// Chip price of the next level, cached by the item-panel UpdateUI so the parameterless ShowUI
    /// can re-check affordability without the Equip.
    /// </summary>
    private int LvUpCost;

    private UISprite BtnLvUpSprite;
    private Collider BtnLvUpCollider;

    private GameObject BtnLvUp;
    private GameObject BtnMax;
    private GameObject BtnEquip;
    private GameObject BtnRemove;

    private UISprite Suit_Weapon;
    private UISprite Suit_Chest;
    private UISprite Suit_Hat;
    private UISprite Suit_Shoe;
    private UILabel SuitParam;

    /// <summary>
    /// Action mode set by the item-panel UpdateUI overloads: 1 = player, item not in slot; 2 =
    /// player, item worn; 3 = hero, item not in slot; 4 = hero, item worn. Equip, Sell, Remove and
    /// LevelUp branch on it, and it is passed to Main.ResetEquipList.
    /// </summary>
    private int Method;

    private PlayerInfo Player;
    private HeroInfo Hero;
    private Equip TargetEquip;

    /// <summary>
    /// Next free row slot for AddParam (both overloads). index2 does the same for AddParamLvUp, so
    /// the level-up list stacks independently.
    /// </summary>
    private int index;
    private int index2;

    private Transform ListViewArt;
    private UISprite IconArt;
    private UILabel LvArt;
    private UILabel NameArt;
    private UILabel DescArt;
    private List<GameObject> ParamObjsArt = new List<GameObject>();

    #endregion

    #region base

    /// <summary>
    /// Resolves every widget by a fixed hierarchy path under ui, so renaming a child in the prefab
    /// breaks the matching Find here. It then registers the button callbacks and applies the
    /// current language.
    /// </summary>
    public EquipUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        Icon = UI.Find("Item/Icon").GetComponent<UISprite>();
        Lv = UI.Find("Item/Icon/Lv").GetComponent<UISprite>();
        Name = UI.Find("Item/Name").GetComponent<UILabel>();
        Cost = UI.Find("Item/Btn_LvUp/Cost").GetComponent<UILabel>();
        // Exactly five star sprites are taken from the first five children of Item/Stars in
        // sibling order. Levels 0..MaxLevel map onto these indices.
        Stars = new UISprite[5];
        var starsTran = UI.Find("Item/Stars");
        for (var i = 0; i < Stars.Length; i++)
        {
            Stars[i] = starsTran.GetChild(i).GetComponent<UISprite>();
        }

        IconArt = UI.Find("Artifact/Icon").GetComponent<UISprite>();
        LvArt = UI.Find("Artifact/Icon/Lv").GetComponent<UILabel>();
        NameArt = UI.Find("Artifact/Name").GetComponent<UILabel>();
        DescArt = UI.Find("Artifact/Desc").GetComponent<UILabel>();

        BtnEquip = UI.Find("Item/Btn_Equip").gameObject;
        BtnRemove = UI.Find("Item/Btn_Remove").gameObject;
        BtnLvUp = UI.Find("Item/Btn_LvUp").gameObject;
        BtnMax = UI.Find("Item/Btn_Max").gameObject;
        BtnLvUpSprite = BtnLvUp.GetComponent<UISprite>();
        BtnLvUpCollider = BtnLvUp.GetComponent<Collider>();

        Suit_Weapon = UI.Find("Item/SuitList/Weapon").GetComponent<UISprite>();
        Suit_Chest = UI.Find("Item/SuitList/Chest").GetComponent<UISprite>();
        Suit_Hat = UI.Find("Item/SuitList/Hat").GetComponent<UISprite>();
        Suit_Shoe = UI.Find("Item/SuitList/Shoe").GetComponent<UISprite>();
        SuitParam = UI.Find("Item/SuitList/Param").GetComponent<UILabel>();
        ListView = UI.Find("Item/ParamList/ScrollView/Center");
        ListViewLvUp = UI.Find("LevelUp/Panel/ParamList/ScrollView/Center");
        ListViewArt = UI.Find("Artifact/ParamList/ScrollView/Center");

        UIController.RegisteredCallBack(UI.Find("Item/Btn_LvUp"), ShowLevelUp);
        // Selling first opens a confirmation dialog with the item's Worth formatted into the
        // localized text. Sell runs only as that dialog's callback.
        UIController.RegisteredCallBack(UI.Find("Item/Btn_Sell"), () =>
        {
            DialogUI.Instance.ShowDialog(string.Format(Internation.GetProperty("SellEquip"), TargetEquip.Level.Worth),
                Sell);
        });
        UIController.RegisteredCallBack(BtnEquip.transform, Equip);
        UIController.RegisteredCallBack(BtnRemove.transform, Remove);
        UIController.RegisteredCallBack(UI.Find("LevelUp/Panel/Btn_Yes"), LevelUp);
        // "No" closes the level-up panel by reversing its own clip, ShowAnim2, not the main window
        // clip.
        UIController.RegisteredCallBack(UI.Find("LevelUp/Panel/Btn_No"), () => { ShowUI(false, ShowAnim2); },
            AudioList.UI_Close);
        // Each close button reverses the clip of the panel it sits on: the default "Show" for the
        // item panel, Show2 for level-up, Show3 for the artifact panel.
        UIEventListener.Get(UI.Find("Item/Btn_Close").gameObject).onClick = delegate
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false);
        };
        UIEventListener.Get(UI.Find("LevelUp/Panel/Btn_Close").gameObject).onClick = delegate
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, ShowAnim2);
        };
        UIEventListener.Get(UI.Find("Artifact/Btn_Close").gameObject).onClick = delegate
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, ShowAnim3);
        };

        // Subscribes before the first call so the static button captions are rewritten whenever
        // Internation.InitEvent fires, not only at construction.
        Internation.InitEvent += InitLanguage;
        InitLanguage();
    }

    /// <summary>
    /// 初始化语言
    /// </summary>
    private void InitLanguage()
    {
        UI.Find("Item/Btn_LvUp/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtLvUp");
        UI.Find("Item/Btn_Equip/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtEquip");
        UI.Find("Item/Btn_Sell/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtSell");
        UI.Find("Item/Btn_Remove/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtRemove");
        UI.Find("Item/Btn_Max/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtMaxLv");
        UI.Find("LevelUp/Panel/Title").GetComponent<UILabel>().text = Internation.GetProperty("TxtLvUp");
        UI.Find("LevelUp/Panel/Btn_Yes/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TxtYes");
        UI.Find("LevelUp/Panel/Btn_No/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TxtNo");
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    /// <param name="isShow">显示或隐藏</param>
    /// <param name="animName">播放动画的名称</param>
    private void ShowUI(bool isShow, string animName = "Show")
    {
        //播放动画未结束直接退出
        if (Anim.isPlaying) return;
        // Any show or hide request while any clip is playing is ignored, so a close clicked during
        // the opening animation has no effect.
        if (isShow)
        {
            mGo.SetActive(true);
            Anim[animName].normalizedTime = 0;
            Anim[animName].speed = 1;
            Anim.Play(animName);
            AudioManager.Play(AudioList.UI_Slide);
        }
        else
        {
            Anim[animName].normalizedTime = 1;
            Anim[animName].speed = -1;
            Anim.Play(animName);
        }
    }

    /// <summary>
    /// 刷新窗口
    /// </summary>
    public void ShowUI()
    {
        if (!mGo.activeSelf) return;
        Data.UserInfo data = Data.User;
        if (data.Chip >= LvUpCost)
        {
            BtnLvUpSprite.spriteName = "Btn_2";
            BtnLvUpCollider.enabled = true;
        }
        else
        {
            BtnLvUpSprite.spriteName = "Btn_Lock";
            BtnLvUpCollider.enabled = false;
        }
    }

    /// <summary>
    /// 显示窗口(神器)
    /// </summary>
    public void UpdateUI(Equip equip)
    {
        TargetEquip = equip;
        IconArt.spriteName = TargetEquip.Icon;
        LvArt.text = string.Format("Lv.{0}", TargetEquip.Lv + 1);
        NameArt.text = Internation.GetProperty(TargetEquip.Name);
        DescArt.text = Internation.GetProperty(TargetEquip.Name + "_Desc");

        // The "Show" clip's speed is forced back to forward here, but the artifact panel itself
        // opens with ShowAnim3.
        Anim["Show"].speed = 1;
        ShowUI(true, ShowAnim3);

        //加载属性
        index = 0;
        // Earlier rows are deactivated and the list emptied before redrawing, and index is reset
        // to 0 so the new rows start again at StartY.
        for (var i = 0; i < ParamObjsArt.Count; i++)
        {
            ParamObjsArt[i].SetActive(false);
        }
        ParamObjsArt.Clear();

        var level = TargetEquip.Level;
        if (level.Damage > 0)
        {
            AddParam("DMG", GHTool.ShowDoubleInShortString(level.Damage));
        }
        if (level.DamageIncrease > 0)
        {
            AddParam("DPS", level.DamageIncrease.ToString("p1"));
        }
        if (level.Crit > 0)
        {
            AddParam("Crit", level.Crit.ToString("p1"));
        }
        if (level.CritDamage > 0)
        {
            AddParam("CritDamage", level.CritDamage.ToString("p1"));
        }
        if (level.GoldIncrease > 0)
        {
            AddParam("Gold", level.GoldIncrease.ToString("p1"));
        }
        if (level.ChipIncrease > 0)
        {
            AddParam("Chip", level.ChipIncrease.ToString("p1"));
        }
        if (level.SoulIncrease > 0)
        {
            AddParam("Soul", level.SoulIncrease.ToString("p1"));
        }
        if (level.SkillCD > 0)
        {
            AddParam("SkillCD", level.SkillCD.ToString("p1"));
        }
        if (level.SkillDuring > 0)
        {
            AddParam("SkillDuring", level.SkillDuring.ToString("p1"));
        }
        if (level.BossDMG > 0)
        {
            AddParam("BossDMG", level.BossDMG.ToString("p1"));
        }

        // Collider enablement is all-or-nothing across the list. With 3 rows every collider is
        // off, and with 4 rows every one is on.
        for (var i = 0; i < ParamObjsArt.Count; i++)
        {
            ParamObjsArt[i].GetComponent<BoxCollider>().enabled = ParamObjsArt.Count > ParamCountEquip;
        }
    }

    /// <summary>
    /// 显示窗口(玩家)
    /// </summary>
    public void UpdateUI(Equip equip, PlayerInfo player)
    {
        //不为null表示从装备列表打开，否则：1.LevelUp 2.Sell 3.Equip 4.Remove
        if (equip != null)
        {
            ShowUI(true);
            TargetEquip = equip;
        }
        Player = player;
        Hero = null;

        Icon.spriteName = TargetEquip.Icon;
        // The level badge sprite name is built from the raw level, for example Lv 2 gives
        // "ItemLv2".
        Lv.spriteName = "ItemLv" + TargetEquip.Lv;
        Name.text = Internation.GetProperty(TargetEquip.Name);
        LvUpCost = TargetEquip.Level.ChipCost;
        Cost.text = LvUpCost.ToString();
        // Star i is shown when Lv >= i, so Lv 0 lights one star and Lv 4 lights all five.
        for (var i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive(TargetEquip.Lv >= i);
        }

        //加载属性
        index = 0;
        for (var i = 0; i < ParamObjs.Count; i++)
        {
            ParamObjs[i].SetActive(false);
        }
        ParamObjs.Clear();

        Equip targetOld = null;
        // targetOld is whatever the player currently wears in the slot matching this item's type.
        // It stays null for a type outside the four slots.
        switch (TargetEquip.Type)
        {
            case EquipType.Weapon:
                targetOld = player.Weapon;
                break;
            case EquipType.Chest:
                targetOld = player.Chest;
                break;
            case EquipType.Hat:
                targetOld = player.Hat;
                break;
            case EquipType.Shoe:
                targetOld = player.Shoe;
                break;
        }
        // A comparison is shown only when a different item occupies the slot. A row appears if
        // either item has the stat, so a stat the new item lacks shows as a drop. With an empty
        // slot, or when the item is the one worn, values are shown against a zero baseline.
        if ((targetOld != null) && (targetOld != TargetEquip))
        {
            if ((TargetEquip.Level.Damage > 0) || (targetOld.Level.Damage > 0))
            {
                AddParamDouble("DMG", TargetEquip.Level.Damage, targetOld.Level.Damage);
            }
            if ((TargetEquip.Level.DamageIncrease > 0) || (targetOld.Level.DamageIncrease > 0))
            {
                AddParamFloat("DPS", TargetEquip.Level.DamageIncrease, targetOld.Level.DamageIncrease);
            }
            if ((TargetEquip.Level.Crit > 0) || (targetOld.Level.Crit > 0))
            {
                AddParamFloat("Crit", TargetEquip.Level.Crit, targetOld.Level.Crit);
            }
            if ((TargetEquip.Level.CritDamage > 0) || (targetOld.Level.CritDamage > 0))
            {
                AddParamFloat("CritDamage", TargetEquip.Level.CritDamage, targetOld.Level.CritDamage);
            }
            if ((TargetEquip.Level.GoldIncrease > 0) || (targetOld.Level.GoldIncrease > 0))
            {
                AddParamFloat("Gold", TargetEquip.Level.GoldIncrease, targetOld.Level.GoldIncrease);
            }
            if ((TargetEquip.Level.ChipIncrease > 0) || (targetOld.Level.ChipIncrease > 0))
            {
                AddParamFloat("Chip", TargetEquip.Level.ChipIncrease, targetOld.Level.ChipIncrease);
            }
            if ((TargetEquip.Level.SoulIncrease > 0) || (targetOld.Level.SoulIncrease > 0))
            {
                AddParamFloat("Soul", TargetEquip.Level.SoulIncrease, targetOld.Level.SoulIncrease);
            }
            if ((TargetEquip.Level.SkillCD > 0) || (targetOld.Level.SkillCD > 0))
            {
                AddParamFloat("SkillCD", TargetEquip.Level.SkillCD, targetOld.Level.SkillCD);
            }
            if ((TargetEquip.Level.SkillDuring > 0) || (targetOld.Level.SkillDuring > 0))
            {
                AddParamFloat("SkillDuring", TargetEquip.Level.SkillDuring, targetOld.Level.SkillDuring);
            }
            if ((TargetEquip.Level.BossDMG > 0) || (targetOld.Level.BossDMG > 0))
            {
                AddParamFloat("BossDMG", TargetEquip.Level.BossDMG, targetOld.Level.BossDMG);
            }
        }
        else
        {
            if (TargetEquip.Level.Damage > 0)
            {
                AddParamDouble("DMG", TargetEquip.Level.Damage);
            }
            if (TargetEquip.Level.DamageIncrease > 0)
            {
                AddParamFloat("DPS", TargetEquip.Level.DamageIncrease);
            }
            if (TargetEquip.Level.Crit > 0)
            {
                AddParamFloat("Crit", TargetEquip.Level.Crit);
            }
            if (TargetEquip.Level.CritDamage > 0)
            {
                AddParamFloat("CritDamage", TargetEquip.Level.CritDamage);
            }
            if (TargetEquip.Level.GoldIncrease > 0)
            {
                AddParamFloat("Gold", TargetEquip.Level.GoldIncrease);
            }
            if (TargetEquip.Level.ChipIncrease > 0)
            {
                AddParamFloat("Chip", TargetEquip.Level.ChipIncrease);
            }
            if (TargetEquip.Level.SoulIncrease > 0)
            {
                AddParamFloat("Soul", TargetEquip.Level.SoulIncrease);
            }
            if (TargetEquip.Level.SkillCD > 0)
            {
                AddParamFloat("SkillCD", TargetEquip.Level.SkillCD);
            }
            if (TargetEquip.Level.SkillDuring > 0)
            {
                AddParamFloat("SkillDuring", TargetEquip.Level.SkillDuring);
            }
            if (TargetEquip.Level.BossDMG > 0)
            {
                AddParamFloat("BossDMG", TargetEquip.Level.BossDMG);
            }
        }

        // The four suit icons switch to their "2" variant for each filled slot. The bonus text
        // turns green only when all four slots are filled.
        Suit_Weapon.spriteName = (player.Weapon == null) ? "Equip_Weapon" : "Equip_Weapon2";
        Suit_Chest.spriteName = (player.Chest == null) ? "Equip_Chest" : "Equip_Chest2";
        Suit_Hat.spriteName = (player.Hat == null) ? "Equip_Hat" : "Equip_Hat2";
        Suit_Shoe.spriteName = (player.Shoe == null) ? "Equip_Shoe" : "Equip_Shoe2";
        SuitParam.text = GetSuitParam();
        if ((player.Weapon != null) && (player.Chest != null) && (player.Hat != null) && (player.Shoe != null))
        {
            SuitParam.color = Color.green;
        }
        else
        {
            SuitParam.color = Color.gray;
        }

        // An empty slot (targetOld null) also counts as "not worn", so Method 1 and the Equip
        // button cover both replacing and first-time equipping.
        if (targetOld != TargetEquip)
        {
            Method = 1;
            BtnEquip.SetActive(true);
            BtnRemove.SetActive(false);
        }
        else
        {
            Method = 2;
            BtnEquip.SetActive(false);
            BtnRemove.SetActive(true);
        }

        // Rows get colliders only when there are more than ParamCountEquip (3) of them. The hero
        // overload uses >= instead.
        for (var i = 0; i < ParamObjs.Count; i++)
        {
            ParamObjs[i].GetComponent<BoxCollider>().enabled = ParamObjs.Count > ParamCountEquip;
        }

        // Exactly one of the two buttons is active for levels 0..4. A level above MaxLevel would
        // hide both.
        BtnLvUp.SetActive(TargetEquip.Lv < MaxLevel);
        BtnMax.SetActive(TargetEquip.Lv == MaxLevel);
    }

    /// <summary>
    /// Scales the configured suit bonus by the current owner's equip rate; Player is checked first
    /// and Hero is used otherwise. Each positive field rebuilds result from scratch, so the
    /// returned text is for the last positive field in the order checked, or empty if none is
    /// positive.
    /// </summary>
    private string GetSuitParam()
    {
        EquipLevel param;
        if (Player != null)
        {
            param = Config.Instance.SuitParam * Player.EquipRate();
        }
        else
        {
            param = Config.Instance.SuitParam * Hero.EquipPercent();
        }

        var result = string.Empty;
        var head = Internation.GetProperty("TxtSuit");
        if (param.Damage > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("DMG"), param.Damage.ToString("p1"));
        }
        if (param.DamageIncrease > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("DPS"),
                param.DamageIncrease.ToString("p1"));
        }
        if (param.Crit > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("Crit"), param.Crit.ToString("p1"));
        }
        if (param.CritDamage > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("CritDamage"),
                param.CritDamage.ToString("p1"));
        }
        if (param.GoldIncrease > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("Gold"),
                param.GoldIncrease.ToString("p1"));
        }
        if (param.ChipIncrease > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("Chip"),
                param.ChipIncrease.ToString("p1"));
        }
        if (param.SoulIncrease > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("Soul"),
                param.SoulIncrease.ToString("p1"));
        }
        // Skill cooldown is the one field shown with a minus sign, since this bonus is reported as
        // a reduction.
        if (param.SkillCD > 0)
        {
            result = string.Format("{0} {1}-{2}", head, Internation.GetProperty("SkillCD"),
                param.SkillCD.ToString("p1"));
        }
        if (param.SkillDuring > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("SkillDuring"),
                param.SkillDuring.ToString("p1"));
        }
        if (param.BossDMG > 0)
        {
            result = string.Format("{0} {1}+{2}", head, Internation.GetProperty("BossDMG"),
                param.BossDMG.ToString("p1"));
        }
        return result;
    }

    /// <summary>
    /// 显示窗口(英雄)
    /// </summary>
    public void UpdateUI(Equip equip, HeroInfo hero)
    {
        if (equip != null)
        {
            ShowUI(true);
            TargetEquip = equip;
        }
        // Clearing Player is what sends GetSuitParam to Hero.EquipPercent.
        Player = null;
        Hero = hero;

        Lv.spriteName = "ItemLv" + TargetEquip.Lv;
        Icon.spriteName = TargetEquip.Icon;
        Name.text = Internation.GetProperty(TargetEquip.Name);
        LvUpCost = TargetEquip.Level.ChipCost;
        Cost.text = LvUpCost.ToString();
        for (var i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive(TargetEquip.Lv >= i);
        }

        //加载属性
        index = 0;
        for (var i = 0; i < ParamObjs.Count; i++)
        {
            ParamObjs[i].SetActive(false);
        }
        ParamObjs.Clear();

        Equip targetOld = null;
        switch (TargetEquip.Type)
        {
            case EquipType.Weapon:
                targetOld = Hero.Weapon;
                break;
            case EquipType.Chest:
                targetOld = Hero.Chest;
                break;
            case EquipType.Hat:
                targetOld = Hero.Hat;
                break;
            case EquipType.Shoe:
                targetOld = Hero.Shoe;
                break;
        }
        // Same comparison rule as the player view: a row appears when either the new or the worn
        // item has the stat.
        if ((targetOld != null) && (targetOld != TargetEquip))
        {
            if ((TargetEquip.Level.Damage > 0) || (targetOld.Level.Damage > 0))
            {
                AddParamDouble("DMG", TargetEquip.Level.Damage, targetOld.Level.Damage);
            }
            if ((TargetEquip.Level.TeamDMG > 0) || (targetOld.Level.TeamDMG > 0))
            {
                AddParamFloat("HeroDPS", TargetEquip.Level.TeamDMG, targetOld.Level.TeamDMG);
            }
            if ((TargetEquip.Level.TeamSpeed > 0) || (targetOld.Level.TeamSpeed > 0))
            {
                AddParamFloat("HeroSpeed", TargetEquip.Level.TeamSpeed, targetOld.Level.TeamSpeed);
            }
            if ((TargetEquip.Level.BossDMG > 0) || (targetOld.Level.BossDMG > 0))
            {
                AddParamFloat("BossDMG", TargetEquip.Level.BossDMG, targetOld.Level.BossDMG);
            }
            if ((TargetEquip.Level.GoldIncrease > 0) || (targetOld.Level.GoldIncrease > 0))
            {
                AddParamFloat("Gold", TargetEquip.Level.GoldIncrease, targetOld.Level.GoldIncrease);
            }
            if ((TargetEquip.Level.ChipIncrease > 0) || (targetOld.Level.ChipIncrease > 0))
            {
                AddParamFloat("Chip", TargetEquip.Level.ChipIncrease, targetOld.Level.ChipIncrease);
            }
            if ((TargetEquip.Level.SoulIncrease > 0) || (targetOld.Level.SoulIncrease > 0))
            {
                AddParamFloat("Soul", TargetEquip.Level.SoulIncrease, targetOld.Level.SoulIncrease);
            }
        }
        else
        {
            if (TargetEquip.Level.Damage > 0)
            {
                AddParamDouble("DMG", TargetEquip.Level.Damage);
            }
            if (TargetEquip.Level.TeamDMG > 0)
            {
                AddParamFloat("HeroDPS", TargetEquip.Level.TeamDMG);
            }
            if (TargetEquip.Level.TeamSpeed > 0)
            {
                AddParamFloat("HeroSpeed", TargetEquip.Level.TeamSpeed);
            }
            if (TargetEquip.Level.BossDMG > 0)
            {
                AddParamFloat("BossDMG", TargetEquip.Level.BossDMG);
            }
            if (TargetEquip.Level.GoldIncrease > 0)
            {
                AddParamFloat("Gold", TargetEquip.Level.GoldIncrease);
            }
            if (TargetEquip.Level.ChipIncrease > 0)
            {
                AddParamFloat("Chip", TargetEquip.Level.ChipIncrease);
            }
            if (TargetEquip.Level.SoulIncrease > 0)
            {
                AddParamFloat("Soul", TargetEquip.Level.SoulIncrease);
            }
        }

        Suit_Weapon.spriteName = (hero.Weapon == null) ? "Equip_Weapon" : "Equip_Weapon2";
        Suit_Chest.spriteName = (hero.Chest == null) ? "Equip_Chest" : "Equip_Chest2";
        Suit_Hat.spriteName = (hero.Hat == null) ? "Equip_Hat" : "Equip_Hat2";
        Suit_Shoe.spriteName = (hero.Shoe == null) ? "Equip_Shoe" : "Equip_Shoe2";
        SuitParam.text = GetSuitParam();
        if ((hero.Weapon != null) && (hero.Chest != null) && (hero.Hat != null) && (hero.Shoe != null))
        {
            SuitParam.color = Color.green;
        }
        else
        {
            SuitParam.color = Color.gray;
        }

        if (targetOld != TargetEquip)
        {
            Method = 3;
            BtnEquip.SetActive(true);
            BtnRemove.SetActive(false);
        }
        else
        {
            Method = 4;
            BtnEquip.SetActive(false);
            BtnRemove.SetActive(true);
        }

        // Uses >= here, so exactly three hero rows already enable the colliders, while the player
        // and artifact lists need four.
        for (var i = 0; i < ParamObjs.Count; i++)
        {
            ParamObjs[i].GetComponent<BoxCollider>().enabled = ParamObjs.Count >= ParamCountEquip;
        }

        BtnLvUp.SetActive(TargetEquip.Lv < MaxLevel);
        BtnMax.SetActive(TargetEquip.Lv == MaxLevel);
    }

    /// <param name="name">属性名称</param>
    /// <param name="now">新装备值</param>
    /// <param name="last">老装备值</param>
    private void AddParamDouble(string name, double now, double last = 0)
    {
        var offset = now - last;
        AddParam(name, GHTool.ShowDoubleInShortString(now),
            (offset >= 0) ? GHTool.ShowDoubleInShortString(offset) : "-" + GHTool.ShowDoubleInShortString(-offset),
            offset >= 0);
    }

    /// <summary>
    /// Percent stats use the "p1" format, which carries its own sign. Example: now 0.125, last 0.1
    /// gives offset 0.025, shown as 2.5% and marked as a rise.
    /// </summary>
    private void AddParamFloat(string name, float now, float last = 0)
    {
        var offset = now - last;
        AddParam(name, now.ToString("p1"), offset.ToString("p1"), offset >= 0);
    }

    /// <summary>
    /// Builds one comparison row in the item list with NGUI colour markup. A rise prints as "Name
    /// +now &gt; [00ff00]+offset[-]" with the ParamUp icon. A drop uses [ff0000] with no added
    /// plus, because the offset string already starts with '-'. The "[-]" ends the colour.
    /// </summary>
    private void AddParam(string name, string now, string offset, bool isUp = true)
    {
        var item = PoolManager.GetObject((int)PrefabKey.UI.ParamItem);
        item.transform.parent = ListView;
        item.transform.localScale = Vector3.one;
        // Post-increment: the row uses the current index, then the next row moves 40 units lower.
        item.transform.localPosition = new Vector3(0, StartY + index++ * OffsetY);
        item.transform.Find("Param").GetComponent<UILabel>().text = string.Format("{0} +{1} > {3}{2}[-]",
            Internation.GetProperty(name), now, offset, isUp ? "[00ff00]+" : "[ff0000]");
        item.transform.Find("Icon").GetComponent<UISprite>().spriteName = isUp ? "ParamUp" : "ParamDown";
        item.gameObject.SetActive(true);
        ParamObjs.Add(item.gameObject);
    }
    /// <summary>
    /// The two-argument overload feeds the artifact list only: no comparison, the arrow icon
    /// hidden, and the row stored in ParamObjsArt. It still advances the same index counter as the
    /// item rows.
    /// </summary>
    private void AddParam(string name, string now)
    {
        var item = PoolManager.GetObject((int)PrefabKey.UI.ParamItem);
        item.transform.parent = ListViewArt;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(0, StartY + index++ * OffsetY);
        item.transform.Find("Param").GetComponent<UILabel>().text = string.Format("{0} +{1}",
            Internation.GetProperty(name), now);
        item.transform.Find("Icon").gameObject.SetActive(false);
        item.gameObject.SetActive(true);
        ParamObjsArt.Add(item.gameObject);
    }

    /// <summary>
    /// 显示升级信息
    /// </summary>
    private void ShowLevelUp()
    {
        // The level-up list has its own counter and row list, so opening it leaves the item
        // panel's rows in place.
        index2 = 0;
        for (var i = 0; i < ParamObjsLvUp.Count; i++)
        {
            ParamObjsLvUp[i].SetActive(false);
        }
        ParamObjsLvUp.Clear();

        ShowUI(true, ShowAnim2);

        var level = TargetEquip.Level;
        var next = TargetEquip.GetNextLv();
        if (next.Damage > 0)
        {
            AddParamLvUp("DMG", GHTool.ShowDoubleInShortString(level.Damage), GHTool.ShowDoubleInShortString(next.Damage));
        }
        if (next.DamageIncrease > 0)
        {
            AddParamLvUp("DPS", level.DamageIncrease.ToString("p1"), next.DamageIncrease.ToString("p1"));
        }
        if (next.Crit > 0)
        {
            AddParamLvUp("Crit", level.Crit.ToString("p1"), next.Crit.ToString("p1"));
        }
        if (next.CritDamage > 0)
        {
            AddParamLvUp("CritDamage", level.CritDamage.ToString("p1"), next.CritDamage.ToString("p1"));
        }
        if (next.TeamDMG > 0)
        {
            AddParamLvUp("HeroDPS", level.TeamDMG.ToString("p1"), next.TeamDMG.ToString("p1"));
        }
        if (next.TeamSpeed > 0)
        {
            AddParamLvUp("HeroSpeed", level.TeamSpeed.ToString("p1"), next.TeamSpeed.ToString("p1"));
        }
        if (next.GoldIncrease > 0)
        {
            AddParamLvUp("Gold", level.GoldIncrease.ToString("p1"), next.GoldIncrease.ToString("p1"));
        }
        if (next.ChipIncrease > 0)
        {
            AddParamLvUp("Chip", level.ChipIncrease.ToString("p1"), next.ChipIncrease.ToString("p1"));
        }
        if (next.SoulIncrease > 0)
        {
            AddParamLvUp("Soul", level.SoulIncrease.ToString("p1"), next.SoulIncrease.ToString("p1"));
        }

        if (next.SkillCD > 0)
        {
            AddParamLvUp("SkillCD", level.SkillCD.ToString("p1"), next.SkillCD.ToString("p1"));
        }
        if (next.SkillDuring > 0)
        {
            AddParamLvUp("SkillDuring", level.SkillDuring.ToString("p1"), next.SkillDuring.ToString("p1"));
        }

        // Level-up rows get colliders only once there are at least ParamCountLvUp (6) of them.
        for (var i = 0; i < ParamObjsLvUp.Count; i++)
        {
            ParamObjsLvUp[i].GetComponent<BoxCollider>().enabled = ParamObjsLvUp.Count >= ParamCountLvUp;
        }
    }

    //添加升级信息
    private void AddParamLvUp(string name, string now, string next)
    {
        var item = PoolManager.GetObject((int)PrefabKey.UI.ParamItemLvUp);
        item.transform.parent = ListViewLvUp;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(0, StartY + index2++ * OffsetY);
        item.transform.Find("Param").GetComponent<UILabel>().text = string.Format("{0} +{1}",
            Internation.GetProperty(name), now);
        item.transform.Find("Next").GetComponent<UILabel>().text = string.Format("+{0}", next);
        item.gameObject.SetActive(true);
        ParamObjsLvUp.Add(item.gameObject);
    }

    /// <summary>
    /// 升级装备
    /// </summary>
    private void LevelUp()
    {
        if (TargetEquip.LevelUp())
        {
            if ((Method == 1) || (Method == 2))
            {
                GlobalState.UpdateState(); //计算属性
                UpdateUI(null, Player);
            }
            else
            {
                GlobalState.UpdateState(); //计算属性
                UpdateUI(null, Hero);
            }
            Main.ResetEquipList(Method);
            ShowUI(false, ShowAnim2);
            // Lv has already risen here, so this tweens the newly lit star. For example, going
            // from Lv 1 to Lv 2 animates Stars[2].
            Stars[TargetEquip.Lv].GetComponent<UIPlayTween>().Play(true);
            AudioManager.Play(AudioList.UI_EquipLvUp);
        }
    }

    /// <summary>
    /// 穿装备
    /// </summary>
    private void Equip()
    {
        if (Method == 1)
        {
            Equip eqRemove = null;
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    eqRemove = Player.Weapon;
                    Player.Weapon = TargetEquip;
                    break;
                case EquipType.Chest:
                    eqRemove = Player.Chest;
                    Player.Chest = TargetEquip;
                    break;
                case EquipType.Hat:
                    eqRemove = Player.Hat;
                    Player.Hat = TargetEquip;
                    break;
                case EquipType.Shoe:
                    eqRemove = Player.Shoe;
                    Player.Shoe = TargetEquip;
                    break;
            }
            if (eqRemove != null)
            {
                EquipManager.EquipsUsed.Remove(eqRemove);
                EquipManager.EquipsBag.Add(eqRemove);
                eqRemove.Owner = -1;
            }
            EquipManager.EquipsBag.Remove(TargetEquip);
            EquipManager.EquipsUsed.Add(TargetEquip);
            // Owner 0 marks the player. Heroes are stored as ID + 1, so hero 0 becomes 1 and does
            // not collide with the player.
            TargetEquip.Owner = 0;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        else if (Method == 3)
        {
            Equip eqRemove = null;
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    eqRemove = Hero.Weapon;
                    Hero.Weapon = TargetEquip;
                    break;
                case EquipType.Chest:
                    eqRemove = Hero.Chest;
                    Hero.Chest = TargetEquip;
                    break;
                case EquipType.Hat:
                    eqRemove = Hero.Hat;
                    Hero.Hat = TargetEquip;
                    break;
                case EquipType.Shoe:
                    eqRemove = Hero.Shoe;
                    Hero.Shoe = TargetEquip;
                    break;
            }
            if (eqRemove != null)
            {
                EquipManager.EquipsUsed.Remove(eqRemove);
                EquipManager.EquipsBag.Add(eqRemove);
                eqRemove.Owner = -1;
            }
            EquipManager.EquipsBag.Remove(TargetEquip);
            EquipManager.EquipsUsed.Add(TargetEquip);
            TargetEquip.Owner = Hero.ID + 1;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        AudioManager.Play(AudioList.UI_Equip);
    }

    /// <summary>
    /// 卖装备
    /// </summary>
    private void Sell()
    {
        if ((Method == 1) || (Method == 3))
        {
            EquipManager.EquipsBag.Remove(TargetEquip);
            Data.User.Chip += TargetEquip.Level.Worth;
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        else if (Method == 2)
        {
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    Player.Weapon = null;
                    break;
                case EquipType.Chest:
                    Player.Chest = null;
                    break;
                case EquipType.Hat:
                    Player.Hat = null;
                    break;
                case EquipType.Shoe:
                    Player.Shoe = null;
                    break;
            }
            EquipManager.EquipsUsed.Remove(TargetEquip);
            Data.User.Chip += TargetEquip.Level.Worth;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        else if (Method == 4)
        {
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    Hero.Weapon = null;
                    break;
                case EquipType.Chest:
                    Hero.Chest = null;
                    break;
                case EquipType.Hat:
                    Hero.Hat = null;
                    break;
                case EquipType.Shoe:
                    Hero.Shoe = null;
                    break;
            }
            EquipManager.EquipsUsed.Remove(TargetEquip);
            Data.User.Chip += TargetEquip.Level.Worth;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        AudioManager.Play(AudioList.UI_Clcik);
    }

    /// <summary>
    /// Unequips the shown item for Method 2 (player) or 4 (hero): its slot becomes null, it moves
    /// from used back to the bag with Owner -1, and stats are recomputed before the list refresh.
    /// For Methods 1 and 3 only the sound plays.
    /// </summary>
    private void Remove()
    {
        if (Method == 2)
        {
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    Player.Weapon = null;
                    break;
                case EquipType.Chest:
                    Player.Chest = null;
                    break;
                case EquipType.Hat:
                    Player.Hat = null;
                    break;
                case EquipType.Shoe:
                    Player.Shoe = null;
                    break;
            }
            EquipManager.EquipsUsed.Remove(TargetEquip);
            EquipManager.EquipsBag.Add(TargetEquip);
            TargetEquip.Owner = -1;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }
        else if (Method == 4)
        {
            switch (TargetEquip.Type)
            {
                case EquipType.Weapon:
                    Hero.Weapon = null;
                    break;
                case EquipType.Chest:
                    Hero.Chest = null;
                    break;
                case EquipType.Hat:
                    Hero.Hat = null;
                    break;
                case EquipType.Shoe:
                    Hero.Shoe = null;
                    break;
            }
            EquipManager.EquipsUsed.Remove(TargetEquip);
            EquipManager.EquipsBag.Add(TargetEquip);
            TargetEquip.Owner = -1;
            GlobalState.UpdateState(); //计算属性
            Main.ResetEquipList(Method);
            ShowUI(false);
        }

        AudioManager.Play(AudioList.UI_Equip);
    }

    #endregion
}
