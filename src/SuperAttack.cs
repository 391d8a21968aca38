/*
 * Turns on PlayerCtl super attack with Param as an int, and turns it off with 0.
 */
using UnityEngine;

public class SuperAttack : Skill
{
    public override void StartSkill()
    {
        PlayerCtl.Instance.SetSuperAttack(true, (int)Info.Param);
    }

    public override void EndSkill()
    {
        PlayerCtl.Instance.SetSuperAttack(false, 0);
    }
}
