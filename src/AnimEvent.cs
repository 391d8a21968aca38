using UnityEngine;

/// <summary>
/// Receives the animation events the panels add to their clips (the pause menu, the offline
/// rewards): put on the object that plays the clip.
/// </summary>
public class AnimEvent : MonoBehaviour
{
    /// <summary>
    /// Freezes (0) or restores (1) game time, e.g. once the pause menu is open.
    /// </summary>
    void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// Hides the panel passed, at the end of its closing animation.
    /// </summary>
    void SetActive(Object panel)
    {
        (panel as GameObject).SetActive(false);
    }

    /// <summary>
    /// Plays the sound passed, on a beat of the animation.
    /// </summary>
    void PlaySound(Object clip)
    {
        AudioManager.Play(clip as AudioClip);
    }
}
