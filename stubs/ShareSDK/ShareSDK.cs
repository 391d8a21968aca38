// Stand-in for the ShareSDK Unity plugin (not the SDK): a share answers the handler at once with ShareSDK.NextResult.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0,
        SinaWeibo = 1,
        Facebook = 10,
        Twitter = 11,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public class ShareContent
    {
        Hashtable shareParams = new Hashtable();

        public void SetText(string text)
        {
            shareParams["text"] = text;
        }

        public void SetTitle(string title)
        {
            shareParams["title"] = title;
        }

        public void SetTitleUrl(string url)
        {
            shareParams["titleUrl"] = url;
        }

        public void SetSite(string site)
        {
            shareParams["site"] = site;
        }

        public void SetSiteUrl(string url)
        {
            shareParams["siteUrl"] = url;
        }

        public void SetUrl(string url)
        {
            shareParams["url"] = url;
        }

        public void SetComment(string comment)
        {
            shareParams["comment"] = comment;
        }

        public void SetUrlDescription(string desc)
        {
            shareParams["urlDescription"] = desc;
        }

        public void SetShareType(int type)
        {
            shareParams["type"] = type;
        }

        public void SetImagePath(string path)
        {
            shareParams["imagePath"] = path;
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        // The answer the next shares get; only a test changes it.
        public static ResponseState NextResult = ResponseState.Success;

        public EventHandler shareHandler;

        int reqID;

        // The person "picks" the first offered platform (Unknown when none is offered) and the share ends at once.
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            reqID++;
            // A null or empty platform list gives Unknown here, where the plugin's menu would
            // instead offer every platform it has set up.
            PlatformType type = platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.Unknown;
            Hashtable data = new Hashtable();
            if (NextResult == ResponseState.Fail)
            {
                data["error_code"] = -1;
                data["error_msg"] = "share failed";
            }
            if (shareHandler != null) shareHandler(reqID, NextResult, type, data);
        }
    }
}
