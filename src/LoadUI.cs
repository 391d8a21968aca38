/*
 * Runs the loading scene. Start caches widgets, localizes texts, wires the confirm button and
 * starts LoadGame. LoadGame advances a progress bar by one percent per frame, initializing one
 * manager at each tenth. It then hides the bar and either asks for a player name or calls
 * StartGame directly. StartGame stores the name and loads the Game scene before the first guide is
 * finished, or the Menu scene after it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadUI : MonoBehaviour
{
    #region 成员属性
    private Transform UI;
    private Animation Anim;
    private UISprite Bar;
    private UILabel Label;
    private UIInput PlayerName;
    #endregion

    #region Unity函数
    private void Start()
    {
        UIUtility.AutoRotate();
        UI = transform.Find("Main");
        Anim = UI.GetComponent<Animation>();
        Bar = UI.Find("Loading/LoadBar/Bar").GetComponent<UISprite>();
        Label = UI.Find("Loading/LoadBar/Value").GetComponent<UILabel>();
        PlayerName = UI.Find("EnterName/PlayerName").GetComponent<UIInput>();
        PlayerName.value = Data.User.Name;

        UI.Find("Loading").GetComponent<UILabel>().text = Internation.GetProperty("TxtLoading");
        UI.Find("EnterName/Name").GetComponent<UILabel>().text = Internation.GetProperty("TxtEnterName");

        // The confirm button runs StartGame, which does nothing while the input is empty.
        UIController.RegisteredCallBack(UI.Find("EnterName/Btn_Yes"), StartGame, AudioList.UI_Clcik);

        StartCoroutine(LoadGame("Menu"));
    }
    #endregion

    #region 成员-方法
    private void StartGame()
    {
        if (PlayerName.value.Length > 0)
        {
            Data.User.Name = PlayerName.value;
            // Until FirstGameGuided is set, the player goes straight into the Game scene.
            if (!Data.User.FirstGameGuided)
            {
                SceneManager.LoadSceneAsync("Game");
            }
            else
            {
                SceneManager.LoadSceneAsync("Menu");
            }
        }
    }

    private IEnumerator LoadGame(string SceneName)
    {
        // A one-second pause before the bar starts moving.
        yield return new WaitForSeconds(1);

        int displayProgress = 0;
        int Progress = 100;

        // The value rises by one per frame, so the bar takes about 100 frames. Without the break
        // at 100, the <= condition would keep the loop spinning at 100.
        while (displayProgress <= Progress)
        {
            if (displayProgress < Progress)
            {
                ++displayProgress;
            }

            Label.text = displayProgress + "%";
            Bar.fillAmount = displayProgress * 0.01f;
            // Only values 10 through 80 match a PreLoad case, so 90 and 100 load nothing.
            if (displayProgress % 10 == 0)
            {
                PreLoad(displayProgress);
            }
            yield return 0;

            if (displayProgress >= 100)
            {
                break;
            }
        }

        Anim.Play("HideLoading");
        yield return new WaitForSeconds(0.5f);

        // An empty stored name shows the localized default name and focuses the input after the
        // 0.5 s animation. Otherwise the game starts without asking.
        if (Data.User.Name == string.Empty)
        {
            PlayerName.value = Internation.GetProperty("PlayerName");

            Anim.Play("ShowName");
            yield return new WaitForSeconds(0.5f);
            PlayerName.isSelected = true;
        }
        else
        {
            StartGame();
        }
    }

    /// <summary>
    /// Each manager is initialized once, in this fixed order, one per tenth of the bar, which
    /// spreads the work across separate frames.
    /// </summary>
    private void PreLoad(int Progress)
    {
        switch (Progress)
        {
            case 10:
                ShopManager.Init();
                break;
            case 20:
                RankManager.Init();
                break;
            case 30:
                EvolutionManager.Init();
                break;
            case 40:
                LevelManager.Init();
                break;
            case 50:
                EquipManager.Init();
                break;
            case 60:
                HeroManager.Init();
                break;
            case 70:
                PlayerManager.LoadGlobal();
                break;
            case 80:
                TaskManager.Init();
                break;
        }
    }
    #endregion
}
