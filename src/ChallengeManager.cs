using System;

/// <summary>
/// The daily challenge. Today's level is Levels[Data.User.ChallengeDay]; each new day moves on to the
/// next one (after the last, back to the first). Data.User.IsChallengeDone: today's level is won.
/// Data.User.ShareTX: it is won and its reward is still to be given (MainUI gives it on the return
/// to the Menu).
/// </summary>
public static class ChallengeManager
{
    static Challenge Current;

    public static Challenge GetChallenge()
    {
        if (Current == null)
        {
            Current = Persistence.LoadChallenge();
        }
        CheckDay();
        return Current;
    }

    /// <summary>
    /// Today's challenge is won and its reward given.
    /// </summary>
    public static bool IsFinish
    {
        get { return Data.User.IsChallengeDone && !Data.User.ShareTX; }
        set
        {
            Data.User.IsChallengeDone = value;
            Data.User.ShareTX = false;
        }
    }

    /// <summary>
    /// Called by the battle when today's challenge level is won.
    /// </summary>
    public static void Win()
    {
        Data.User.IsChallengeDone = true;
        Data.User.ShareTX = true;
    }

    /// <summary>
    /// On a new day (a new date, as the share and offline resets count it) the next day's level
    /// becomes today's, not done; the first visit of a save stays on day 0.
    /// </summary>
    static void CheckDay()
    {
        Data.UserInfo user = Data.User;
        int today = DateTime.Now.GetReally().DayNumber();
        if (user.ChallengeDate == today) return;

        if (user.ChallengeDate != 0)
        {
            user.ChallengeDay = (user.ChallengeDay + 1) % Current.Levels.Count;
        }
        user.ChallengeDate = today;
        user.IsChallengeDone = false;
        user.ShareTX = false;
    }
}
