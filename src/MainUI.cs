/*
 * Runs the main menu scene. On start it loads the current level and wraps each child panel of
 * "Main" in its controller object. It also wires the status bar's buy and share buttons. When
 * LevelManager.LevelNumber is zero it opens the challenge panel and hides home. Panels reach each
 * other through the public Show methods here, using the component passed to their constructors.
 * Every frame it drives the per-frame refresh of five panels and rewrites the currency labels from
 * Data.User, while currency gains arrive as direct calls or as iTween completion messages named
 * GetDiamond sent to this GameObject.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    public const string ShowAnim = "Show";

    Transform UI;
    HomeUI HomeUI;
    PlayerUI PlayerUI;
    HeroUI HeroUI;
    TeamUI TeamUI;
    TaskUI TaskUI;
    RankUI RankUI;
    OfflineUI OfflineUI;
    ChallengeUI ChallengeUI;
    SettingUI SettingUI;
    EquipUI EquipUI;
    DialogUI DialogUI;
    ShopUI ShopUI;
    CutSceneUI CutScene;

    UILabel Gold;
    UILabel Chip;
    UILabel Diamond;
    UIPlayTween TweenGold;
    UIPlayTween TweenChip;
    UIPlayTween TweenDiamond;
    UISprite ShareIcon;
    UILabel ShareCount;

    public static LevelInfo Level;

    void Start()
    {
        UIUtility.AutoRotate();
        // All panel and status bar lookups below are relative to this child, so every path string
        // is rooted at "Main".
        UI = transform.Find("Main");

        LevelManager.Init();
        // Data.User.Level counts from 1 while LoadLevel takes a zero-based index.
        Level = LevelManager.LoadLevel(Data.User.Level - 1);

        // Each panel gets its own child transform and, except the dialog, this component so it can
        // call the Show methods below. Update relies on these fields being set; Unity runs Start
        // before the first Update.
        HomeUI = new HomeUI(UI.Find("Home"), this);
        PlayerUI = new PlayerUI(UI.Find("Player"), this);
        HeroUI = new HeroUI(UI.Find("Hero"), this);
        TeamUI = new TeamUI(UI.Find("Team"), this);
        TaskUI = new TaskUI(UI.Find("Task"), this);
        RankUI = new RankUI(UI.Find("Rank"), this);
        OfflineUI = new OfflineUI(UI.Find("Offline"), this);
        ChallengeUI = new ChallengeUI(UI.Find("Challenge"), this);
        SettingUI = new SettingUI(UI.Find("Setting"), this);
        EquipUI = new EquipUI(UI.Find("Equip"), this);
        DialogUI = new DialogUI(UI.Find("Dialog"));
        ShopUI = new ShopUI(UI.Find("Shop"), this);
        CutScene = UI.Find("CutScene").GetComponent<CutSceneUI>();

        Gold = UI.Find("StatuBar/Gold/Value").GetComponent<UILabel>();
        Chip = UI.Find("StatuBar/Chip/Value").GetComponent<UILabel>();
        Diamond = UI.Find("StatuBar/Diamond/Value").GetComponent<UILabel>();
        TweenGold = UI.Find("StatuBar/Gold/Icon").GetComponent<UIPlayTween>();
        TweenChip = UI.Find("StatuBar/Chip/Icon").GetComponent<UIPlayTween>();
        TweenDiamond = UI.Find("StatuBar/Diamond/Icon").GetComponent<UIPlayTween>();
        ShareIcon = UI.Find("StatuBar/Btn_Share/Icon").GetComponent<UISprite>();
        ShareCount = UI.Find("StatuBar/Btn_Share/Value").GetComponent<UILabel>();
        // The share reward amount is written once here; Update only recolours it.
        ShareCount.text = string.Format("+{0}", Config.Instance.ShareDiamond);

        // Each buy button opens the shop on its own tab by passing a different clip name to
        // ShopUI.ShowUI.
        UIController.RegisteredCallBack(UI.Find("StatuBar/Gold/Buy"), ShowShopGold, null);
        UIController.RegisteredCallBack(UI.Find("StatuBar/Chip/Buy"), ShowShopChip, null);
        UIController.RegisteredCallBack(UI.Find("StatuBar/Diamond/Buy"), ShowShopDiamond, null);

        UIEventListener.Get(UI.Find("StatuBar/Btn_Share").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Clcik, 1f);
            ShareManager.Instance.ShowShareMenu();
        };


        // With no levels the scene opens on the challenge panel and hides home. If the challenge
        // is not yet marked finished but the user has ShareTX set, it is marked finished first and
        // its reward is granted; otherwise the panel just opens.
        if (LevelManager.LevelNumber == 0)
        {
            if (!ChallengeManager.IsFinish && Data.User.ShareTX)
            {
                ChallengeManager.IsFinish = true;
                ChallengeUI.ShowUI(true);
                ChallengeUI.GetReward();
            }
            else
            {
                ChallengeUI.ShowUI(true);
            }

            HomeUI.mGo.SetActive(false);
        }
        // Runs last, after whichever panel setup the branch above chose.
        CutScene.Hide(null);

    }

    void OnDestroy()
    {
        // The panels' language handlers end with them; the next scene's panels subscribe anew.
        Internation.InitEvent = null;
    }

    void Update()
    {
        // These five panels are refreshed every frame through their parameterless ShowUI
        // overloads; the remaining panels are not refreshed here.
        HomeUI.ShowUI();
        PlayerUI.ShowUI();
        HeroUI.ShowUI();
        ShopUI.ShowUI();
        EquipUI.ShowUI();

        Data.UserInfo user = Data.User;
        // Gold is a double shown in short form; chip and diamond counts are printed in full.
        Gold.text = GHTool.ShowDoubleInShortString(user.Gold);
        Chip.text = user.Chip.ToString();
        Diamond.text = user.Diamond.ToString();

        // Both share widgets turn gray once the user has shared today and white otherwise.
        ShareIcon.color = user.ShareToday ? Color.gray : Color.white;
        ShareCount.color = user.ShareToday ? Color.gray : Color.white;
    }

    #region ReWrite
    public void ShowHome()
    {
        HomeUI.ShowUI(true);
    }

    public void ShowChallenge()
    {
        ChallengeUI.ShowUI(true);
    }

    public void ShowTask()
    {
        TaskUI.ShowUI(true);
    }

    public void ShowPlayer()
    {
        PlayerUI.ShowUI(true);
    }

    public void ShowHero()
    {
        // Only the hero panel is opened with the explicit ShowAnim clip name.
        HeroUI.ShowUI(true, ShowAnim);
    }

    public void ShowRank()
    {
        RankUI.ShowUI(true);
    }

    public void ShowSetting()
    {
        SettingUI.ShowUI(true);
    }

    public void ShowOffline()
    {
        OfflineUI.ShowUI(true);
    }

    public void ShowTeam()
    {
        TeamUI.ShowUI(true);
    }

    /// <summary>
    /// The second argument selects the shop clip: "ShowGold", "ShowChip" or "ShowDiamond".
    /// </summary>
    public void ShowShopGold()
    {
        ShopUI.ShowUI(true, "ShowGold");
    }

    public void ShowShopChip()
    {
        ShopUI.ShowUI(true, "ShowChip");
    }

    public void ShowShopDiamond()
    {
        ShopUI.ShowUI(true, "ShowDiamond");
    }

    /// <summary>
    /// 供Anim调用
    /// </summary>
    /// <param name="obj"></param>
    public void HideUI(Object obj)
    {
        (obj as GameObject).SetActive(false);
    }

    /// <summary>
    /// 玩家界面，物品点击
    /// </summary>
    /// <param name="equip"></param>
    public void ShowEquip(Equip equip)
    {
        EquipUI.UpdateUI(equip);
    }

    /// <summary>
    /// 英雄界面，物品点击
    /// </summary>
    /// <param name="equip"></param>
    /// <param name="player"></param>
    public void ShowEquip(Equip equip, PlayerInfo player)
    {
        EquipUI.UpdateUI(equip, player);
    }

    /// <summary>
    /// 玩家界面，英雄界面操作（）
    /// </summary>
    public void ShowEquip(Equip equip, HeroInfo hero)
    {
        EquipUI.UpdateUI(equip, hero);
    }

    /// <summary>
    /// 刷新装备面板物品显示
    /// </summary>
    public void ResetEquipList(int method)
    {
        // Methods 1 and 2 refresh the player equipment list, 3 and 4 the hero list; any other
        // value refreshes nothing.
        if (method == 1 || method == 2)//玩家装备
        {
            PlayerUI.UpdateEquipList();
        }
        else if (method == 3 || method == 4)//英雄装备
        {
            HeroUI.UpdateEquipList();
        }
    }
    #endregion


    public void StartGame()
    {
        // While the cut scene is locked a further start request is dropped, so repeated taps do
        // not restart the transition.
        if (CutScene.isLock) return;

        AudioManager.Play(AudioList.UI_ShowChest, 1f);
        CutScene.Show("Game");
    }
    #region ReWrite
    /// <summary>
    /// Each Get method plays the icon tween, adds the amount to the saved user data, passes it to
    /// GameStat, then plays a sound. All three take a double; the chip and diamond casts truncate
    /// toward zero, so 2.9 adds 2.
    /// </summary>
    public void GetGold(double gold)
    {
        UIController.Show(TweenGold);
        Data.User.Gold += gold;
        GameStat.GetGold(gold);
        AudioManager.Play(AudioList.UI_GetGold, 1f);
    }

    public void GetChip(double chip)
    {
        UIController.Show(TweenChip);
        Data.User.Chip += (int)chip;
        GameStat.GetChip((int)chip);
        AudioManager.Play(AudioList.UI_GetChip, 1f);
    }

    public void GetDiamond(double diamond)
    {
        UIController.Show(TweenDiamond);
        Data.User.Diamond += (int)diamond;
        GameStat.GetDiamond((int)diamond);
        AudioManager.Play(AudioList.UI_GetDiamond, 1f);
    }
    #endregion

    public void RoleToNGUI(GameObject role)
    {
        Renderer R = role.GetComponent<Renderer>();
        R.sortingLayerName = "Default";
        R.sortingOrder = 0;
    }

    static UIEventListener.VoidDelegate ps;

    public void FlyToTarget()
    {
        // A pooled diamond icon is first parented under the share icon at local zero to take its
        // position. Reparenting to UI keeps that world position, so the local position read next
        // is the share icon's spot in UI space.
        GameObject go = PoolManager.GetObject((int)PrefabKey.UI.IconDiamond);
        go.transform.parent = ShareIcon.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        go.transform.parent = UI;
        go.SetActive(true);

        Vector3 start = go.transform.localPosition;
        // The end point comes from the icon's GoldChest component, and the move runs in UI-local
        // space.
        Vector3 end = go.GetComponent<GoldChest>().Target;

        Vector3[] paths = new Vector3[] { start, end };
        // After a 0.5 s delay the icon flies straight for 0.8 s. On completion iTween sends
        // GetDiamond to this object with the configured share reward, so the diamonds are credited
        // about 1.3 s after the call.
        iTween.MoveTo(go, iTween.Hash("path", paths, "delay", 0.5f, "time", 0.8f, "easetype", iTween.EaseType.linear, "movetopath", false,
            "islocal", true, "oncomplete", "GetDiamond", "oncompletetarget", gameObject, "oncompleteparams", Config.Instance.ShareDiamond));
    }
}
