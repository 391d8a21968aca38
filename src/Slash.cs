/*
 * Calls PlayerCtl.Slash with Param cast to int; nothing happens on end.
 */
using UnityEngine;

public class Slash : Skill
{
    public override void StartSkill()
    {
        PlayerCtl.Instance.Slash((int)Info.Param);
    }
    public override void EndSkill()
    {
    }
}
