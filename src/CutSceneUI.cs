/*
 * Plays this object's Show clip forward to slide a cover in and backward to slide it out. Show and
 * Hide can also attach a clip event so that CutSceneCallBack runs a stored callback and starts an
 * asynchronous scene load at a set moment. CutSceneCallBack then clears every clip event and sets
 * the time scale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//主界面动效场景处理
public class CutSceneUI : MonoBehaviour
{
    Animation Anim;
    EventDelegate.Callback callback;

    public bool isLock;

    // Use this for initialization
    void Start ()
    {
        Anim = transform.GetComponent<Animation>();
    }

    /// <summary>
    /// Events go onto the shared clip, so they stay attached until CutSceneCallBack sets the event
    /// list to null.
    /// </summary>
    void AddEvent(float time, string sceneName)
    {
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = time;
        animationEvent.functionName = "CutSceneCallBack";
        animationEvent.stringParameter = sceneName;
        Anim.clip.AddEvent(animationEvent);
    }

    public void ShowUI(bool isShow, string animName = "Show")
    {
        if (isShow)
        {
            isLock = true;
            Anim[animName].normalizedTime = 0;
            Anim[animName].speed = 1;
            Anim.Play(animName);
            AudioManager.Play(AudioList.UI_Slide, 1);
        }
        else
        {
            Anim[animName].normalizedTime = 1;
            Anim[animName].speed = -1;
            Anim.Play(animName);
            AudioManager.Play(AudioList.UI_Slide, 1);
        }
    }

    /// <summary>
    /// 播放场景进入动画
    /// </summary>
    public void Show(string sceneName=null)
    {
        // The event fires 1 second into the slide-in and carries the scene name that
        // CutSceneCallBack will load.
        if(sceneName!=null)
            AddEvent(1f, sceneName);
        ShowUI(true,"Show");
    }

    /// <summary>
    /// 回调执行页面跳转
    /// </summary>
    public void Hide(EventDelegate.Callback call =null)
    {
        if (call!=null)
        {
            callback = call;
            // An empty scene name makes CutSceneCallBack run only the callback and skip loading a
            // scene.
            AddEvent(0, string.Empty);
        }
        ShowUI(false,"Show");
    }

    public void CutSceneCallBack(string sceneName)
    {
        if (callback!=null)
        {
            callback();
        }
        if(sceneName!=string.Empty)
            SceneManager.LoadSceneAsync(sceneName);
        //去掉多余的事件
        Anim.clip.events = null;
        callback = null;
        //动画播放结束时时间东欧结束
        Time.timeScale = 1;
    }

}
