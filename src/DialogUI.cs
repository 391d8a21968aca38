/*
 * One modal dialog, shared through the static Instance, which each construction overwrites. Each
 * show call sets the text, shows either the single OK button or the Yes/No pair, and registers
 * handlers that run the caller's callback and then slide the dialog out. It then plays the Show
 * clip forward. The phone back event opens an exit prompt whose Yes handler does not close the
 * dialog; ExitGame instead clears both buttons' click handlers, sets PhoneListener.ExitTime to 6
 * and saves the ranking.
 */
using UnityEngine;

//主界面弹框功能
public class DialogUI
{
    public static DialogUI Instance;

    Transform UI;
    GameObject mGo;
    Animation Anim;
    GameObject BtnOk;
    GameObject BtnYes;
    GameObject BtnNo;
    UILabel Text;

    public DialogUI(Transform ui)
    {
        Instance = this;
        UI = ui;
        mGo = UI.gameObject;
        Anim = UI.GetComponent<Animation>();

        Text = UI.Find("Panel/Text").GetComponent<UILabel>();
        BtnOk = UI.Find("Panel/BtnOk").gameObject;
        BtnYes = UI.Find("Panel/BtnYes").gameObject;
        BtnNo = UI.Find("Panel/BtnNo").gameObject;

        // The lambda captures this instance and stays subscribed to BackEvent.
        PhoneListener.BackEvent += () => { ShowDialog_Exit(Internation.GetProperty("ExitGame"), ExitGame, null); };
        // Button captions are refreshed whenever the language changes, and filled once now.
        Internation.InitEvent += InitLanguage;
        InitLanguage();
    }
    void InitLanguage()
    {
        UI.Find("Panel/BtnOk/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TxtOk");
        UI.Find("Panel/BtnYes/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TxtYes");
        UI.Find("Panel/BtnNo/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TxtNo");
    }
    void ShowUI(bool isShow)
    {
        if (isShow)
        {
            mGo.SetActive(true);
            // The panel is activated before playing because a clip cannot animate an inactive
            // object. Hiding only reverses the clip and leaves the object active.
            Anim["Show"].normalizedTime = 0;
            Anim["Show"].speed = 1;
            Anim.Play("Show");
            AudioManager.Play(AudioList.UI_ShowWin, 1);
        }
        else
        {
            Anim["Show"].normalizedTime = 1;
            Anim["Show"].speed = -1;
            Anim.Play("Show");
            AudioManager.Play(AudioList.UI_Close, 1);
        }
    }

    //单个按钮的提示框
    public void ShowMessage(string text, EventDelegate.Callback callback = null)
    {
        Text.text = text;
        BtnOk.SetActive(true);
        BtnYes.SetActive(false);
        BtnNo.SetActive(false);

        UIController.RegisteredCallBack(BtnOk.transform, () =>
        {
            // With a null callback, OK simply closes the dialog.
            if(callback != null)
            {
                callback();
            }
            ShowUI(false);
        }, AudioList.UI_Clcik);
        ShowUI(true);
    }

    public void ShowDialog(string text, EventDelegate.Callback callback_yes, EventDelegate.Callback callback_no = null)
    {
        Text.text = text;
        BtnOk.SetActive(false);
        BtnYes.SetActive(true);
        BtnNo.SetActive(true);
        UIController.RegisteredCallBack(BtnYes.transform, () =>
        {
            if(callback_yes != null)
            {
                callback_yes();
            }
            ShowUI(false);
        }, AudioList.UI_Clcik);

        UIController.RegisteredCallBack(BtnNo.transform, () =>
        {
            if(callback_no != null)
            {
                callback_no();
            }
            ShowUI(false);
        }, AudioList.UI_Clcik);
        ShowUI(true);
    }

    public void ShowDialog_Exit(string text, EventDelegate.Callback callback_yes, EventDelegate.Callback callback_no)
    {
        Text.text = text;
        BtnOk.SetActive(false);
        BtnYes.SetActive(true);
        BtnNo.SetActive(true);
        
        // Yes here never calls ShowUI(false), so the dialog stays up while the Yes callback runs.
        UIController.RegisteredCallBack(BtnYes.transform, () =>
        {
            if (callback_yes != null)
            {
                callback_yes();
            }
        }, AudioList.UI_Clcik);

        UIController.RegisteredCallBack(BtnNo.transform, () =>
        {
            if (callback_no != null)
            {
                callback_no();
            }
            ShowUI(false);
        }, AudioList.UI_Clcik);
        ShowUI(true);
    }

    private void ExitGame()
    {
        UIEventListener.Get(BtnYes).onClick = null;
        UIEventListener.Get(BtnNo).onClick = null;
        PhoneListener.ExitTime = 6;
        RankManager.SaveRank();
    }
}
