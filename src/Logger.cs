using UnityEngine;

/// <summary>
/// The game's log. AddQueue is called from LeanCloud task continuations (other threads), so its
/// lines are written one at a time under a lock.
/// </summary>
public static class Logger
{
    static readonly object gate = new object();

    public static void INFO(string msg)
    {
        Debug.Log("[INFO] " + msg);
    }

    public static void WARN(string msg)
    {
        Debug.Log("[WARN] " + msg);
    }

    public static void AddQueue(string msg)
    {
        lock (gate)
        {
            Debug.Log(msg);
        }
    }
}
