/*
 * Builds and drives a leaderboard panel from RankManager's data: Init refreshes the player's rank
 * and the list, spawns one RankItemUI row per entry, wires the close button and localizes the
 * column titles. Init can run from both the constructor and ShowUI, and it only commits once the
 * data is ready. ShowUI opens or closes the panel by playing one "Show" clip forward or in
 * reverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankUI
{
    /// <summary>
    /// Set only after the data guard passes, so a failed attempt leaves it false and the next
    /// ShowUI call tries again.
    /// </summary>
    bool isInit;
    Transform UI;
    MainUI Main;
    GameObject mGo;
    Animation Anim;

    UILabel Title, TitleRank, TitleName, TitleLv, TitleLevel;

    List<RankItemUI> RankItems = new List<RankItemUI>();


    public RankUI(Transform ui, MainUI main)
    {
        UI = ui;
        Main = main;
        mGo = UI.gameObject;

        Anim = UI.GetComponent<Animation>();

        Init();
    }


    private void Init()
    {
        // Building is deferred while there are no ranks or no player entry. With no rows and no
        // button handlers, the panel stays empty and its close button does nothing until a later
        // call succeeds.
        if (isInit || RankManager.Ranks.Count <= 0 || RankManager.Player == null)
            return;

        isInit = true;

        //Data Start
        RankManager.UpdatePlayerRank(null);
        RankManager.UpdateRankList();


        List<Rank> RankDatas = RankManager.Ranks;

        Transform ListView = UI.Find("RankList/ScrollView/Center");
        for (int i = 0; i < RankDatas.Count; i++)
        {
            // Each row gets its list index, which sets its vertical slot and its border shade.
            RankItems.Add(new RankItemUI(i, RankDatas[i], ListView));
        }
        //Data End



        UIEventListener.Get(UI.Find("RankList/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false);
            Main.ShowHome();
        };


        // Subscribing means a later language change relabels these titles without rebuilding the
        // rows.
        Internation.InitEvent += InitLanguage;

        InitLanguage();
    }



    private void InitLanguage()
    {
        UI.Find("RankList/Titles/Title").GetComponent<UILabel>().text = Internation.GetProperty("RankTitle");
        UI.Find("RankList/Titles/Number").GetComponent<UILabel>().text = Internation.GetProperty("RankNumber");
        UI.Find("RankList/Titles/Name").GetComponent<UILabel>().text = Internation.GetProperty("RankName");
        UI.Find("RankList/Titles/Lv").GetComponent<UILabel>().text = Internation.GetProperty("RankLv");
        UI.Find("RankList/Titles/Level").GetComponent<UILabel>().text = Internation.GetProperty("RankLevel");
    }




    public void ShowUI(bool isShow)
    {
        // Any clip still playing makes the call a no-op, so opens and closes cannot overlap.
        if (Anim.isPlaying)
            return;

        Init();

        if (isShow)
        {
            mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0;
            Anim["Show"].speed = 1;
            Anim.Play("Show");
        }
        else
        {
            // Closing replays "Show" from its end at speed -1, so one clip serves both directions.
            Anim["Show"].normalizedTime = 1;
            Anim["Show"].speed = -1;
            Anim.Play("Show");
        }
    }




    class RankItemUI
    {
        const int OffsetY = -80;

        Transform UI;
        public RankItemUI(int index, Rank rank, Transform listView)
        {
            UI = GameObject.Instantiate<GameObject>(PrefabList.UI.RankItem).transform;
            UI.parent = listView;
            UI.localScale = Vector3.one;
            // Rows stack downward 80 units apart, for example index 3 sits at y = -240.
            UI.localPosition = new Vector3(0, index * OffsetY, 0);

            UILabel lbRank, lbName, lbLv, lbLevel;
            lbRank = UI.Find("Rank").GetComponent<UILabel>();
            lbName = UI.Find("Name").GetComponent<UILabel>();
            lbLv = UI.Find("Lv").GetComponent<UILabel>();
            lbLevel = UI.Find("Level").GetComponent<UILabel>();

            // Even indices (0, 2, 4...) get a 70% opaque black border, which gives alternating row
            // shading.
            if (index % 2 == 0)
                UI.Find("Border").GetComponent<UISprite>().color = new Color(0, 0, 0, 0.7f);

            //Data
            Color color = Color.white;
            // The top three get a fixed suffix and a medal color; any other number gets "th"
            // appended and stays white, for example 4 becomes "4th".
            switch (rank.Number)
            {
                case 1:
                    lbRank.text = "1st";
                    color = ColorTool.First;
                    break;
                case 2:
                    lbRank.text = "2nd";
                    color = ColorTool.Second;
                    break;
                case 3:
                    lbRank.text = "3rd";
                    color = ColorTool.Third;
                    break;
                default:
                    lbRank.text = rank.Number + "th";
                    break;
            }
            // The player's own row shows the check mark, and green replaces any medal color
            // because this runs after the switch.
            if (rank == RankManager.Player)
            {
                UI.Find("Check").gameObject.SetActive(true);
                color = Color.green;
            }

            lbName.text = rank.Name;
            lbLv.text = rank.Lv.ToString();
            lbLevel.text = rank.Stage.ToString();

            // One color is applied to all four labels, so a row is tinted as a unit.
            lbRank.color = lbName.color = lbLv.color = lbLevel.color = color;
        }
    }
}
