/*
 * Runs the settings panel and its two sub-panels, data and language, all animated through a single
 * Animation component. The constructor reads the saved music flag, wires the buttons, creates one
 * LanguageUI per child of the language list and a DataUI, then localizes the text. Every Show
 * method returns early while any clip plays, so only one panel transition runs at a time. Language
 * changes arrive through Internation.InitEvent, which relabels the panel and the stat titles.
 */
using System;
using UnityEngine;


public class SettingUI
{
    const string DataAnim = "Data";
    const string LanguageAnim = "Language";


    Transform UI;
    GameObject mGo;
    MainUI Main;
    Animation Anim;

    UISprite BtnMusic;
    GameObject MusicIcon;

    LanguageUI[] Languages;
    DataUI dataUI;

    public SettingUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        BtnMusic = UI.Find("Btn_Music").GetComponent<UISprite>();
        MusicIcon = UI.Find("Btn_Music/Icon").gameObject;

        // "Btn_2" with its icon visible means music is on, and "Btn_Music" with the icon hidden
        // means it is off. SwitchMusic keeps this same mapping.
        BtnMusic.spriteName = Data.DataCenter.Setting.MusicActive ? "Btn_2" : "Btn_Music";
        MusicIcon.SetActive(Data.DataCenter.Setting.MusicActive);


        UIController.RegisteredCallBack(UI.Find("Btn_Music"), SwitchMusic);

        UIController.RegisteredCallBack(UI.Find("Btn_Data"), delegate
        {
            ShowData(true);
        });

        UIController.RegisteredCallBack(UI.Find("Btn_Language"), delegate
        {
            ShowLanguage(true);
        });

        UIEventListener.Get(UI.Find("Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            // ShowUI ignores a close while a clip plays; Home then stays closed too.
            if (Anim.isPlaying) return;
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false);
            Main.ShowHome();
        };

        UIEventListener.Get(UI.Find("Data/Panel/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowData(false);
        };

        UIEventListener.Get(UI.Find("Language/Panel/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowLanguage(false);
        };



        Transform listView = UI.Find("Language/Panel/Language/ScrollView/Center");
        // Every LanguageUI is handed this same array. It fills up as the loop runs, so a row's
        // click handler can reach all of its siblings once construction ends.
        Languages = new LanguageUI[listView.childCount];
        for (int i = 0; i < Languages.Length; i++)
        {
            Languages[i] = new LanguageUI(listView.GetChild(i), Languages);
        }

        // dataUI must exist before InitLanguage below, which calls dataUI.InitLanguage.
        dataUI = new DataUI(UI.Find(DataAnim));


        Internation.InitEvent += InitLanguage;

        InitLanguage();
    }


    private void InitLanguage()
    {
        UI.Find("Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleSetting");
        UI.Find("Btn_Data/Text").GetComponent<UILabel>().text = Internation.GetProperty("TitleData");
        UI.Find("Btn_Language/Text").GetComponent<UILabel>().text = Internation.GetProperty("TitleLanguage");

        UI.Find("Data/Panel/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleData");
        UI.Find("Language/Panel/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleLanguage");

        // GameStat is one comma-separated string of stat titles, split the same way DataUI's
        // constructor splits it.
        dataUI.InitLanguage(Internation.GetProperty("GameStat").Split(new char[] { ',' }));
    }


    public void ShowUI(bool isShow)
    {
        // The Show, Data and Language clips share one Animation, so a running clip of any kind
        // blocks this call.
        if (Anim.isPlaying)
            return;

        if (isShow)
        {
            mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0;
            Anim["Show"].speed = 1;
            Anim.Play("Show");
        }
        else
        {
            Anim["Show"].normalizedTime = 1;
            Anim["Show"].speed = -1;
            Anim.Play("Show");
        }
    }

    /// <summary>
    /// Callback of Btn_Music.
    /// </summary>
    private void SwitchMusic()
    {
        // Music and effects share one switch: effects take the new music value, so turning music
        // off from true sets both to false.
        Data.DataCenter.Setting.EffectActive = Data.DataCenter.Setting.MusicActive = !Data.DataCenter.Setting.MusicActive;
        AudioManager.SwitchBGM();
        AudioManager.SwitchSound();
        BtnMusic.spriteName = Data.DataCenter.Setting.MusicActive ? "Btn_2" : "Btn_Music";
        MusicIcon.SetActive(Data.DataCenter.Setting.MusicActive);
        // The click sound is requested after the sound state changes.
        AudioManager.Play(AudioList.UI_Clcik);
    }



    private void ShowData(bool isShow)
    {
        if (Anim.isPlaying)
            return;

        if (isShow)
        {
            Anim[DataAnim].normalizedTime = 0;
            Anim[DataAnim].speed = 1;
            Anim.Play(DataAnim);
            // Values are reread on every open, so the panel reflects the current stats rather than
            // those at construction.
            dataUI.ShowUI();
            AudioManager.Play(AudioList.UI_Clcik);
        }
        else
        {
            Anim[DataAnim].normalizedTime = 1;
            Anim[DataAnim].speed = -1;
            Anim.Play(DataAnim);
        }
    }



    private void ShowLanguage(bool isShow)
    {
        if (Anim.isPlaying)
            return;

        if (isShow)
        {
            Anim[LanguageAnim].normalizedTime = 0;
            Anim[LanguageAnim].speed = 1;
            Anim.Play(LanguageAnim);
            // Check marks are refreshed on open so they match the current language, even if it
            // changed elsewhere.
            for (int i = 0; i < Languages.Length; i++)
            {
                Languages[i].ShowUI();
            }
            AudioManager.Play(AudioList.UI_Clcik);
        }
        else
        {
            Anim[LanguageAnim].normalizedTime = 1;
            Anim[LanguageAnim].speed = -1;
            Anim.Play(LanguageAnim);
        }
    }






    class DataUI
    {
        Transform UI;
        Transform ListView;
        UILabel[] Titles;
        UILabel[] Params;




        public DataUI(Transform ui)
        {
            UI = ui;
            ListView = UI.Find("Panel/DataPanel/ScrollView/Center");

            // The row count is fixed by the language active at construction. Later title sets are
            // applied into these same rows.
            string[] titles = Internation.GetProperty("GameStat").Split(new char[] { ',' });

            Titles = new UILabel[titles.Length];
            Params = new UILabel[titles.Length];

            for (int i = 0; i < Titles.Length; i++)
            {
                Transform dataItem = PoolManager.GetObject((int)PrefabKey.UI.DataText).transform;
                dataItem.gameObject.SetActive(true);
                dataItem.parent = ListView;
                dataItem.localScale = Vector3.one;
                // Rows are placed at x = -273 and 40 units apart, for example row 2 at y = -80.
                dataItem.localPosition = new Vector3(-273, i * -40);

                Titles[i] = dataItem.GetComponent<UILabel>();
                // Each pooled item has the title on itself and the value label on its first child.
                Params[i] = dataItem.GetChild(0).GetComponent<UILabel>();
            }
        }




        public void InitLanguage(string[] titles)
        {
            // The incoming array must have at least as many entries as there are rows, or indexing
            // past its end throws.
            for (int i = 0; i < Titles.Length; i++)
            {
                Titles[i].text = titles[i];
            }
        }



        public void ShowUI()
        {
            // Row 0 gets no value. Basic stats fill rows 1 to 10, rows 11 and 12 are skipped, and
            // data stats fill rows 13 to 29, so GameStat must yield at least 30 titles.
            int index = 1;
            PlayerInfo playerInfo = PlayerManager.Info;
            AddState playerState = GlobalState.PlayerState;

            //==============================Basic Params============================
            Params[index++].text = string.Format("{0}", Data.User.DamageLv + 1);
            // Crit is printed with a plain percent sign, so it is displayed as stored with no
            // scaling.
            Params[index++].text = string.Format("{0}%", playerInfo.Crit);
            // The "p1" format multiplies by 100 and keeps one decimal, for example 0.125 shows as
            // 12.5 % (spacing depends on culture).
            Params[index++].text = string.Format("{0:p1}", playerState.DamageIncrease);
            Params[index++].text = string.Format("{0:p1}", playerInfo.CritDamage);
            Params[index++].text = string.Format("{0:p1}", playerState.GoldIncrease);
            Params[index++].text = string.Format("{0:p1}", playerState.ChipIncrease);
            Params[index++].text = string.Format("{0:p1}", playerState.SoulIncrease);
            Params[index++].text = string.Format("{0:p1}", playerState.BossDMG);
            Params[index++].text = string.Format("{0:p1}", playerState.SkillCD);
            Params[index++].text = string.Format("{0:p1}", playerState.SkillDuring);
            // Skips rows 11 and 12. Index moves from 11 to 13, where the data stats begin.
            index += 2;

            //=================Data Params==============================
            Data.Stat stats = GameStat.Stats;
            Params[index++].text = string.Format("{0}", stats.PassLevel);
            Params[index++].text = string.Format("{0}", stats.Click);
            Params[index++].text = string.Format("{0}", stats.KillEnemy);
            Params[index++].text = string.Format("{0}", GHTool.ShowDoubleInShortString(stats.GoldCount));
            Params[index++].text = string.Format("{0}", stats.KillBoss);
            Params[index++].text = string.Format("{0}", stats.KillGoblin);
            Params[index++].text = string.Format("{0}", stats.OneKill);
            Params[index++].text = string.Format("{0}", stats.OfflineReward);
            Params[index++].text = string.Format("{0}", stats.ChipCount);
            Params[index++].text = string.Format("{0}", stats.FairyClick);
            Params[index++].text = string.Format("{0}", stats.DiamondCount);
            Params[index++].text = string.Format("{0}", stats.Evolution);
            Params[index++].text = string.Format("{0}", stats.HiredHero);
            Params[index++].text = string.Format("{0}", stats.GetEquip);
            Params[index++].text = string.Format("{0}", GHTool.ShowDoubleInShortString(stats.DPSMax));
            Params[index++].text = string.Format("{0}", GHTool.ShowDoubleInShortString(stats.AttackCount));
            Params[index++].text = string.Format("{0}", stats.PlayerLevel);
        }
    }



    class LanguageUI
    {
        Transform UI;
        Internation.Language Language;
        GameObject Check;

        LanguageUI[] Languages;

        public LanguageUI(Transform ui, LanguageUI[] languages)
        {
            UI = ui;
            Languages = languages;

            // The child object's name must match an Internation.Language member exactly, or
            // Enum.Parse throws and construction stops.
            Language = (Internation.Language)Enum.Parse(typeof(Internation.Language), UI.name);

            Check = UI.Find("Check").gameObject;

            UIEventListener.Get(UI.gameObject).onClick = ChooseLanguage;

            // Only this row's own check is set here, so the partly filled shared array is not
            // touched yet.
            ShowUI();
        }

        public void ShowUI()
        {
            Check.SetActive(Internation.LocalLanguage == Language);
        }

        private void ChooseLanguage(GameObject sender)
        {
            Internation.ChangeLanguage(Language);
            // After the change, every row rechecks itself against the new language, so exactly the
            // chosen row keeps its mark.
            for (int i = 0; i < Languages.Length; i++)
            {
                Languages[i].ShowUI();
            }
            AudioManager.Play(AudioList.UI_Clcik);
        }
    }
}
