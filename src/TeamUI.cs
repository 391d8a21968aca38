/*
 * Lets the player pick up to five heroes for the team. A grid of HeroItem cells mirrors every hero
 * in HeroManager.All, and a row of pooled TeamItem slots mirrors Data.User.HeroTeam, the list of
 * chosen hero indices. Both lists must stay in the same order, because slot positions and removals
 * use a hero's index in HeroTeam as its index in TeamItems. Adding or removing a hero changes both
 * lists and animates the slots with iTween, then calls GlobalState.UpdateState and UpdateUI to
 * redraw DPS and markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamUI
{
    Transform UI;
    GameObject mGo;
    MainUI Main;
    Animation Anim;
    HeroItem[] HeroItems;

    List<TeamItem> TeamItems = new List<TeamItem>();
    Transform TeamTran;
    UILabel TotalDPS;

    public TeamUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();
        TotalDPS = UI.Find("TeamList/DPS").GetComponent<UILabel>();

        // HeroManager.All and HeroManager.Heroes are read as parallel lists: entry i of each
        // describes the same hero, and i is also the index used in HeroLevels and HeroTeam.
        List<HeroData> heroes = HeroManager.All;
        List<HeroInfo> infos = HeroManager.Heroes;

        HeroItems = new HeroItem[heroes.Count];
        Transform ListView = UI.Find("HeroList/ScrollView/Center");
        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItems[i] = new HeroItem(ListView, i, heroes[i], infos[i]);
            // A per-iteration copy of i is captured so each click handler keeps its own hero index
            // rather than the loop variable.
            int index = i;
            UIEventListener.Get(HeroItems[index].mGo).onClick = delegate(GameObject sender)
            {
                ChooseHero(sender, index);
            };
        }

        TeamTran = UI.Find("TeamList/Heros");
        List<int> heroTeam = Data.User.HeroTeam;
        // Saved team members get slots in their saved order, slot i at position i.
        for (int i = 0; i < heroTeam.Count; i++)
        {
            TeamItems.Add(new TeamItem(this, heroTeam[i], TeamTran, i));
        }

        UIEventListener.Get(UI.Find("HeroList/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Clcik, 1f);
            ShowUI(false);

            // With zero levels the close goes back to the challenge panel, matching what
            // MainUI.Start opens on entry.
            if (LevelManager.LevelNumber == 0)
            {
                Main.ShowChallenge();
            }
            else
            {
                Main.ShowHome();
            }
        };

        UIController.RegisteredCallBack(UI.Find("Btn_Start"), delegate()
        {
            Main.StartGame();
        }, null);

        Internation.InitEvent += InitLanguage;
        InitLanguage();
        UpdateUI();
    }

    void InitLanguage()
    {
        UI.Find("TeamList/Team").GetComponent<UILabel>().text = Internation.GetProperty("TitleTeam");
    }

    public void UpdateUI()
    {
        // HeroLevels holds one level per hero; ChooseHero treats 0 as locked.
        int[] unLockLvs = Data.User.HeroLevels;

        // Heroes before the first locked one are shown full (state 3). The first locked one shows
        // its lock and unlock level (2), and every later one is hidden (1), even if unlocked.
        // Levels [3,1,0,0,2] give states 3,3,2,1,1.
        bool showItem = true;
        for (int i = 0; i < HeroItems.Length; i++)
        {
            HeroItem item = HeroItems[i];
            int unLockLv = unLockLvs[i];
            if (!showItem)
            {
                item.ShowUI(1);
                continue;
            }

            if (showItem && unLockLv == 0)
            {
                showItem = false;
                item.ShowUI(2);
            }
            else
            {
                item.ShowUI(3);
            }
        }

        for (int i = 0; i < TeamItems.Count; i++)
        {
            TeamItems[i].ShowUI();
        }
        TotalDPS.text = string.Format("DPS:{0}", GHTool.ShowDoubleInShortString(HeroManager.TeamDPS()));
    }

    public void ShowUI(bool isShow)
    {
        // As in TaskUI, requests during the clip are dropped.
        if (Anim.isPlaying) return;

        if (isShow)
        {
            UpdateUI();

            mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0f;
            Anim["Show"].speed = 1f;
            Anim.Play("Show");
            AudioManager.Play(AudioList.UI_ShowWin, 1);
        }
        else
        {
            Anim["Show"].normalizedTime = 1f;
            Anim["Show"].speed = -1f;
            Anim.Play("Show");
        }
    }

    public void ChooseHero(GameObject sender, int index)
    {
        Data.UserInfo user = Data.User;

        // Clicks on heroes at level 0 are ignored entirely, without a refresh.
        if (user.HeroLevels[index] > 0)
        {
            if (user.HeroTeam.Contains(index))
            {
                //remove from Team
                int pos = -1;
                // pos is the hero's index in HeroTeam, which is also its index in TeamItems.
                for (int i = 0; i < user.HeroTeam.Count; i++)
                {
                    if (user.HeroTeam[i] == index)
                    {
                        pos = i;
                        break;
                    }
                }

                // Hide also removes the hero from HeroTeam, so TeamItems is trimmed below to keep
                // both lists aligned.
                TeamItems[pos].Hide();
                // Later slots slide left by one, each 0.15 s after the previous. Removing slot 1
                // of four moves slot 2 to position 1 after 0.15 s and slot 3 to position 2 after
                // 0.30 s.
                for (int i = pos + 1; i < TeamItems.Count; i++)
                {
                    TeamItems[i].FlyTarget(i - 1, (i - pos) * 0.15f);
                }

                TeamItems.RemoveAt(pos);
                HeroItems[index].ShowUI(3);

                AudioManager.Play(AudioList.UI_Leave, 1);
            }
            else
            {
                // The team is capped at five; a click on an unlocked hero when the team is full
                // changes nothing but still refreshes below.
                if (user.HeroTeam.Count < 5)
                {
                    // The new slot is created at position 0, then flown from the clicked cell's
                    // world position to the end slot, whose index is the team size before the add.
                    TeamItem item = new TeamItem(this, index, TeamTran, 0);
                    item.FlyTarget(sender.transform.position, user.HeroTeam.Count);
                    TeamItems.Add(item);
                    user.HeroTeam.Add(index);
                    HeroItems[index].ShowUI(3);

                    AudioManager.Play(AudioList.UI_Enter, 1f);
                }
            }

            // Both branches end with a global state refresh and a redraw of the grid and slots.
            GlobalState.UpdateState();
            UpdateUI();
        }
    }

    /// <summary>
    /// Removes a hero by clicking its team slot; it does the same steps as the removal branch of
    /// ChooseHero.
    /// </summary>
    public void RemoveTeam(int index)
    {
        Data.UserInfo user = Data.User;

        // Relies on index being in HeroTeam. The caller is a slot's click handler, which Hide
        // clears once the slot leaves the team.
        int pos = -1;
        for (int i = 0; i < user.HeroTeam.Count; i++)
        {
            if (user.HeroTeam[i] == index)
            {
                pos = i;
                break;
            }
        }

        TeamItems[pos].Hide();
        for (int i = pos + 1; i < TeamItems.Count; i++)
        {
            TeamItems[i].FlyTarget(i - 1, (i - pos) * 0.15f);
        }

        TeamItems.RemoveAt(pos);
        HeroItems[index].ShowUI(3);

        GlobalState.UpdateState();
        UpdateUI();

        AudioManager.Play(AudioList.UI_Leave, 1f);
    }

    class HeroItem
    {
        /// <summary>
        /// Grid cells are five per row, at x = -230 + col*115 and y = -row*116.666. Hero 7 is row
        /// 1, column 2, at (0, -116.666).
        /// </summary>
        const int StartX = -230;
        const int OffsetX = 115;
        const float OffsetY = 116.666f;

        public GameObject mGo;
        Transform UI;
        int Index;
        HeroData Hero;
        HeroInfo Info;
        GameObject Icon;

        GameObject LockObj;
        GameObject DPSObj;
        UILabel DPS;
        GameObject Check;
        UISprite[] EquipPoints;

        public HeroItem(Transform ListView, int i, HeroData hero, HeroInfo info)
        {
            Index = i;
            Hero = hero;
            Info = info;

            int row = i / 5;
            int col = i % 5;

            mGo = GameObject.Instantiate(PrefabList.UI.TeamHero);
            mGo.name = "TeamHero" + (i + 1);
            UI = mGo.transform;
            UI.parent = ListView;
            UI.localScale = Vector3.one;
            UI.localPosition = new Vector3(StartX + col * OffsetX, -row * OffsetY, 0);

            Icon = UI.Find("Icon").gameObject;
            // The sprite name uses the name of the PrefabKey.Hero value matching the hero ID.
            Icon.GetComponent<UISprite>().spriteName = string.Format("Hero_{0}", (PrefabKey.Hero)Hero.ID);

            LockObj = UI.Find("Icon/Lock").gameObject;
            UI.Find("Icon/Lock/Lv").GetComponent<UILabel>().text = string.Format("Lv.{0}", Hero.LockLv);

            DPSObj = UI.Find("Icon/DPS").gameObject;
            DPS = UI.Find("Icon/DPS/Value").GetComponent<UILabel>();
            Check = UI.Find("Icon/Check").gameObject;

            Transform points = UI.Find("Icon/Points");
            // Exactly four equipment pips are read, from the first four children of Points.
            EquipPoints = new UISprite[4];
            for (int j = 0; j < EquipPoints.Length; j++)
            {
                EquipPoints[j] = points.GetChild(j).GetComponent<UISprite>();
            }
        }

        public void ShowUI(int state)
        {
            // States 1, 2 and 3 mean hidden, locked and unlocked as chosen by TeamUI.UpdateUI; any
            // other value changes nothing.
            switch (state)
            {
                case 1:
                    Icon.SetActive(false);
                    break;
                case 2:
                    {
                        Icon.SetActive(true);
                        LockObj.SetActive(true);
                        DPSObj.SetActive(false);
                        break;
                    }
                case 3:
                    {
                        Icon.SetActive(true);
                        LockObj.SetActive(false);
                        DPSObj.SetActive(true);
                        DPS.text = GHTool.ShowDoubleInShortString(Info.DPS());
                        // The check mark shows team membership, and pips light up to the equip
                        // count: 2 equips light pips 0 and 1.
                        Check.SetActive(Data.User.HeroTeam.Contains(Index));
                        int equipCount = Info.EquipCount();
                        for (int i = 0; i < EquipPoints.Length; i++)
                        {
                            EquipPoints[i].spriteName = (equipCount > i) ? "HeroEP2" : "HeroEP";
                        }
                        break;
                    }
            }
        }
    }

    class TeamItem
    {
        const int StartX = -230;
        const int OffsetX = 115;
        /// <summary>
        /// During is the length of both the shrink and the slide animations, 0.25 s.
        /// </summary>
        const float During = 0.25f;
        TeamUI TeamUI;
        int HeroIndex;
        GameObject mGo;
        Transform UI;
        UISprite Icon;
        UILabel DPS;
        UISprite[] EquipPoints;
        HeroInfo Hero;

        public TeamItem(TeamUI teamUI, int heroIndex, Transform TeamTran, int i = 0)
        {
            TeamUI = teamUI;
            HeroIndex = heroIndex;
            Hero = HeroManager.Heroes[HeroIndex];

            // Slots come from PoolManager, so a reused object gets its position, scale, icon, DPS
            // and click handler set again here.
            mGo = PoolManager.GetObject((int)PrefabKey.UI.TeamItem);
            UI = mGo.transform;
            UI.parent = TeamTran;
            UI.localScale = Vector3.one;
            // Slot x uses the same StartX and OffsetX as the grid columns, so slot 2 sits at x =
            // 0.
            UI.localPosition = new Vector3(StartX + i * OffsetX, 0, 0);
            mGo.SetActive(true);

            HeroData hero = HeroManager.All[HeroIndex];
            UI.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Hero_{0}", (PrefabKey.Hero)hero.ID);
            DPS = UI.Find("DPS/Value").GetComponent<UILabel>();
            DPS.text = GHTool.ShowDoubleInShortString(Hero.DPS());

            UIEventListener.Get(mGo).onClick = delegate(GameObject sender)
            {
                TeamUI.RemoveTeam(HeroIndex);
            };

            Transform points = UI.Find("Points");
            EquipPoints = new UISprite[4];
            for (int j = 0; j < EquipPoints.Length; j++)
            {
                EquipPoints[j] = points.GetChild(j).GetComponent<UISprite>();
            }
        }

        public void ShowUI()
        {
            DPS.text = GHTool.ShowDoubleInShortString(Hero.DPS());
            int equipCount = Hero.EquipCount();
            for (int i = 0; i < EquipPoints.Length; i++)
            {
                EquipPoints[i].spriteName = (equipCount > i) ? "HeroEP2" : "HeroEP";
            }
        }

        public void Hide()
        {
            // The slot shrinks to zero over 0.25 s and then receives SetActive(false) from
            // iTween's completion message.
            iTween.ScaleTo(mGo, iTween.Hash("scale", Vector3.zero, "time", During, "easetype", iTween.EaseType.easeOutSine,
                "oncomplete", "SetActive", "oncompletetarget", mGo, "oncompleteparams", false));
            Data.User.HeroTeam.Remove(HeroIndex);
            // The shrinking slot takes no second click; the constructor sets it again on reuse.
            UIEventListener.Get(mGo).onClick = null;
            // It is returned to the pool after 1.25 s, a second after the shrink ends.
            PoolManager.TimingCollect(During + 1f, mGo);
        }

        public void FlyTarget(int i, float delay)
        {
            // Slides from where the slot is now; used when earlier slots are removed.
            FlyTarget(UI.position, i, delay);
        }

        public void FlyTarget(Vector3 start, int i, float delay = 0)
        {
            // start is given in world space. Setting it on the transform and reading localPosition
            // converts it into the team row's local space for the local iTween path.
            UI.position = start;
            start = UI.localPosition;

            Vector3[] paths = new Vector3[2];
            paths[0] = start;
            // The target is slot i on the row's y = 0 line.
            paths[1] = new Vector3(StartX + i * OffsetX, 0, 0);

            iTween.MoveTo(mGo, iTween.Hash("path", paths, "time", During, "delay", delay, "islocal", true,
                    "easetype", iTween.EaseType.linear, "movetopath", false));
        }
    }
}
