using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero panel: one row per hero of HeroManager (locked rows show the stage that unlocks them,
/// unlocked rows their level, DPS, skills and level-up buttons), and the chosen hero's four worn
/// slots with the bag, both opening EquipUI for that hero.
/// </summary>
public class HeroUI
{
    Transform UI;
    GameObject mGo;
    MainUI Main;
    Animation Anim;

    HeroItem[] HeroItems;

    // The hero whose slots and bag are shown; a click on an unlocked hero's icon chooses it.
    int HeroIndex;
    GameObject EquipObj;
    UISprite HeroIcon;
    SlotItem[] SlotItems;
    Transform BagList;
    List<SlotItem> BagItems = new List<SlotItem>();
    const int BagStartX = -230;
    const int BagOffsetX = 115;
    const int BagOffsetY = -120;

    public HeroUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        List<HeroData> heros = HeroManager.All;
        List<HeroInfo> infos = HeroManager.Heroes;
        HeroItems = new HeroItem[heros.Count];
        Transform list = UI.Find("HeroList/ScrollView/Center");
        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItems[i] = new HeroItem(this, list, i, heros[i], infos[i]);
        }

        EquipObj = UI.Find("Equip").gameObject;
        HeroIcon = UI.Find("Equip/Icon").GetComponent<UISprite>();
        // Slots in EquipType order: Weapon, Chest, Hat, Shoe.
        Transform slots = UI.Find("Equip/Equips");
        SlotItems = new SlotItem[4];
        for (int i = 0; i < SlotItems.Length; i++)
        {
            SlotItems[i] = new SlotItem(this, slots.GetChild(i));
        }
        BagList = UI.Find("Equip/Bag/ScrollView/Center");

        UIEventListener.Get(UI.Find("Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, MainUI.ShowAnim);
            Main.ShowHome();
        };

        // Assigned rather than added: the Menu scene is rebuilt on every visit and only the
        // current panel must answer a player level-up.
        PlayerUI.HeroLvUpEvent = UpdateUI;
        Internation.InitEvent += InitLanguage;
        InitLanguage();
        UpdateEquipList();
    }

    void InitLanguage()
    {
        UI.Find("Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleHero");
        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItems[i].InitLanguage();
        }
    }

    public void ShowUI(bool isShow, string animName)
    {
        if (Anim.isPlaying) return;

        if (isShow)
        {
            HeroManager.UnlockByLevel();
            UpdateEquipList();

            mGo.SetActive(true);
            Anim[animName].normalizedTime = 0;
            Anim[animName].speed = 1;
            Anim.Play(animName);
            AudioManager.Play(AudioList.UI_ShowWin);
        }
        else
        {
            Anim[animName].normalizedTime = 1;
            Anim[animName].speed = -1;
            Anim.Play(animName);
        }
    }

    /// <summary>
    /// Every frame while shown: the level-up buttons follow the gold.
    /// </summary>
    public void ShowUI()
    {
        if (!mGo.activeSelf) return;

        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItems[i].ShowUI();
        }
    }

    /// <summary>
    /// Refreshes every row: lock, level, DPS, skills reached and the one-level cost.
    /// </summary>
    void UpdateUI()
    {
        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItems[i].UpdateUI();
        }
    }

    /// <summary>
    /// Refreshes the chosen hero's slots, the bag and the rows (equipment changes DPS).
    /// </summary>
    public void UpdateEquipList()
    {
        HeroInfo hero = HeroManager.Heroes[HeroIndex];
        EquipObj.SetActive(Data.User.HeroLevels[HeroIndex] > 0);
        HeroIcon.spriteName = string.Format("Hero_{0}", (PrefabKey.Hero)hero.ID);
        SlotItems[0].ShowUI(hero.Weapon);
        SlotItems[1].ShowUI(hero.Chest);
        SlotItems[2].ShowUI(hero.Hat);
        SlotItems[3].ShowUI(hero.Shoe);

        List<Equip> equips = EquipManager.EquipsBag;
        while (BagItems.Count < equips.Count)
        {
            BagItems.Add(NewBagItem(BagItems.Count));
        }
        while (BagItems.Count > equips.Count)
        {
            // A deactivated item goes back to the pool.
            BagItems[BagItems.Count - 1].mGo.SetActive(false);
            BagItems.RemoveAt(BagItems.Count - 1);
        }
        for (int i = 0; i < BagItems.Count; i++)
        {
            BagItems[i].ShowUI(equips[i]);
        }

        UpdateUI();
    }

    void ChooseHero(int index)
    {
        if (Data.User.HeroLevels[index] == 0) return;

        AudioManager.Play(AudioList.UI_Clcik);
        HeroIndex = index;
        UpdateEquipList();
    }

    void ShowEquip(Equip equip)
    {
        Main.ShowEquip(equip, HeroManager.Heroes[HeroIndex]);
    }

    void LevelUp(int index, int count)
    {
        if (HeroManager.HeroUp(index, count))
        {
            // The hero's damage and skills are rebuilt from its new level.
            GlobalState.UpdateState();
            UpdateUI();
            AudioManager.Play(AudioList.UI_LevelUp);
        }
    }

    /// <summary>
    /// One hero row, made from the HeroItem prefab and stacked down the list by index.
    /// </summary>
    class HeroItem
    {
        const int OffsetY = -140;
        const int SkillStartX = -60;
        const int SkillOffsetX = 60;

        HeroUI HeroUI;
        int Index;
        HeroData Hero;
        HeroInfo Info;
        Transform UI;

        GameObject LockObj;
        GameObject InfoObj;
        UILabel Lv;
        UILabel DPS;
        UISprite[] SkillIcons;
        UISprite BtnLvUp;
        Collider BtnCollider;
        UILabel Param;
        UILabel Cost;
        GameObject BtnLvUpMax;
        UILabel MaxCount;
        UILabel MaxCost;

        public HeroItem(HeroUI heroUI, Transform listView, int index, HeroData hero, HeroInfo info)
        {
            HeroUI = heroUI;
            Index = index;
            Hero = hero;
            Info = info;

            GameObject go = GameObject.Instantiate(PrefabList.UI.HeroItem);
            go.name = string.Format("Hero{0:00}", index + 1);
            UI = go.transform;
            UI.parent = listView;
            UI.localScale = Vector3.one;
            UI.localPosition = new Vector3(0, index * OffsetY, 0);

            UI.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Hero_{0}", (PrefabKey.Hero)Hero.ID);
            LockObj = UI.Find("Lock").gameObject;
            UI.Find("Lock/Lv").GetComponent<UILabel>().text = string.Format("Lv.{0}", Hero.LockLv);

            InfoObj = UI.Find("Info").gameObject;
            Lv = UI.Find("Info/Lv").GetComponent<UILabel>();
            DPS = UI.Find("Info/DPS").GetComponent<UILabel>();
            BtnLvUp = UI.Find("Info/Btn_LvUp").GetComponent<UISprite>();
            BtnCollider = UI.Find("Info/Btn_LvUp").GetComponent<Collider>();
            Param = UI.Find("Info/Btn_LvUp/Param").GetComponent<UILabel>();
            Cost = UI.Find("Info/Btn_LvUp/Cost").GetComponent<UILabel>();
            BtnLvUpMax = UI.Find("Info/Btn_LvUpMax").gameObject;
            MaxCount = UI.Find("Info/Btn_LvUpMax/Count").GetComponent<UILabel>();
            MaxCost = UI.Find("Info/Btn_LvUpMax/Cost").GetComponent<UILabel>();

            // One icon per skill, with the hero level that reaches it.
            Transform skills = UI.Find("Info/Skills");
            SkillIcons = new UISprite[Hero.Skills.Count];
            for (int i = 0; i < SkillIcons.Length; i++)
            {
                GameObject item = PoolManager.GetObject((int)PrefabKey.UI.HeroSkillItem);
                item.name = string.Format("Skill{0}", i + 1);
                item.transform.parent = skills;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(SkillStartX + i * SkillOffsetX, 0, 0);
                item.SetActive(true);
                SkillIcons[i] = item.transform.Find("Icon").GetComponent<UISprite>();
                SkillIcons[i].spriteName = Hero.Skills[i].SpriteName;
                item.transform.Find("Lv").GetComponent<UILabel>().text = string.Format("Lv.{0}", Hero.Skills[i].LockLv);
            }

            UIEventListener.Get(UI.Find("Icon").gameObject).onClick = delegate(GameObject sender)
            {
                HeroUI.ChooseHero(Index);
            };
            UIController.RegisteredCallBack(BtnLvUp.transform, delegate()
            {
                HeroUI.LevelUp(Index, 1);
            });
            UIController.RegisteredCallBack(BtnLvUpMax.transform, delegate()
            {
                HeroUI.LevelUp(Index, HeroManager.BuyEnable(Index));
            });
        }

        public void InitLanguage()
        {
            UI.Find("Info/Btn_LvUp/Text").GetComponent<UILabel>().text = Internation.GetProperty("TxtLvUp");
            UI.Find("Info/Btn_LvUpMax/Text").GetComponent<UILabel>().text = Internation.GetProperty("TxtLvUp");
        }

        public void UpdateUI()
        {
            int lv = Data.User.HeroLevels[Index];
            LockObj.SetActive(lv == 0);
            InfoObj.SetActive(lv > 0);
            if (lv == 0) return;

            Lv.text = string.Format("Lv.{0}", lv);
            DPS.text = string.Format("DPS:{0}", GHTool.ShowDoubleInShortString(Info.DPS()));
            // Level lv is entry lv - 1 of the hero's table.
            Param.text = string.Format("+{0} DPS", GHTool.ShowDoubleInShortString(HeroManager.GetDPSIncrease(Index, lv - 1)));
            Cost.text = GHTool.ShowDoubleInShortString(HeroManager.GetCostIncrease(Index, 1));
            for (int i = 0; i < SkillIcons.Length; i++)
            {
                SkillIcons[i].color = (lv >= Hero.Skills[i].LockLv) ? Color.white : Color.gray;
            }
            ShowUI();
        }

        public void ShowUI()
        {
            if (Data.User.HeroLevels[Index] == 0) return;

            int count = HeroManager.BuyEnable(Index);
            BtnLvUp.spriteName = (count > 0) ? "Btn_2" : "Btn_Lock";
            BtnCollider.enabled = count > 0;
            // The second button buys every level the gold allows, shown when that is more than one.
            BtnLvUpMax.SetActive(count > 1);
            if (count > 1)
            {
                MaxCount.text = string.Format("x{0}", count);
                MaxCost.text = GHTool.ShowDoubleInShortString(HeroManager.GetCostIncrease(Index, count));
            }
        }
    }

    /// <summary>
    /// A bag item from the pool, five to a row.
    /// </summary>
    SlotItem NewBagItem(int index)
    {
        GameObject go = PoolManager.GetObject((int)PrefabKey.UI.EquipItem);
        go.name = string.Format("Item{0:00}", index + 1);
        Transform ui = go.transform;
        ui.parent = BagList;
        ui.localScale = Vector3.one;
        ui.localPosition = new Vector3(BagStartX + index % 5 * BagOffsetX, index / 5 * BagOffsetY, 0);
        go.SetActive(true);
        return new SlotItem(this, ui);
    }

    /// <summary>
    /// One worn slot of the chosen hero, or one bag item; a click on an item opens EquipUI.
    /// </summary>
    class SlotItem
    {
        public GameObject mGo;
        HeroUI HeroUI;
        UISprite Icon;
        UISprite Lv;
        GameObject[] Stars;
        Equip Equip;

        public SlotItem(HeroUI heroUI, Transform ui)
        {
            HeroUI = heroUI;
            mGo = ui.gameObject;
            Icon = ui.Find("Icon").GetComponent<UISprite>();
            Lv = ui.Find("Icon/Lv").GetComponent<UISprite>();
            Stars = new GameObject[5];
            Transform stars = ui.Find("Icon/Stars");
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i] = stars.GetChild(i).gameObject;
            }

            UIEventListener.Get(mGo).onClick = delegate(GameObject sender)
            {
                if (Equip != null) HeroUI.ShowEquip(Equip);
            };
        }

        public void ShowUI(Equip equ)
        {
            Equip = equ;
            Icon.gameObject.SetActive(Equip != null);
            if (Equip == null) return;

            Icon.spriteName = Equip.Icon;
            Lv.spriteName = "ItemLv" + Equip.Lv;
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(Equip.Lv >= i);
            }
        }
    }
}
