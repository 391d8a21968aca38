/*
 * Starts AvatarAI with Param cast to int, and stops it on end.
 */
using UnityEngine;

public class Avatar : Skill
{
    public override void StartSkill()
    {
        AvatarAI.Instance.Play((int)Info.Param);
    }
    public override void EndSkill()
    {
        AvatarAI.Instance.Stop();
    }
}
