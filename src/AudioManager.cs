using UnityEngine;

/// <summary>
/// The game's two audio sources, music and sound effects, on an object kept across scenes and made
/// on first use. Both follow the save's settings.
/// </summary>
public static class AudioManager
{
    static AudioSource music;
    static AudioSource sound;

    static void Init()
    {
        if (sound != null) return;
        GameObject go = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(go);
        music = go.AddComponent<AudioSource>();
        music.loop = true;
        sound = go.AddComponent<AudioSource>();
        music.mute = !Data.DataCenter.Setting.MusicActive;
        sound.mute = !Data.DataCenter.Setting.EffectActive;
    }

    /// <summary>
    /// Plays a sound effect once, over whatever is playing; nothing when clip is null or sound
    /// effects are off.
    /// </summary>
    public static void Play(AudioClip clip, float volume = 1)
    {
        if (clip == null || !Data.DataCenter.Setting.EffectActive) return;
        Init();
        sound.PlayOneShot(clip, volume);
    }

    public static void SwitchBGM()
    {
        Init();
        music.mute = !Data.DataCenter.Setting.MusicActive;
    }

    public static void SwitchSound()
    {
        Init();
        sound.mute = !Data.DataCenter.Setting.EffectActive;
    }
}
