/*
 * Skill description popup. ShowUI(SkillInfo) fills the title, icon and description from localized
 * text keyed by the skill's sprite name. It then slides the panel in with the ShowGold clip while
 * turning off GamePlay and touch input, and the close button plays the clip backward and turns
 * both flags back on.
 */
using UnityEngine;

//技能描述界面
public class DescUI
{
    const string AnimName = "ShowGold";

    Transform UI;
    GameObject mGo;
    Animation Anim;

    UILabel TitleLab;
    UISprite Icon;
    UILabel DescLab;

    public DescUI(Transform ui, GameUI game)
    {
        UI = ui;
        mGo = UI.gameObject;
        Anim = UI.GetComponent<Animation>();

        TitleLab = UI.Find("Gold/Title/").GetComponent<UILabel>();
        Icon = UI.Find("Gold/Icon").GetComponent<UISprite>();
        DescLab = UI.Find("Gold/Scroll View/Desc").GetComponent<UILabel>();



        UIEventListener.Get(UI.Find("Gold/Btn_Close").gameObject).onClick = (sender) =>
        {
            AudioManager.Play(AudioList.UI_Close, 1);
            ShowUI(false);
        };
    }

    public void ShowUI(SkillInfo info)
    {
        TitleLab.text = Internation.GetProperty(info.SpriteName);
        Icon.spriteName = info.SpriteName;
        TitleLab.text = Internation.GetProperty("SkillName-" + info.SpriteName);
        // The localized description is a format string: {0} takes info.Param and {1} takes
        // info.During.
        DescLab.text = string.Format(Internation.GetProperty("SkillDesc-" + info.SpriteName), info.Param, info.During);
        ShowUI(true);
    }

    private void ShowUI(bool isShow)
    {
        // Requests that arrive mid-animation are dropped, so a close tapped during the slide-in
        // does nothing and both flags stay off.
        if (Anim.isPlaying) return;
        if (isShow)
        {
            LevelManager.Instance.GamePlay = false;
            PlayerCtl.Instance.canTouch = false;
            mGo.SetActive(true);
            Anim[AnimName].normalizedTime = 0;
            Anim[AnimName].speed = 1;
            Anim.Play(AnimName);
            AudioManager.Play(AudioList.UI_Slide, 1);
        }
        else
        {
            Anim[AnimName].normalizedTime = 1;
            Anim[AnimName].speed = -1;
            Anim.Play(AnimName);
            LevelManager.Instance.GamePlay = true;
            PlayerCtl.Instance.canTouch = true;
        }
    }

}
