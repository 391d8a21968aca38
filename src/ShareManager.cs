/*
 * Wraps the ShareSDK component on the same GameObject. Start registers the result callback, keeps
 * the object across scene loads and clears the daily share flag when the stored day differs from
 * today. ShowShareMenu fills in the share text and a screenshot path, then opens the platform
 * list. A successful share sets the flag and calls MainUI.FlyToTarget, at most once per day.
 */
using cn.sharesdk.unity3d;
using System;
using System.Collections;
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    public static ShareManager Instance;
    private ShareSDK ssdk;

    public string URL = "https://play.google.com/store/apps/details?id=com.syravel.tapdevil";

    private void Start()
    {
        Instance = this;

        ssdk = gameObject.GetComponent<ShareSDK>();
        ssdk.shareHandler = new ShareSDK.EventHandler(OnShareResultHandler);
        DontDestroyOnLoad(gameObject);

        // The reset keys on the date, counted in days since 0001-01-01, so the same day a year
        // later is a new day.
        int day = DateTime.Now.GetReally().DayNumber();
        Data.UserInfo data = Data.User;
        // The days are tested for inequality, not order, so any change in the computed day number,
        // forward or back, clears ShareToday.
        if (data.Day != day)
        {
            data.Day = day;
            data.ShareToday = false;
        }
    }

    //分享接口
    public void ShowShareMenu()
    {
        ShareContent content = new ShareContent();

        content.SetText("Tap Devil:"+URL);
        content.SetTitle("Tap Devil");
        content.SetTitleUrl(URL);
        content.SetSite("Tap Devil");
        content.SetSiteUrl(URL);
        content.SetUrl(URL);
        content.SetComment("Tap Devil");
        content.SetUrlDescription("Tap Devil");
        content.SetShareType(7);

        // With a bare file name, Unity writes the capture under persistentDataPath on device,
        // which is the folder the image path on the next line points to.
        Application.CaptureScreenshot("Shot4Share.png");
        content.SetImagePath(Application.persistentDataPath + "/Shot4Share.png");

        ssdk.ShowPlatformList(null, content, 100, 100);
    }

    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        string res = string.Empty;

        // 成功
        if (state == ResponseState.Success)
        {
            Data.UserInfo data = Data.User;
            if (!data.ShareToday)
            {
                data.ShareToday = true;
                GameObject.Find("MainUI").GetComponent<MainUI>().FlyToTarget();
            }
        }
        else if(state== ResponseState.Fail)
        {
            res = "fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"];
        }
        else if (state == ResponseState.Cancel)
        {
            res = "cancel !";
        }
    }
}
