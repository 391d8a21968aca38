using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Listens for the phone's back key and ends the game; writes the save when the app is paused or
/// closed and when the scene changes. One instance, on a root object of the Load scene that is
/// kept across scenes; the fields are static so the game's code reaches them without it.
/// </summary>
public class PhoneListener : MonoBehaviour
{
    /// <summary>
    /// Run when the back key is pressed (the exit dialog).
    /// </summary>
    public static EventDelegate.Callback BackEvent;

    /// <summary>
    /// Set once everything is done before exiting (the rank upload answered): the game ends.
    /// </summary>
    public static bool ExitGame;

    /// <summary>
    /// Seconds (unscaled) the game waits for the exit work before it ends anyway; 0 when no exit
    /// was asked for.
    /// </summary>
    public static int ExitTime;

    static PhoneListener instance;

    float waited;
    string scene;
    bool quitting;

    void Awake()
    {
        // The Load scene can be loaded again (DebugUI's ClearData); the first listener stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        ExitGame = false;
        ExitTime = 0;
        scene = SceneManager.GetActiveScene().name;
    }

    void Update()
    {
        if (quitting) return;

        if (Input.GetKeyDown(KeyCode.Escape) && BackEvent != null)
        {
            BackEvent();
        }

        if (ExitTime > 0)
        {
            waited += Time.unscaledDeltaTime;
        }
        if (ExitGame || (ExitTime > 0 && waited >= ExitTime))
        {
            quitting = true;
            Save(true);
            Application.Quit();
            return;
        }

        string active = SceneManager.GetActiveScene().name;
        if (active != scene)
        {
            scene = active;
            Save(false);
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Save(true);
        }
    }

    void OnApplicationQuit()
    {
        Save(true);
    }

    /// <summary>
    /// Writes the save with the tasks' progress and the items (once their managers are loaded).
    /// Leaving the app also records the time the player left and the team's DPS, from which
    /// OfflineUI computes the offline reward on the next start.
    /// </summary>
    static void Save(bool leaving)
    {
        if (TaskManager.Tasks != null)
        {
            TaskManager.SaveTasks();
        }
        if (EquipManager.EquipList != null)
        {
            EquipManager.SaveEquips();
        }
        if (leaving)
        {
            if (HeroManager.Heroes != null)
            {
                Data.User.Dps = HeroManager.TeamDPS();
            }
            Data.User.OfflineTicks = DateTimeExt.GetReally(DateTime.Now).Ticks;
        }
        Data.DataCenter.Save();
    }
}
