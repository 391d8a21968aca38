using System;
using System.IO;
using System.Text;

/// <summary>Plays the game through the host, as a person typing commands does.</summary>
public static class Play
{
    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "tap-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Starts the game on a data folder (a new one when none is given).</summary>
    public static string Start(string folder = null)
    {
        folder = folder ?? NewFolder();
        GameHost.Boot(folder, 1);
        return folder;
    }

    /// <summary>A new player "Ann" in the first game (Start, then the name), past its guide's steps.</summary>
    public static void NewPlayer(string folder = null)
    {
        Start(folder);
        Do("wait 6", "type LoadUI/Main/EnterName/PlayerName Ann", "click LoadUI/Main/EnterName/Btn_Yes", "wait 3");
        while (GuideManager.CurrentGuide != null)
        {
            Do("click MainUI/Main/Guide/Panel/Button", "wait 1");
        }
    }

    /// <summary>Runs the commands and returns what they print.</summary>
    public static string Do(params string[] commands)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string command in commands)
        {
            sb.Append(GameHost.Command(command));
        }
        return sb.ToString();
    }
}
