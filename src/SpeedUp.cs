using UnityEngine;

/// <summary>
/// Applied only to heroes present at start and removed from those present at end. A hero added or
/// removed in between ends up with an unbalanced offset.
/// </summary>
public class SpeedUp : Skill
{
    public override void StartSkill()
    {

        var heroAIs = HeroManager.Instance.HeroAIs;
        foreach (var item in heroAIs)
        {
            HeroInfo heroInfo = item.Info;
            heroInfo.SpeedOffset += Info.Param;
            // Derived values must be recalculated after each offset change.
            heroInfo.CalValue();
        }

        PlayerCtl.Instance.SpeedUp.SetActive(true);
    }

    public override void EndSkill()
    {
        var heroAIs = HeroManager.Instance.HeroAIs;
        foreach (var item in heroAIs)
        {
            HeroInfo heroInfo = item.Info;
            heroInfo.SpeedOffset -= Info.Param;
            heroInfo.CalValue();
        }

        PlayerCtl.Instance.SpeedUp.SetActive(false);
    }
}
