/*
 * Drives a helper figure that hits the current enemy on a fixed timer. Start caches the shared
 * managers, collects one weapon-trail animation per child transform, tints every skeleton slot
 * with AvatarColor, then hides the object. Play sets the attack interval and shows the figure;
 * Stop zeroes the damage readout and hides it. Each Update counts the timer down and calls Attack
 * when it runs out. It also drains DPS linearly, so DPS falls from the total at the last hit to
 * zero in about one second.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class AvatarAI : MonoBehaviour
{
    const string ATTACK = "GongJi";
    const string TRAIL = "animation";
    public static AvatarAI Instance;
    LevelManager LevelMgr;
    PlayerData PlayData;
    PlayerInfo PlayInfo;
    SkeletonAnimation anim;
    /// <summary>
    /// One trail per child, in child order; combo step n plays trail n-1, so the child count sets
    /// the combo length.
    /// </summary>
    SkeletonAnimation[] WeaponTrails;
    public Color AvatarColor;
    int AttackIndex;
    int ComboMax;
    float AttackRate;
    float LastTime;
    public double DPS;
    double TotalDPS;
    private void Start()
    {
        Instance = this;
        LevelMgr = LevelManager.Instance;
        PlayData = PlayerManager.Data;
        PlayInfo = PlayerManager.Info;
        anim = GetComponent<SkeletonAnimation>();
        WeaponTrails = new SkeletonAnimation[transform.childCount];
        for (int i = 0; i < WeaponTrails.Length; i++)
        {
            WeaponTrails[i] = transform.GetChild(i).GetComponent<SkeletonAnimation>();
        }
        ComboMax = WeaponTrails.Length;
        ExposedList<Slot> slots = this.anim.skeleton.Slots;

        for (int i = 0; i < slots.Count; i++)
        {
            slots.Items[i].SetColor(AvatarColor);
        }

        // Hidden right after setup, so it acts only once Play is called; Instance and the caches
        // are already filled by this point.
        gameObject.SetActive(false);

    }

    public void Play(int count)
    {
        // count is attacks per second, so count 4 gives a 0.25 s interval; LastTime starts full,
        // so the first hit lands one interval after showing.
        AttackRate = 1f / count;
        LastTime = AttackRate;
        gameObject.SetActive(true);
    }

    public void Stop()
    {
        TotalDPS = DPS = 0;
        if (gameObject != null)
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        LastTime -= Time.deltaTime;
        if (LastTime <= 0)
        {
            Attack();
        }
        if (DPS > 0)
        {
            DPS -= TotalDPS * Time.deltaTime;
            if (DPS < 0)
            {
                DPS = 0;
            }
        }
    }

    void Attack()
    {
        // AttackIndex cycles 1..ComboMax; with five trails it runs 1,2,3,4,5,1. The animation name
        // is ATTACK plus the index.
        if (++AttackIndex > ComboMax)
        {
            AttackIndex = 1;
        }
        anim.state.SetAnimation(0, ATTACK + AttackIndex, false);
        WeaponTrails[AttackIndex - 1].state.SetAnimation(0, TRAIL, false);
        LastTime = AttackRate;
        if (LevelMgr.EnemyCurrent != null)
        {
            // Crit roll: Random.Range(0,100) yields 0..99 against Crit clamped to 0..CritMax, so
            // Crit 30 under a cap of 50 crits on rolls 0–29, i.e. 30%.
            double damage = PlayInfo.AD;
            //暴击
            bool isCrit = UnityEngine.Random.Range(0, 100) < Mathf.Clamp(PlayInfo.Crit, 0, PlayData.CritMax);
            if (isCrit)
            {
                // A crit replaces the base hit: AD 100 with CritDamage 2 gives 200.
                damage = PlayInfo.AD * PlayInfo.CritDamage;
            }
            //魔王克制
            if (LevelMgr.EnemyCurrent.Type == EnemyType.Boss && PlayInfo.BossDamage > 0)
            {
                // BossDamage is a fraction added on top: 200 with BossDamage 0.5 becomes 300.
                damage += damage * PlayInfo.BossDamage;
            }
            LevelMgr.EnemyCurrent.ToHurt(damage);
            // Each hit adds to DPS and resets TotalDPS to the new sum, which is the per-second
            // drain rate Update uses.
            TotalDPS = DPS += damage;
            // Rechecked after ToHurt, so the event is raised only while an enemy is still current.
            if (PlayerCtl.AttackEvent != null && LevelMgr.EnemyCurrent != null)
            {
                PlayerCtl.AttackEvent(LevelMgr.EnemyCurrent.HUD, isCrit, damage);
            }
        }
    }

}
