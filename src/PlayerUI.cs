/*
 * Drives the player panel. It has a role section with damage level-up buttons, evolution crowns
 * and four worn equipment slots, and a bag with skill, equipment and artifact tabs. The
 * constructor finds each widget by path, builds the nested row views and wires click handlers, so
 * it must run once, with the hierarchy in place, before any other member. UpdateUI rewrites level-
 * and language-dependent text and is hooked to Internation.InitEvent. The parameterless ShowUI
 * only flips button and notice states by current gold or chips, and it returns early while the
 * panel is hidden. UpdateEquipList re-syncs the pooled bag grid and the worn slots with
 * EquipManager and PlayerInfo data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Data;
using UnityEngine.SceneManagement;

using System.Text;
using System.Linq;

public class PlayerUI
{
    /// <summary>
    /// Pooled bag slots, kept at a multiple of five by UpdateEquipList; slot i always shows bag
    /// entry i or an empty icon.
    /// </summary>
    List<InventoryItem> InventoryItems = new List<InventoryItem>();

    // Event
    static public HeroLvUpEvent HeroLvUpEvent; // change hero AD level

    private PlayerInfo PlayInfo;
    private Transform UI;
    private GameObject mGo;
    private MainUI Main;
    private EquipUI EquipUI;
    private Animation Anim;

    // ROLE
    private GameObject[] Crowns;
    private UILabel EvolutionCount;
    private EvolutionDialog EvoDialog;
    private UILabel LabName;
    private UILabel LabDMG;
    private UILabel LabLv;
    private UILabel LabNextDMG;
    private UILabel LabLv1Gold;
    private UILabel LabLv10Gold;
    private UILabel LabLv100Gold;
    private UISprite BtnLv;
    private Collider BtnLvCollider;
    private GameObject BtnLv10;
    private GameObject BtnLv100;
    private ParticleSystem LvUpFx;
    /// <summary>
    /// Cost of one player level, cached by UpdateUI and compared with gold in the parameterless
    /// ShowUI to lock or unlock the main level-up button.
    /// </summary>
    private double LvUpGold;

    // BAG
    private GameObject SkillList;
    private GameObject EquipList;
    private GameObject ArtifactList;
    private UISprite TabSkill;
    private UISprite TabEquip;
    private UISprite TabArtifact;
    private GameObject NewEquip;
    private GameObject NewArtifact;
    /// <summary>
    /// Starts at 0, so the skill tab counts as already selected and a first click on it does
    /// nothing.
    /// </summary>
    private int TabIndex;
    private SkillItemUI[] SkillItems;
    private EquipItem[] EquipItems;
    private ArtifactItem[] ArtifactItems;

    /// <summary>
    /// Order matters here: EvoDialog must exist before the seventh skill row receives it,
    /// EquipItems must be filled before UpdateEquipList writes the worn slots, and UpdateUI at the
    /// end needs SkillItems. A missing path makes UI.Find return null and the following
    /// GetComponent throws.
    /// </summary>
    public PlayerUI(Transform ui, MainUI main)
    {
        PlayInfo = PlayerManager.Info;
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        EvoDialog = new EvolutionDialog(UI.Find("Evolute"));

        LabName = UI.Find("Role/Name").GetComponent<UILabel>();
        LabDMG = UI.Find("Role/DMG").GetComponent<UILabel>();
        LabLv = UI.Find("Role/Lv").GetComponent<UILabel>();
        LabNextDMG = UI.Find("Role/Btn_LvUp/Param").GetComponent<UILabel>();
        LabLv1Gold = UI.Find("Role/Btn_LvUp/Cost").GetComponent<UILabel>();
        LabLv10Gold = UI.Find("Role/Btn_LvUp10/Cost").GetComponent<UILabel>();
        LabLv100Gold = UI.Find("Role/Btn_LvUp100/Cost").GetComponent<UILabel>();
        // The first five children of Role/Evolute are crowns; the sixth child is the counter label
        // used past evolution level five.
        Crowns = new GameObject[5];

        Transform EvoList = UI.Find("Role/Evolute");
        for (int i = 0; i < Crowns.Length; ++i)
            Crowns[i] = EvoList.GetChild(i).gameObject;
        EvolutionCount = EvoList.GetChild(5).GetComponent<UILabel>();

        BtnLv = UI.Find("Role/Btn_LvUp").GetComponent<UISprite>();
        BtnLvCollider = UI.Find("Role/Btn_LvUp").GetComponent<Collider>();
        BtnLv10 = UI.Find("Role/Btn_LvUp10").gameObject;
        BtnLv100 = UI.Find("Role/Btn_LvUp100").gameObject;
        // The x10 and x100 buttons start hidden; only LevelUp reveals them, and the parameterless
        // ShowUI hides them again when one level is unaffordable.
        BtnLv10.SetActive(false);
        BtnLv100.SetActive(false);
        LvUpFx = UI.Find("Role/LvUpFx").GetComponent<ParticleSystem>();

        Main.RoleToNGUI(UI.Find("Role/LiYa").gameObject);
        UIController.RegisteredCallBack(BtnLv.transform, () =>
        {
            LevelUp(1);
        });
        UIController.RegisteredCallBack(BtnLv10.transform, () =>
        {
            LevelUp(10);
        });
        UIController.RegisteredCallBack(BtnLv100.transform, () =>
        {
            LevelUp(100);
        });

        // The close button sits in ListPanel but hides the whole panel, plays the close sound and
        // returns to the home view.
        UIEventListener.Get(UI.Find("ListPanel/Btn_Close").gameObject).onClick = (sender) =>
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false);
            Main.ShowHome();
        };

        // Bag
        SkillList = UI.Find("ListPanel/SkillList").gameObject;
        EquipList = UI.Find("ListPanel/EquipList").gameObject;
        ArtifactList = UI.Find("ListPanel/ArtifactList").gameObject;
        TabSkill = UI.Find("ListPanel/Tab_Skill").GetComponent<UISprite>();
        TabEquip = UI.Find("ListPanel/Tab_Equipment").GetComponent<UISprite>();
        TabArtifact = UI.Find("ListPanel/Tab_Artifact").GetComponent<UISprite>();
        NewEquip = TabEquip.transform.Find("Notice").gameObject;
        NewArtifact = TabArtifact.transform.Find("Notice").gameObject;

        // Tab indices 0, 1 and 2 stand for skill, equipment and artifact; ChooseTab relies on
        // exactly these values.
        UIEventListener.Get(TabSkill.gameObject).onClick = (sender) =>
        {
            ChooseTab(0);
        };
        UIEventListener.Get(TabEquip.gameObject).onClick = (sender) =>
        {
            ChooseTab(1);
        };
        UIEventListener.Get(TabArtifact.gameObject).onClick = (sender) =>
        {
            ChooseTab(2);
        };

        // Skill
        List<SkillInfo> infos = PlayInfo.Skills;
        // Seven rows: rows 0 to 5 take infos[0] to infos[5], and row 6 reuses the last SkillInfo
        // plus the evolution dialog, so its button opens that dialog instead of upgrading. infos
        // therefore needs at least six entries.
        SkillItems = new SkillItemUI[7];
        Transform list = UI.Find("ListPanel/SkillList/ScrollView/Center");
        for (int i = 0; i < 6; ++i)
        {
            SkillItems[i] = new SkillItemUI(list, i, infos[i]);
        }
        SkillItems[6] = new SkillItemUI(list, 6, infos[infos.Count - 1], EvoDialog);

        // Equipment
        Transform equips = UI.Find("Role/Equips");
        // The four worn slots are the first four children of Role/Equips, filled in weapon, chest,
        // shoe, hat order by UpdateEquipList.
        EquipItems = new EquipItem[4];
        for (int i = 0; i < EquipItems.Length; ++i)
        {
            EquipItems[i] = new EquipItem(equips.GetChild(i), Main);
        }

        // Artifact
        Transform artifactList = UI.Find("ListPanel/ArtifactList/ScrollView/Center");
        List<Equip> artifacts = EquipManager.ArtifactList;
        // With no artifacts, ArtifactItems stays null, which the parameterless ShowUI checks
        // before looping.
        if (artifacts.Count > 0)
        {
            ArtifactItems = new ArtifactItem[artifacts.Count];
            for (int i = 0; i < ArtifactItems.Length; ++i)
            {
                // Each row gets LabDMG so its own upgrades can rewrite the main damage label.
                ArtifactItems[i] = new ArtifactItem(artifactList, i, Main, artifacts[i], LabDMG);
            }
        }

        UpdateEquipList();
        UpdateUI();
        // Re-runs UpdateUI whenever the language data is initialised, so every localised label
        // here is rewritten.
        Internation.InitEvent += UpdateUI;
    }

    /// <summary>
    /// Showing activates the panel, plays Show forward from time 0 and refreshes the bag. Hiding
    /// does not deactivate mGo here; it plays the same clip backwards from its end (time 1, speed
    /// -1).
    /// </summary>
    public void ShowUI(bool isShow)
    {
        if (isShow)
        {
            mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0;
            Anim["Show"].speed = 1;
            Anim.Play("Show");
            UpdateEquipList();
        }
        else
        {
            Anim["Show"].normalizedTime = 1;
            Anim["Show"].speed = -1;
            Anim.Play("Show");
            // Closing the panel starts the unlock-hero guide once hero 0 has any level and that
            // guide has not yet run.
            if (!Data.User.UnlockHeroGuided && Data.User.HeroLevels[0] > 0)
            {
                GuideManager.Instance.BeginGuide(Guide.GuideType.UnlockHero);
            }
        }
    }

    //刷新界面上的所有装备列表
    public void UpdateEquipList()
    {
        // List
        Transform list = UI.Find("ListPanel/EquipList/ScrollView/Center");
        List<Equip> equips = EquipManager.EquipsBag;

        // Counter
        int rowCount = equips.Count / 5 + ((equips.Count % 5) == 0 ? 0 : 1); // [i] 多少个装备占位符（x个为1行）
        // Rows are the ceiling of count / 5, with a floor of four. For example, 12 items give 2 +
        // 1 = 3 rows, raised to 4, so 20 slots; 23 items give 5 rows and 25 slots.
        if (rowCount < 4) rowCount = 4;
        int neededCount = rowCount * 5;

        // 更改当前占位符个数
        int inventoryItemCount = InventoryItems.Count;
        // Growing appends slots with the next index, so positions stay in grid order. Shrinking
        // repeatedly deactivates and removes the entry at neededCount, which trims the tail: going
        // from 30 to 25 drops slots 25 to 29 one at a time.
        if (inventoryItemCount < neededCount)
        {
            while (inventoryItemCount < neededCount)
            {
                //从装备这索引开始显示
                InventoryItems.Add(new InventoryItem(list, inventoryItemCount++, Main));
            }
        }
        else if (inventoryItemCount > neededCount)
        {
            while (inventoryItemCount-- > neededCount)
            {
                InventoryItems[neededCount].mGo.SetActive(false);
                InventoryItems.RemoveAt(neededCount);
            }
        }
        // set items
        for (int i = 0; i < InventoryItems.Count; ++i)
        {
            // Slots past the end of the bag get null and show as empty.
            InventoryItems[i].ShowUI(i < equips.Count ? equips[i] : null);
        }

        // 设置主页面上的装备
        // upper one
        EquipItems[0].ShowUI(PlayInfo.Weapon);
        EquipItems[1].ShowUI(PlayInfo.Chest);
        EquipItems[2].ShowUI(PlayInfo.Shoe);
        EquipItems[3].ShowUI(PlayInfo.Hat);
        // The damage label is written here as well as in UpdateUI, so it tracks AD after bag
        // changes.
        LabDMG.text = string.Format("DGM:{0}", PlayInfo.AD.ShowDoubleInShortString()); // main page dmg
    }

    // replace coroutines
    public void ShowUI()
    {
        // Per-call state refresh that does nothing while the panel is inactive. It only flips
        // sprites, colliders and notice dots; text is left to UpdateUI.
        if (!mGo.activeSelf) return;

        UserInfo info = Data.User;

        // level up btn
        if (info.Gold >= LvUpGold)
        {
            BtnLv.spriteName = "Btn_2";
            BtnLvCollider.enabled = true;
        }
        else
        {
            // When a single level is unaffordable, the bulk buttons are hidden as well; LevelUp is
            // the only place that shows them again.
            BtnLv.spriteName = "Btn_Lock";
            BtnLvCollider.enabled = false;
            BtnLv10.SetActive(false);
            BtnLv100.SetActive(false);
        }

        // Every skill row and artifact row gets the same affordability refresh.
        for (int i = 0; i < SkillItems.Length; ++i)
        {
            SkillItems[i].ShowUI();
        }
        if (ArtifactItems != null)
        {
            for (int i = 0; i < ArtifactItems.Length; ++i)
            {
                ArtifactItems[i].ShowUI();
            }
        }
        // Notice dots mirror the user flags that ChooseTab clears when the matching tab opens; the
        // artifact dot follows HasNewSkill.
        NewEquip.SetActive(info.HasNewEquip);
        NewArtifact.SetActive(info.HasNewSkill);
    }

    //刷新UI面板上的所有信息
    public void UpdateUI()
    {
        // The shown level is DamageLv + 1, so DamageLv 0 reads Lv.1. The next-level damage and the
        // single-level cost come from PlayerManager for the current DamageLv.
        UserInfo info = Data.User;
        //PlayerUI
        LabName.text = info.Name;
        LabDMG.text = string.Format("DGM:{0}", PlayInfo.AD.ShowDoubleInShortString());
        LabLv.text = string.Format("Lv.{0}", info.DamageLv + 1);
        LabNextDMG.text = string.Format("+{0} DMG", (PlayerManager.GetLvUpDMG(info.DamageLv)).ShowDoubleInShortString());
        LvUpGold = PlayerManager.ComputeMultipleGold(1);
        LabLv1Gold.text = LvUpGold.ShowDoubleInShortString();
        // The x10 and x100 costs are only recomputed when their own label object is active;
        // otherwise the old text stays.
        if (LabLv10Gold.gameObject.activeSelf)
            LabLv10Gold.text = PlayerManager.ComputeMultipleGold(10).ShowDoubleInShortString();
        if (LabLv100Gold.gameObject.activeSelf)
            LabLv100Gold.text = PlayerManager.ComputeMultipleGold(100).ShowDoubleInShortString();

        // evolution crown
        if (info.EvolutionLv < 6)
        {
            // Below six, crown i shows when i + 1 <= EvolutionLv: level 3 lights crowns 0 to 2 and
            // level 5 lights all five. From six on, one crown plus an "x N" counter is shown, for
            // example "x 7".
            for (int i = 0; i < Crowns.Length; ++i)
                Crowns[i].SetActive(i + 1 <= info.EvolutionLv);
            EvolutionCount.gameObject.SetActive(false);
        }
        else
        {
            Crowns[0].SetActive(true);
            for (int i = 1; i < Crowns.Length; ++i)
                Crowns[i].SetActive(false);
            EvolutionCount.gameObject.SetActive(true);
            EvolutionCount.text = string.Format("x {0}", info.EvolutionLv);
        }

        // Skills update
        for (int i = 0; i < SkillItems.Length; ++i)
        {
            // Each skill row rebuilds its level, cost and localised texts.
            SkillItems[i].UpdateUI();
        }
    }

    // Tab
    // 0:skill 1:equipment 2:artifact
    private void ChooseTab(int tab)
    {
        // Re-selecting the current tab is ignored, so no sound plays and no state changes.
        if (tab != TabIndex)
        {
            // Show new tab
            TabIndex = tab;

            // Sound
            AudioManager.Play(AudioList.UI_Clcik);

            // Display
            SkillList.SetActive(TabIndex == 0 ? true : false);
            EquipList.SetActive(TabIndex == 1 ? true : false);
            ArtifactList.SetActive(TabIndex == 2 ? true : false);
            TabSkill.spriteName = TabIndex == 0 ? "Tab_Skill" : "Tab_Skill2";       // 技能栏
            TabEquip.spriteName = TabIndex == 1 ? "Tab_Equipment" : "Tab_Equipment2";
            TabArtifact.spriteName = TabIndex == 2 ? "Tab_Artifact" : "Tab_Artifact2";

            // NewState
            if (EquipList.activeSelf)
                Data.User.HasNewEquip = false;
            // Opening the equipment or artifact tab clears that tab's new-item flag, and the next
            // parameterless ShowUI pass hides its notice dot.
            if (ArtifactList.activeSelf)
                Data.User.HasNewSkill = false;

        }
    }

    // LevelUp
    private void LevelUp(int level)
    {
        // Nothing changes when LevelUpProperty returns false. After success, the value from
        // GetMaxLvCanLvUp gates the bulk buttons: x10 shows at 10 or more and x100 at 20 or more.
        if (PlayerManager.LevelUpProperty(level))
        {
            int maxup = PlayerManager.GetMaxLvCanLvUp();
            BtnLv10.SetActive(maxup >= 10);
            BtnLv100.SetActive(maxup >= 20);
            UpdateUI();
            // Event
            if (HeroLvUpEvent != null)
            {
                HeroLvUpEvent.Invoke();
            }
            LvUpFx.Play();

            AudioManager.Play(AudioList.UI_LevelUp);
        }
    }

    /// <summary>
    /// One row in the skill list, placed by index; index 6 is the evolution row that opens
    /// EvoDialog.
    /// </summary>
    class SkillItemUI
    {
        /// <summary>
        /// Vertical row spacing: row 3 sits at y = 3 * -125 = -375.
        /// </summary>
        const int Offset = -125;
        private int Index;
        private Transform UI;
        private UILabel Lv;
        private GameObject BtnLvUp;
        private GameObject BtnMax;
        private UISprite BtnSprite;
        private Collider BtnCollider;
        private UILabel UnlockLv;
        private UILabel Param;
        private UILabel Cost;
        private double LvUpCost;
        private UILabel Max;

        private SkillInfo Info;
        private UILabel Name;
        private UILabel Desc;
        private UISprite Icon;
        private EvolutionDialog EvoDialog;
        private ParticleSystem LvUpFx;

        public SkillItemUI(Transform ListView, int index, SkillInfo info, EvolutionDialog evo = null)
        {
            Index = index;
            Info = info;
            EvoDialog = evo;
            // Each row is a fresh prefab instance, parented under the list with unit scale, unlike
            // bag slots, which come from the pool.
            GameObject go = UnityEngine.Object.Instantiate<GameObject>(PrefabList.UI.SkillItem);
            UI = go.transform;
            UI.parent = ListView;
            UI.localScale = Vector3.one;
            UI.localPosition = new Vector3(0, Index * Offset, 0);
            Icon = UI.Find("Icon").GetComponent<UISprite>();
            Lv = UI.Find("Icon/Lv").GetComponent<UILabel>();
            Name = UI.Find("Name").GetComponent<UILabel>();
            Desc = UI.Find("Desc").GetComponent<UILabel>();
            BtnLvUp = UI.Find("Btn_LvUp").gameObject;
            BtnSprite = BtnLvUp.GetComponent<UISprite>();
            BtnCollider = BtnLvUp.GetComponent<Collider>();
            BtnMax = UI.Find("Btn_Max").gameObject;
            Max = UI.Find("Btn_Max/Text").GetComponent<UILabel>();
            UnlockLv = UI.Find("Btn_LvUp/Lv").GetComponent<UILabel>();
            Param = UI.Find("Btn_LvUp/Param").GetComponent<UILabel>();
            Cost = UI.Find("Btn_LvUp/Cost").GetComponent<UILabel>();
            LvUpFx = UI.Find("LvUpFx").GetComponent<ParticleSystem>();

            UIController.RegisteredCallBack(BtnLvUp.transform, SkillUp);
        }

        /// <summary>
        /// The button is usable only when the player level DamageLv + 1 has reached Info.Unlock and
        /// gold covers Info.UpgradeCost. For example, Unlock 10 needs DamageLv 9 or more.
        /// </summary>
        public void ShowUI()
        {
            UserInfo info = Data.User;
            if (info.DamageLv + 1 >= Info.Unlock && info.Gold >= Info.UpgradeCost)
            {
                BtnSprite.spriteName = "Btn_2";
                BtnCollider.enabled = true;
            }
            else
            {
                BtnSprite.spriteName = "Btn_Lock";
                BtnCollider.enabled = false;
            }
        }

        public void UpdateUI()
        {
            UserInfo info = Data.User;
            int level = info.SkillHex[Index];

            //! Skills[0]存储1级的属性，Skills[1]存储2级的属性
            if (Info.Skills != null && level >= Info.Skills.Count - 1) //如果到技能最高级~
            {
                // At the top level the row swaps its upgrade button for the Max badge; with five
                // entries in Skills that happens at level 4.
                BtnLvUp.SetActive(false);
                BtnMax.SetActive(true);
            }
            else
            {
                BtnLvUp.SetActive(true);
                BtnMax.SetActive(false);
                // Level 0 means still locked, so the button reads Unlock. Otherwise it previews
                // Skills[level + 1], which exists because level < Skills.Count - 1 on this branch.
                if (level == 0)
                {
                    Param.text = Internation.GetProperty("Unlock");
                }
                else
                {
                    SkillInfo next = Info.Skills[level + 1];
                    Lv.gameObject.SetActive(true);
                    // Duration - showed in desc
                    Param.text = string.Format(Internation.GetProperty("SkillParam-" + Info.SpriteName), next.Param);

                }
            }
            // The icon is only set once the skill has a level, so a locked row keeps the prefab's
            // sprite.
            if (level > 0)
            {
                Icon.spriteName = Info.SpriteName;
            }

            Lv.text = string.Format("Lv.{0}", level);
            UnlockLv.text = string.Format("Lv.{0}", Info.Unlock);
            Cost.text = Info.UpgradeCost.ShowDoubleInShortString();

            Name.text = Internation.GetProperty("SkillName-" + Info.SpriteName);
            var desc = string.Empty;
            // Skills with a duration pass it as a second argument to the localised description
            // format.
            if (Info.During > 0)
            {
                desc = string.Format(Internation.GetProperty("SkillDesc-" + Info.SpriteName), Info.Param, Info.During);
            }
            else
            {
                desc = string.Format(Internation.GetProperty("SkillDesc-" + Info.SpriteName), Info.Param);
            }
            Desc.text = desc;
            Max.text = Internation.GetProperty("TxtMaxLv");
        }

        private void SkillUp()
        {
            //升级角色
            if (Index == 6)
            {
                // Row 6 never upgrades here; it only opens the evolution dialog.
                EvoDialog.ShowUI(true);
            }
            //升级技能
            else if (PlayerManager.LevelUpProperty(Index, Info))
            {
                // After an upgrade, the row's Info is replaced by the Info.Skills entry for the
                // new level, so later cost, unlock and parameter reads use that entry.
                int nextlevel = Data.User.SkillHex[Index];
                Info = Info.Skills[nextlevel];
                UpdateUI();
                LvUpFx.Play();
                AudioManager.Play(AudioList.UI_LevelUp);
            }
        }
    }

    /// <summary>
    /// 快速按钮
    /// </summary>
    class InventoryItem
    {
        /// <summary>
        /// Grid layout with five slots per row: index 7 is row 1, column 2, placed at x = -230 + 2
        /// * 115 = 0 and y = -120.
        /// </summary>
        const int StartX = -230;
        const int OffsetX = 115;
        const int OffsetY = -120;
        public GameObject mGo;
        private Transform UI;
        private MainUI Main;
        private UISprite Icon;
        private UISprite Lv;
        private GameObject[] Stars;
        // Equip
        private Equip Equip;

        public InventoryItem(Transform ListView, int index, MainUI main)
        {
            Main = main;
            // Taken from the pool and activated; UpdateEquipList deactivates it again when the
            // grid shrinks.
            mGo = PoolManager.GetObject((int)PrefabKey.UI.EquipItem);
            mGo.SetActive(true);
            UI = mGo.transform;
            UI.parent = ListView;
            UI.localScale = Vector3.one;
            int row = index / 5, column = index % 5;
            UI.localPosition = new Vector3(StartX + column * OffsetX, row * OffsetY, 0);
            Icon = UI.Find("Icon").GetComponent<UISprite>();
            Lv = UI.Find("Icon/Lv").GetComponent<UISprite>();
            Stars = new GameObject[5];
            Transform stars = UI.Find("Icon/Stars");
            for (int i = 0; i < Stars.Length; ++i)
                Stars[i] = stars.GetChild(i).gameObject;

            UIEventListener.Get(mGo).onClick = ShowEquip;
        }

        public void ShowUI(Equip equ)
        {
            Equip = equ;
            if (Equip != null)
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = equ.Icon;
                Lv.spriteName = "ItemLv" + equ.Lv;
                // Star i shows when equ.Lv >= i, so Lv 2 lights stars 0, 1 and 2, and Lv 0 lights
                // star 0. The level badge sprite is "ItemLv" plus the level, for example ItemLv2.
                for (int i = 0; i < Stars.Length; ++i)
                    Stars[i].gameObject.SetActive(equ.Lv >= i);
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
        }

        public void ShowEquip(GameObject sender)
        {
            // Empty slots ignore clicks; a filled slot opens the equipment view together with the
            // player's info.
            if (Equip != null)
                Main.ShowEquip(Equip, PlayerManager.Info);
        }
    }

    /// <summary>
    /// 装备栏
    /// </summary>
    class EquipItem
    {
        private const int StartX = -230;
        private const int OffsetX = 115;
        private const int OffsetY = -120;
        private Transform UI;
        private MainUI Main;
        private UISprite Icon;
        private UISprite Lv;
        private GameObject[] Stars;
        // Equip
        private Equip Equip;

        /// <summary>
        /// Binds to an existing slot transform under Role/Equips; nothing is instantiated or
        /// pooled.
        /// </summary>
        public EquipItem(Transform ui, MainUI main)
        {
            UI = ui;
            Main = main;
            Icon = UI.Find("Icon").GetComponent<UISprite>();
            Lv = UI.Find("Icon/Lv").GetComponent<UISprite>();
            Stars = new GameObject[5];
            Transform stars = UI.Find("Icon/Stars");
            for (int i = 0; i < Stars.Length; ++i)
                Stars[i] = stars.GetChild(i).gameObject;

            UIEventListener.Get(UI.gameObject).onClick = ShowEquip;
        }

        public void ShowUI(Equip equ)
        {
            Equip = equ;
            if (Equip != null)
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = equ.Icon;
                Lv.spriteName = "ItemLv" + equ.Lv;
                // Same star rule as bag slots: a star shows when the level is at least its index.
                for (int i = 0; i < Stars.Length; ++i)
                    Stars[i].gameObject.SetActive(equ.Lv >= i);
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
        }

        public void ShowEquip(GameObject sender)
        {
            if (Equip != null)
                Main.ShowEquip(Equip, PlayerManager.Info);
        }
    }

    class ArtifactItem
    {
        /// <summary>
        /// Rows stack 125 units apart; MaxLine caps GetInfo at three stat lines.
        /// </summary>
        const int OffsetY = -125;
        const int MaxLine = 3;
        public GameObject mGo;
        private Transform UI;
        private MainUI Main;
        private UILabel Lv;
        private UISprite BtnLvUp;
        private Collider BtnCollider;

        private Equip Equip;
        private UILabel Cost;

        //! 汉化用
        private UILabel LvUpLab; //*升星 or 锻造
        private UILabel MaxLab; //*满星 or 已锻造
        private UILabel DescLab;

        private UILabel LabDMG;

        /// <summary>
        /// Built once per artifact when the panel is constructed. Update runs at once, so cost,
        /// level, description and button choice are filled before the first ShowUI.
        /// </summary>
        public ArtifactItem(Transform ListView, int index, MainUI main, Equip equ, UILabel dmg)
        {
            Main = main;
            Equip = equ;
            LabDMG = dmg;

            mGo = PoolManager.GetObject((int)PrefabKey.UI.ArtifactItem);
            mGo.SetActive(true);

            UI = mGo.transform;
            UI.parent = ListView;
            UI.localScale = Vector3.one;
            UI.localPosition = new Vector3(0, index* OffsetY, 0);

            Lv = UI.Find("Icon/Lv").GetComponent<UILabel>();
            BtnLvUp = UI.Find("Btn_LvUp").GetComponent<UISprite>();
            BtnCollider = UI.Find("Btn_LvUp").GetComponent<Collider>();

            UI.Find("Icon").GetComponent<UISprite>().spriteName = equ.Icon;
            UI.Find("Name").GetComponent<UILabel>().text = Internation.GetProperty(equ.Name);
            DescLab = UI.Find("Desc").GetComponent<UILabel>();

            Cost = UI.Find("Btn_LvUp/Cost").GetComponent<UILabel>();

            LvUpLab = UI.Find("Btn_LvUp/Text").GetComponent<UILabel>();
            MaxLab = UI.Find("Btn_Max/Text").GetComponent<UILabel>();

            Update();

            UIController.RegisteredCallBack(UI.Find("Btn_LvUp"), LevelUp);
            UIEventListener.Get(UI.Find("Icon").gameObject).onClick = ShowEquip;

            // The handler is dropped with the menu (MainUI.OnDestroy).
            Internation.InitEvent += InitLanguage;
        }

        private void InitLanguage()
        {
            // Rewrites the two button captions whenever the language is initialised.
            LvUpLab.text = Internation.GetProperty("TxtLvUp");
            MaxLab.text = Internation.GetProperty("TxtMaxLv");
        }

        private void Update()
        {
            // Shows the chip cost of the current Equip.Level and the level as Lv + 1. It also
            // rewrites the shared main damage label passed in as dmg, so that label follows
            // artifact upgrades.
            Cost.text = Equip.Level.ChipCost.ToString();
            DescLab.text = GetInfo();

            Lv.text = string.Format("Lv.{0}", Equip.Lv + 1);
            LabDMG.text = string.Format("DGM:{0}", PlayerManager.Info.AD.ShowDoubleInShortString()); // main page dmg

            // The upgrade button shows while a next level exists. With three entries in Levels, Lv
            // 0 and 1 can upgrade and Lv 2 shows Max.
            if (Equip.Lv + 1 < Equip.Levels.Count)
            {
                UI.Find("Btn_LvUp").gameObject.SetActive(true);
                UI.Find("Btn_Max").gameObject.SetActive(false);
            }
            else
            {
                UI.Find("Btn_LvUp").gameObject.SetActive(false);
                UI.Find("Btn_Max").gameObject.SetActive(true);
            }
        }

        public void ShowUI()
        {
            UserInfo info = Data.User;
            // Unlocks the button when chips cover the current level's ChipCost, then calls Update,
            // so this per-call refresh also rewrites the row's texts.
            if (info.Chip >= Equip.Level.ChipCost)
            {
                BtnLvUp.spriteName = "Btn_2";
                BtnCollider.enabled = true;
            }
            else
            {
                BtnLvUp.spriteName = "Btn_Lock";
                BtnCollider.enabled = false;
            }
            Update();
        }

        public void ShowEquip(GameObject sender)
        {
            Main.ShowEquip(Equip);
        }

        private void LevelUp()
        {
            // On success, GlobalState.UpdateState is called before Update re-reads
            // PlayerManager.Info.AD for the damage label.
            if (Equip.LevelUp())
            {
                GlobalState.UpdateState();
                Update();
                AudioManager.Play(AudioList.UI_EquipLvUp);
            }
        }

        // Property name - 属性 and Property param - 值

        private string GetInfo()
        {
            // Scans stats in a fixed order and keeps the first three positive ones. Percent values
            // use "p1", one decimal, so 0.125 shows as 12.5 %. SkillCD goes through AddParam2 and
            // prints a minus sign instead of a plus.
            EquipLevel level = Equip.Level;

            StringBuilder sb = new StringBuilder();
            int count = 0;

            if (level.Damage > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "DMG", level.Damage.ShowDoubleInShortString()));

            if (level.DamageIncrease > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "DPS", level.DamageIncrease.ToString("p1")));

            if (level.Crit > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "Crit", level.Crit.ToString("p1")));

            if (level.CritDamage > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "CritDamage", level.CritDamage.ToString("p1")));

            if (level.TeamDMG > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "HeroDPS", level.TeamDMG.ToString("p1")));

            if (level.TeamSpeed > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "HeroSpeed", level.TeamSpeed.ToString("p1")));

            if (level.GoldIncrease > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "Gold", level.GoldIncrease.ToString("p1")));

            if (level.ChipIncrease > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "Chip", level.ChipIncrease.ToString("p1")));

            if (level.SoulIncrease > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "Soul", level.SoulIncrease.ToString("p1")));

            if (level.SkillCD > 0 && count < MaxLine)
                sb.AppendLine(AddParam2(ref count, "SkillCD", level.SkillCD.ToString("p1")));

            if (level.SkillDuring > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "SkillDuring", level.SkillDuring.ToString("p1")));

            if (level.BossDMG > 0 && count < MaxLine)
                sb.AppendLine(AddParam(ref count, "BossDMG", level.BossDMG.ToString("p1")));

            // Removes the last character, which drops the final line break left by AppendLine.
            sb = sb.Remove(sb.Length - 1, 1); // delete last '\n'
            return sb.ToString();
        }

        /// <summary>
        /// Both helpers increment the shared counter so the MaxLine checks in GetInfo see every
        /// appended line; they differ only in the sign before the value.
        /// </summary>
        private string AddParam(ref int count, string arg1, string arg2)
        {
            ++count;
            return string.Format("{0} +{1}", Internation.GetProperty(arg1), arg2);
        }

        private string AddParam2(ref int count, string arg1, string arg2)
        {
            ++count;
            return string.Format("{0} -{1}", Internation.GetProperty(arg1), arg2);
        }
    }

    class EvolutionDialog
    {
        private Transform UI;
        private GameObject mGo;
        private Animation Anim;
        private Evolution Evo;

        public EvolutionDialog(Transform ui)
        {
            UI = ui;
            mGo = UI.gameObject;
            Anim = UI.GetComponent<Animation>();
            // The next evolution step is read once here; the chip and diamond rewards and the
            // damage texts all come from this single snapshot.
            Evo = EvolutionManager.EvolutionNext;

            UI.Find("Panel/Chip/Value").GetComponent<UILabel>().text = "+" + Evo.Chip;
            UI.Find("Panel/Diamond/Value").GetComponent<UILabel>().text = "+" + Evo.Diamond;

            UIEventListener.Get(UI.Find("Panel/BtnYes").gameObject).onClick = Evolute;
            UIEventListener.Get(UI.Find("Panel/BtnNo").gameObject).onClick = (sender) =>
            {
                ShowUI(false);
            };

            Internation.InitEvent += InitLanguage;
            InitLanguage();
        }

        private void InitLanguage()
        {
            UI.Find("Panel/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleEvo");
            // Localised text stores line breaks as a literal backslash followed by n, which is
            // turned into a real newline here.
            UI.Find("Panel/Desc").GetComponent<UILabel>().text = Internation.GetProperty("EvoDesc").Replace("\\n", "\n");
            UI.Find("Panel/Player").GetComponent<UILabel>().text = string.Format(Internation.GetProperty("EvoPlayer"), Evo.PlayerDMG);
            UI.Find("Panel/Hero").GetComponent<UILabel>().text = string.Format(Internation.GetProperty("EvoHero"), Evo.HeroDMG);
            UI.Find("Panel/Get").GetComponent<UILabel>().text = Internation.GetProperty("TxtGet");
        }

        public void ShowUI(bool isShow)
        {
            // Calls are ignored while the clip plays, so a second click cannot restart the
            // animation partway through.
            if (Anim.isPlaying) return;
            if (isShow)
            {
                mGo.SetActive(true);
                Anim["Show"].normalizedTime = 0;
                Anim["Show"].speed = 1;
                Anim.Play("Show");

                AudioManager.Play(AudioList.UI_ShowWin);
            }
            else
            {
                Anim["Show"].normalizedTime = 1;
                Anim["Show"].speed = -1;
                Anim.Play("Show");

                AudioManager.Play(AudioList.UI_Close);
            }
        }

        private void Evolute(GameObject sender)
        {
            // After evolving, the Menu scene is loaded again, which replaces the current scene's
            // objects, including this panel.
            EvolutionManager.Evolute();

            //! Reload level
            SceneManager.LoadScene("Menu");
        }
    }
}
