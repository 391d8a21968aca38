/*
 * Pause menu driven by the PauseMenu clip. Opening activates the panel, plays the clip forward and
 * blocks touch, with a SetTimeScale event carrying 0 at 0.3333 s. Closing sets the time scale back
 * to 1 first, then plays the clip backward with a SetActive event at time 0 carrying the panel
 * object. The music button flips music and effects together, and the home button leaves through
 * the cut-scene cover to the Menu scene.
 */
using static Data;
using UnityEngine;

//菜单界面
public class MenuUI
{
    const string AnimName = "PauseMenu";

    Transform UI;
    GameObject mGo;
    Animation Anim;

    UISprite BtnMusic;
    GameObject MusicIcon;
    CutSceneUI CutScene;

    public MenuUI(Transform ui)
    {
        UI = ui;
        mGo = UI.gameObject;
        Anim = UI.GetComponent<Animation>();
        CutScene = UI.parent.Find("CutScene").GetComponent<CutSceneUI>();
        BtnMusic = UI.Find("Border/Btn_Music").GetComponent<UISprite>();
        MusicIcon = UI.Find("Border/Btn_Music/Icon").gameObject;
        BtnMusic.spriteName = DataCenter.Setting.EffectActive ? "Btn_2" : "Btn_Music";
        MusicIcon.SetActive(DataCenter.Setting.EffectActive);
        
        UI.Find("Border/Title").GetComponent<UILabel>().text = Internation.GetProperty("TxtPause");

        UIEventListener.Get(UI.Find("Border/Btn_Close").gameObject).onClick = (sender) =>
        {
            AudioManager.Play(AudioList.UI_Close, 1);
            ShowUI(false);
        };
        UIController.RegisteredCallBack(UI.Find("Border/Btn_Music"), SwitchMusic, AudioList.UI_Clcik);
        UIController.RegisteredCallBack(UI.Find("Border/Btn_Home"), BackMenu, AudioList.UI_Clcik);
    }


    private void AddShowEvent()
    {
        // Clearing the clip's events first keeps exactly one event on it, since show and hide each
        // install a different one.
        Anim.clip.events = null;
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = 0.3333f;
        animationEvent.functionName = "SetTimeScale";
        animationEvent.floatParameter = 0;
        Anim.clip.AddEvent(animationEvent);
    }
    private void AddHideEvent()
    {
        Anim.clip.events = null;
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = 0;
        animationEvent.functionName = "SetActive";
        animationEvent.objectReferenceParameter = mGo;
        Anim.clip.AddEvent(animationEvent);
    }

    public void ShowUI(bool isShow)
    {
        // The check applies to closing too, so a close request while GamePlay is false does
        // nothing.
        if (Anim.isPlaying|| !LevelManager.Instance.GamePlay) return;
        if (isShow)
        {
            mGo.SetActive(true);
            AddShowEvent();
            Anim[AnimName].normalizedTime = 0;
            Anim[AnimName].speed = 1;
            Anim.Play(AnimName);
            PlayerCtl.Instance.canTouch = false;
        }
        else
        {
            // The time scale must be back to 1 before playing, or a clip driven by scaled time
            // would not advance.
            Time.timeScale = 1;
            AddHideEvent();
            Anim[AnimName].normalizedTime = 1;
            Anim[AnimName].speed = -1;
            Anim.Play(AnimName);
            PlayerCtl.Instance.canTouch = true;
        }
    }


    private void SwitchMusic()
    {
        // Music and effects share one switch: both take the inverse of the current effect setting.
        DataCenter.Setting.MusicActive = DataCenter.Setting.EffectActive = !DataCenter.Setting.EffectActive;
        AudioManager.SwitchBGM();
        AudioManager.SwitchSound();
        BtnMusic.spriteName = DataCenter.Setting.EffectActive ? "Btn_2" : "Btn_Music";
        MusicIcon.SetActive(DataCenter.Setting.EffectActive);
        AudioManager.Play(AudioList.UI_Clcik, 1);
    }

    private void BackMenu()
    {
        // isLock is set once the cover starts sliding in, so repeat taps cannot start a second
        // transition.
        if (CutScene.isLock) return;
        LevelManager.Instance.StopGame();
        Time.timeScale = 1;
        //回到菜单
        AudioManager.Play(AudioList.UI_Clcik, 1);
        CutScene.Show("Menu");
    }
}
