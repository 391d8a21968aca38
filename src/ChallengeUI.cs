/*
 * Drives the challenge panel that MainUI owns. The constructor builds one DayItem per child of
 * "Days" from the current challenge. It also sets the start button to locked or clickable, hooks
 * the close button and applies localized labels. Starting and closing both set
 * LevelManager.LevelNumber and then run DelayBack on Main. DelayBack plays the panel's hide
 * animation and then opens the team screen or the home screen. GetReward flies a pooled icon from
 * the current day's slot and calls a reward method on Main's GameObject.
 */
using System.Collections;
using UnityEngine;

public class ChallengeUI
{
    #region 成员属性
    private Transform UI;
    private GameObject mGo;
    private MainUI Main;
    private Animation Anim;
    private DayItem[] DayItems;
    #endregion
    #region 构造函数
    /// <summary>
    /// Each child under "Days" indexes challenge.Levels by position, so the challenge must have at
    /// least as many levels as there are day children.
    /// </summary>
    public ChallengeUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        var days = UI.Find("Days");
        DayItems = new DayItem[days.childCount];
        Challenge challenge = ChallengeManager.GetChallenge();
        for (int Index = 0; Index < DayItems.Length; Index++)
        {
            DayItems[Index] = new DayItem(days.GetChild(Index), Index, challenge);
        }

        // When the challenge is done, the button is only reskinned and no callback is registered,
        // so it cannot start a run. StartChallenge rechecks the flag as well.
        if (Data.User.IsChallengeDone)
        {
            UI.Find("Btn_Start").GetComponent<UISprite>().spriteName = "Btn_Lock";
        }
        else
        {
            UI.Find("Btn_Start").GetComponent<UISprite>().spriteName = "Btn_2";
            UIController.RegisteredCallBack(UI.Find("Btn_Start"), StartChallenge, null);
        }
        UIEventListener.Get(UI.Find("Border/Btn_Close").gameObject).onClick = Close;

        // Subscribing keeps the labels current when the language changes; the handler is dropped
        // with the menu (MainUI.OnDestroy).
        Internation.InitEvent += InitLanguage;
        InitLanguage();
    }
    #endregion
    #region 成员方法
    /// <summary>
    /// Uses the DayItems count from construction, so the "Days" children must not change
    /// afterwards. Labels are one-based: child 0 shows day 1.
    /// </summary>
    private void InitLanguage()
    {
        UI.Find("Border/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleChallenge");

        var days = UI.Find("Days");
        for (int Index = 0; Index < DayItems.Length; Index++)
        {
            days.GetChild(Index).Find("Day").GetComponent<UILabel>().text = string.Format(Internation.GetProperty("TitleDay"), Index + 1);
        }
    }
    /// <summary>
    /// Calls that arrive while any clip is playing are ignored, so repeated clicks cannot restart a
    /// transition. Hiding plays the same "Show" clip backwards from its end, and it does not
    /// deactivate mGo.
    /// </summary>
    public void ShowUI(bool isShow)
    {
        if (Anim.isPlaying == true)
        {
            return;
        }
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
    private void StartChallenge()
    {
        if (!Data.User.IsChallengeDone)
        {
            // A LevelNumber of 0 tells DelayBack to open the team screen.
            LevelManager.LevelNumber = 0;
            Main.StartCoroutine(DelayBack());
            AudioManager.Play(AudioList.UI_Enter);
        }
    }
    private void Close(GameObject sender)
    {
        if (Anim.isPlaying == true)
        {
            return;
        }
        // A LevelNumber of 1 sends DelayBack to the home screen.
        LevelManager.LevelNumber = 1;
        AudioManager.Play(AudioList.UI_Close);
        Main.StartCoroutine(DelayBack());
    }
    public void GetReward()
    {
        // Activates the panel so that the icon parented under it is visible. ChallengeDay must be
        // a valid index into DayItems.
        mGo.SetActive(true);
        FlyToTarget(DayItems[Data.User.ChallengeDay]);
    }
    private void FlyToTarget(DayItem item)
    {
        Vector3 Pos = item.UI.localPosition;
        Reward reward = item.Reward;
        // Any reward type not matched below keeps the gold icon and an empty callback name.
        PrefabKey.UI KeyIcon = PrefabKey.UI.IconGold;
        string CallBack = string.Empty;
        switch (reward.Type)
        {
            case RewardType.Gold:
                KeyIcon = PrefabKey.UI.IconGold;
                CallBack = "GetGold";
                break;
            case RewardType.Chip:
                KeyIcon = PrefabKey.UI.IconChip;
                CallBack = "GetChip";
                break;
            case RewardType.Diamond:
                KeyIcon = PrefabKey.UI.IconDiamond;
                CallBack = "GetDiamond";
                break;
        }

        var go = PoolManager.GetObject((int)KeyIcon);
        go.transform.parent = UI;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Pos;
        go.SetActive(true);

        Vector3 target = go.GetComponent<GoldChest>().Target;

        // The midpoint is pushed sideways to bend the path. For example, Pos (0,0) and target
        // (200,100) give (100,50). Then x shifts 60–120 to a random side and y shifts up to ±50.
        Vector3 center = (target - Pos) / 2 + Pos;
        center.x += UnityEngine.Random.Range(60f, 120f) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
        center.y += UnityEngine.Random.Range(-50f, 50f);

        // After a 1 s delay the icon moves linearly in local space for 0.7 s. The method named by
        // CallBack then runs on Main's GameObject with reward.Value.
        iTween.MoveTo(go, iTween.Hash("path", new[] { Pos, center, target }, "delay", 1f, "time", 0.7f,
            "easetype", iTween.EaseType.linear, "movetopath", false, "islocal", true,
            "oncomplete", CallBack, "oncompletetarget", Main.gameObject, "oncompleteparams", reward.Value));
    }
    /// <summary>
    /// Polls each frame until the animation stops, then picks the next screen from LevelNumber,
    /// which the caller has just set.
    /// </summary>
    private IEnumerator DelayBack()
    {
        ShowUI(false);
        while (Anim.isPlaying)
        {
            yield return 0;
        }
        if (LevelManager.LevelNumber == 0)
        {
            Main.ShowTeam();
        }
        else
        {
            Main.ShowHome();
        }
    }
    #endregion
    #region 成员类型
    private class DayItem
    {
        public Transform UI;
        public Reward Reward;
        int Index;
        public DayItem(Transform ui, int index, Challenge challenge)
        {
            UI = ui;
            Index = index;
            Reward = challenge.Levels[Index].Reward;
            UI.Find("Icon").GetComponent<UISprite>().spriteName = "Item_" + Reward.Type;
            UI.Find("Icon/Value").GetComponent<UILabel>().text = "+ " + GHTool.ShowDoubleInShortString(Reward.Value);

            Data.UserInfo Player = Data.User;
            GameObject Mask = UI.Find("Mask").gameObject;
            // With ChallengeDay 2, items 0 and 1 are masked and item 2 is outlined, masked only
            // once the challenge is done. Items 3 and above stay unmasked.
            if (Player.ChallengeDay == index)
            {
                UI.Find("Outline").gameObject.SetActive(true);
                Mask.SetActive(Player.IsChallengeDone);
            }
            else
            {
                Mask.SetActive(Player.ChallengeDay > Index);
            }
        }
    }
    #endregion
}
