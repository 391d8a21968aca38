using UnityEngine;

public static class UIController
{
    /// <summary>
    /// Makes a tap on button play clip (none when null) and then run callback; replaces what the
    /// button did before.
    /// </summary>
    public static void RegisteredCallBack(Transform button, EventDelegate.Callback callback, AudioClip clip = null)
    {
        UIEventListener.Get(button.gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(clip);
            callback();
        };
    }

    /// <summary>
    /// Plays an icon's bounce tween forward.
    /// </summary>
    public static void Show(UIPlayTween tween)
    {
        tween.Play(true);
    }
}
