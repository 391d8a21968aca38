/*
 * Builds a debug panel from named children of the given transform and refreshes it whenever ShowUI
 * is called. The panel has a slider that sets the time scale, an FPS readout, progress bars for
 * one skeleton and each hero's cooldown, and the player's damage and crit figures. Its buttons
 * toggle an auto-attack coroutine hosted on GameUI, switch CritRandom between 0 and 100, zero
 * skill LastTime values, spawn a fairy, or wipe saved state and reload the Load scene.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugUI
{
    GameUI GameUI;

    GameObject mGo;
    Transform UI;

    UIScrollBar Scroll;
    UILabel LabTimeScale;

    AnimationBar[] AnimBars = new AnimationBar[6];

    UILabel LabState;

    UILabel FPS;
    float updateInterval = 0.5f;
    float accum = 0;
    int frames = 0;
    float timeLeft;

    Coroutine AttackCorout;

    public DebugUI(Transform ui, GameUI gameui)
    {
        UI = ui;
        this.GameUI = gameui;
        mGo = UI.gameObject;
        Scroll = UI.Find("TimeScale").GetComponent<UIScrollBar>();
        // The slider range 0..1 maps to a time scale of 0..5, so a start value of 0.2 gives the
        // normal scale 1.00, matching the label text set below.
        Scroll.value = 0.2f;
        Scroll.onChange.Add(new EventDelegate(Change));

        LabTimeScale = UI.Find("TimeScale/Thumb/Percent").GetComponent<UILabel>();
        LabTimeScale.text = "1.00";
        FPS = UI.Find("FPS").GetComponent<UILabel>();
        LabState = UI.Find("State").GetComponent<UILabel>();
        UI.Find("AutoAttack").GetComponent<UISprite>().color = Color.gray;
        UI.Find("CritFull").GetComponent<UISprite>().color = Color.gray;


        // 动画调试条
        AnimBars[0] = new AnimationBar(UI.Find("Animation"), GameObject.Find("LiYa").GetComponent<SkeletonAnimation>());
        // Slot 0 is taken by the skeleton found by name above. Hero bars fill slots 1 onward in
        // child order, and children beyond the hero count are hidden.
        Transform animRoot = ui.Find("Anims");
        HeroAI[] heroes = HeroManager.Instance.Players;
        for (int i = 0; i < animRoot.childCount; i++)
        {
            if (i < heroes.Length)
                AnimBars[i+1] = new AnimationBar(animRoot.GetChild(i), heroes[i]);
            else
                animRoot.GetChild(i).gameObject.SetActive(false);
        }

        //点击按钮
        UIEventListener.Get(UI.parent.Find("SceneName").gameObject).onClick = Click;
        UIEventListener.Get(UI.Find("AutoAttack").gameObject).onClick = AutoAttack;
        UIEventListener.Get(UI.Find("CritFull").gameObject).onClick = CritFull;
        UIEventListener.Get(UI.Find("ResetSkill").gameObject).onClick = ResetSkill;
        UIEventListener.Get(UI.Find("ClearData").gameObject).onClick = ClearData;
        UIEventListener.Get(UI.Find("CreateFairy").gameObject).onClick = CreateFairy;
    }

    // 按钮响应
    private void Change()
    {
        Time.timeScale = Scroll.value * 5;
        LabTimeScale.text = (Scroll.value * 5).ToString("f2");
    }

    private void Click(GameObject sender)
    {
        // mGo is this same object, so each click flips its active state.
        UI.gameObject.SetActive(!mGo.activeSelf);
    }
    private void AutoAttack(GameObject sender)
    {
        // A null coroutine handle is the off state. The first click starts attacking and clears
        // canTouch2, and the next click stops it and restores the flag.
        if (AttackCorout == null)
        {
            PlayerCtl.Instance.canTouch2 = false;
            AttackCorout = GameUI.StartCoroutine(AutoAttack());
            sender.GetComponent<UISprite>().color = Color.red;
        }
        else
        {
            GameUI.StopCoroutine(AttackCorout);
            PlayerCtl.Instance.canTouch2 = true;
            AttackCorout = null;
            sender.GetComponent<UISprite>().color = Color.gray;
        }
        AudioManager.Play(AudioList.UI_Clcik, 1);
    }
    private void CritFull(GameObject sender)
    {
        UISprite button = sender.GetComponent<UISprite>();
        // The sprite colour doubles as the toggle state: gray means off, so a click from gray sets
        // CritRandom to 0 and turns the button red.
        if (button.color == Color.gray)
        {
            PlayerCtl.Instance.CritRandom = 0;
            button.color = Color.red;
        }
        else
        {
            PlayerCtl.Instance.CritRandom = 100;
            button.color = Color.gray;
        }
        AudioManager.Play(AudioList.UI_Clcik, 1);
    }
    private void ResetSkill(GameObject sender)
    {
        SkillManager.Instance.ResetSkill();
    }
    private void ClearData(GameObject sender)
    {
        Data.SaveData data = Data.SaveData.Empty();
        Data.DataCenter.StaticData = data.StatData;
        Data.DataCenter.Setting = data.SettingData;
        LevelManager.LevelNumber = 1;
        ShopManager.ShopData = null;
        EvolutionManager.EvoData = null;
        EvolutionManager.EvolutionNow = null;
        LevelManager.LevelList = null;
        EquipManager.EquipList = null;
        HeroManager.All = null;
        HeroManager.Heroes = null;
        PlayerManager.Data = null;
        PlayerManager.Info = null;
        TaskManager.TaskData = null;
        RankManager.Ranks = null;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Load");
    }
    private void CreateFairy(GameObject sender)
    {
        LevelManager.Instance.CreateFairy();
    }

    IEnumerator AutoAttack()
    {
        var mgr = LevelManager.Instance;
        while (true)
        {
            // WaitForSeconds uses scaled time, so the slider also changes the attack rate. An
            // attack happens only while an enemy is current.
            yield return new WaitForSeconds(0.1f);
            if (mgr.EnemyCurrent != null)
            {
                PlayerCtl.Instance.Attack();
            }
        }
    }

    //动态显示显示动作
    public void ShowUI()
    {
        if (!mGo.activeSelf) return;

        //显示帧率
        UpdateFPS();
        for (int i = 0; i < AnimBars.Length; i++)
        {
            if (AnimBars[i] != null)
                AnimBars[i].ShowUI();
        }
        //显示伤害值
        PlayerInfo pinfo = PlayerManager.Info;
        // With no player info, the animation bars still update but the stats label keeps its old
        // text.
        if (pinfo == null) return;

        LabState.text = string.Format("伤害:{0}\n暴击率:{1}%\n暴击伤害:{2}x"
            , GHTool.ShowDoubleInShortString(pinfo.AD)
            , pinfo.Crit
            , pinfo.CritDamage);
    }

    void UpdateFPS()
    {
        // Unscaled time keeps the reading true when the slider changes the time scale. timeLeft
        // starts at 0, so the first call reports at once; after that, for example, 30 frames over
        // 0.5 s give FPS:60.0.
        timeLeft -= Time.unscaledDeltaTime;
        accum += Time.unscaledDeltaTime;
        ++frames;

        if (timeLeft <= 0.0)
        {
            float fps = frames / accum;
            FPS.text = string.Format("FPS:{0:F1}", fps);

            // Adding the interval instead of assigning it keeps the schedule from drifting when a
            // frame overshoots.
            timeLeft += updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    /// <summary>
    /// One progress bar, bound either to a skeleton (Info null) showing its track-0 playback
    /// position, or to a hero showing Info.cd against Info.During.
    /// </summary>
    class AnimationBar
    {
        SkeletonAnimation Anim;
        UILabel LabAnim;
        UISprite SpriteAnim;
        HeroInfo Info;
        public AnimationBar(Transform ui, SkeletonAnimation anim)
        {
            Anim = anim;
            LabAnim =ui.Find("Value").GetComponent<UILabel>();
            SpriteAnim = ui.Find("Bar").GetComponent<UISprite>();
        }
        public AnimationBar(Transform ui, HeroAI hero)
        {
            Anim = hero.anim;
            Info = hero.Info;
            LabAnim = ui.Find("Value").GetComponent<UILabel>();
            SpriteAnim = ui.Find("Bar").GetComponent<UISprite>();
        }

        public void ShowUI()
        {
            if (Info == null)
            { 
                Spine.TrackEntry track = Anim.state.GetCurrent(0);
                if (track != null)
                {
                    // The modulo wraps looping playback: time 2.5 with endTime 1.0 shows 0.50 and
                    // a half-filled bar.
                    float timing = track.time % track.endTime;
                    LabAnim.text = string.Format("{0}\n{1:f2}", Anim.state.ToString(), timing);
                    SpriteAnim.fillAmount = timing / track.endTime;
                }
            }
            else
            {
                // For example, cd 3 with During 10 fills the bar to 0.3.
                float timing = Info.cd / Info.During;
                LabAnim.text = string.Format("{0:f2}s", Info.cd);
                SpriteAnim.fillAmount = timing;
            }
        }
    }
}
