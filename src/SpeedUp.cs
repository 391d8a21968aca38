/*
 * Adds Param to SkillSpeedUp on every hero in HeroManager.Players, recomputes each hero's speed
 * and shows the marker. EndSkill subtracts Param from whichever heroes are in the list at that
 * time.
 */
using UnityEngine;

public class SpeedUp : Skill
{
    public override void StartSkill()
    {

        var heroAIs = HeroManager.Instance.Players;
        foreach (var item in heroAIs)
        {
            HeroInfo heroInfo = item.Info;
            heroInfo.SkillSpeedUp += Info.Param;
            heroInfo.UpdateSpeed();
        }

        PlayerCtl.Instance.SpeedUp.SetActive(true);
    }

    public override void EndSkill()
    {
        var heroAIs = HeroManager.Instance.Players;
        foreach (var item in heroAIs)
        {
            HeroInfo heroInfo = item.Info;
            heroInfo.SkillSpeedUp -= Info.Param;
            heroInfo.UpdateSpeed();
        }

        PlayerCtl.Instance.SpeedUp.SetActive(false);
    }
}
