using System.Collections.Generic;

/// <summary>
/// The daily challenge table (Resources/Data/Challenge.xml): one level per day, in day order.
/// </summary>
public class Challenge
{
    public List<ChallengeLevel> Levels;
}
