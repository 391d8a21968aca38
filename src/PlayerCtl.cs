/*
 * Controls the main character: touch input, the five-step combo, damage to LevelManager's current
 * enemy, the rage, slash and instant-kill skills, and camera shake. Update handles input and
 * shake, sets the looping idle animation when track 0 is empty, and drains DPS at the rate
 * TotalDPS. Touches on objects tagged Touch attack, and touches on a Fairy pop it. Rage swaps
 * tapping for timed attacks while the mouse button is held. Slash blocks touch until a Spine event
 * from its animation deals the blow. Damage and crit results go out through the static
 * AttackEvent.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class PlayerCtl : MonoBehaviour
{
    /// <summary>
    /// Range of the random offset for the touch effect, applied with a random sign on x and on y.
    /// </summary>
    const float OffsetMin = 0.3f;
    const float OffsetMax = 0.7f;

    const string IDLE = "DaiJi";
    const string ATTACK = "GongJi";
    const string ZHANGSHA = "ZhangSha";
    const string TRAIL = "animation";

    public static AttackEvent AttackEvent;
    public static PlayerCtl Instance;
    LevelManager LevelMgr;
    PlayerData PlayData;
    PlayerInfo PlayInfo;

    SkeletonAnimation anim;
    SkeletonAnimation[] WeaponTrails;
    SkeletonAnimation animOK;

    int AttackIndex;
    int ComboMax;
    int SlashPower;
    public double DPS;
    double TotalDPS;

    public Slot Weapon;

    public bool canTouch = true;
    /// <summary>
    /// Input runs only when both are true; canTouch is cleared by Slash and restored in Event,
    /// while canTouch2 is public and not changed here.
    /// </summary>
    public bool canTouch2 = true;


    //暴击判定的随机范围
    public int CritRandom = 100;

    public GameObject CritUp;
    public GameObject SpeedUp;
    public GameObject CritPowerUp;

    #region 
    //狂暴
    bool isSuperAttack= false;
    bool KeepSuperAttack = false;
    float AttackRate;
    float LastTime;
    #endregion


    #region 屏幕跟随
    /// <summary>
    /// Camera rest position; each shake frame starts from here, so the offsets don't accumulate.
    /// </summary>
    Vector3 DefaultPos = new Vector3(0f, 0f, -10f);
    public float ShakeDuring = 0.4f;
    public float ShakeStrength = 0.1f;
    public float ShakeTime;
    Vector3 DeltaPos;

    Transform MainCamera;
    #endregion

    public iTween.EaseType EaseType = iTween.EaseType.linear;

    private void Start()
    {
        Instance = this;
        LevelMgr = LevelManager.Instance;
        PlayData = PlayerManager.Data;
        PlayInfo = PlayerManager.Info;
        anim = GetComponent<SkeletonAnimation>();
        // Exactly five trails are read from the first five children; the combo cycle and the sound
        // table below use steps 1–5.
        WeaponTrails = new SkeletonAnimation[5];
        for (int i = 0; i < WeaponTrails.Length; i++)
        {
            WeaponTrails[i] = transform.GetChild(i).GetComponent<SkeletonAnimation>();
        }
        ComboMax = WeaponTrails.Length;
        animOK = GameObject.Find("OneKeyKill").GetComponent<SkeletonAnimation>();
        MainCamera = Camera.main.transform;
        CritUp = transform.Find("Fx/CritUp").gameObject;
        SpeedUp = transform.Find("Fx/SpeedUp").gameObject;
        CritPowerUp = transform.Find("Fx/CritPowerUp").gameObject;
        Weapon = anim.skeleton.FindSlot("WuQi");
        // Spine events from this skeleton go to Event, which deals the slash damage.
        anim.state.Event += Event;
    }


    #region 触摸逻辑
    private void Update()
    {
        TouchHandle();
        Shake();
        // If track 0 has no entry, the looping idle animation is set.
        TrackEntry current = this.anim.state.GetCurrent(0);
        if (current == null)
            this.anim.state.SetAnimation(0, IDLE, true);

        if (DPS > 0)
        {
            DPS -= TotalDPS * Time.deltaTime;
            if (DPS < 0)
            {
                DPS = 0;
            }
        }
    }

    void TouchHandle()
    {
        if (!canTouch || !canTouch2)
            return;

        // During rage, touches are ignored and SuperAttack drives attacks from the mouse button
        // state.
        if (isSuperAttack)
        {
            SuperAttack();
        }
        else if (Input.touchCount >= 1)
        {
            // At most two touches are read, and only those in the Began phase attack, so holding a
            // finger does not repeat.
            int touches = 2 < Input.touchCount ? 2 : Input.touchCount;
            for (int i = 0; i < touches; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began) Touch(t.position);
            }
        }
    }

    void Touch(Vector3 touchPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(touchPosition);
        // Casts along the camera ray up to 1000 units against Layer.TouchMask; the tag of the
        // object hit decides the action.
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000, Layer.TouchMask);
        if (hit.transform != null)
        {
            GameObject go = hit.transform.gameObject;
            if (go.CompareTag("Touch"))
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(touchPosition);
                pos.z = 0;
                // The effect lands 0.3–0.7 units off the touch on each axis with a random sign, so
                // repeated taps scatter.
                pos.x += UnityEngine.Random.Range(OffsetMin, OffsetMax) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
                pos.y += UnityEngine.Random.Range(OffsetMin, OffsetMax) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
                PoolManager.GetParticle(PrefabKey.FX.Touch, pos, 1);
                Attack();
                GameStat.Click();
            }
            else if (go.CompareTag("Fairy"))
            {
                go.GetComponent<Fairy>().HitFairy();
                GameStat.Click();
            }
        }
    }


    public void Attack()
    {
        #region 攻击效果
        if (++AttackIndex > ComboMax)
        {
            AttackIndex = 1;
        }
        anim.state.SetAnimation(0, ATTACK + AttackIndex, false);
        WeaponTrails[AttackIndex - 1].state.SetAnimation(0, TRAIL, false);
        #endregion

        if (LevelMgr.EnemyCurrent != null)
        {
            double damage = PlayInfo.AD;
            //暴击
            //判断是否要暴击 有没有暴击  
            bool isCrit = UnityEngine.Random.Range(0, CritRandom) < Mathf.Clamp(PlayInfo.Crit, 0, PlayData.CritMax);

            if (isCrit)
            {
                // Here the crit bonus is added to the base: AD 100 with CritDamage 2 gives 100 +
                // 200 = 300.
                damage += PlayInfo.AD * PlayInfo.CritDamage;
            }
            //魔王克制魔王伤多少
            if (LevelMgr.EnemyCurrent.Type == EnemyType.Boss && PlayInfo.BossDamage > 0)
            {
                damage += damage * PlayInfo.BossDamage;
            }
            //damage为这次实际造成的伤害
            LevelMgr.EnemyCurrent.ToHurt(damage);
            // Each hit adds to DPS and resets TotalDPS to the new sum, so Update drains DPS to
            // zero in about one second.
            TotalDPS = DPS += damage;
            GameStat.Damage(damage);
            //暴击动画
            if (AttackEvent != null && LevelMgr.EnemyCurrent != null)
            {
                AttackEvent(LevelMgr.EnemyCurrent.HUD, isCrit, damage);
            }
        }
        #region 音效
        AudioClip clip = null;
        // Maps combo steps 1–5 to sounds; steps 2 and 4 share FX_Combo2.
        switch (AttackIndex)
        {
            case 1:
                clip = AudioList.FX_Combo1;
                break;
            case 2:
                clip = AudioList.FX_Combo2;
                break;
            case 3:
                clip = AudioList.FX_Combo3;
                break;
            case 4:
                clip = AudioList.FX_Combo2;
                break;
            case 5:
                clip = AudioList.FX_Combo4;
                break;
        }
        AudioManager.Play(clip, 1.0f);
        #endregion
    }

    //狂暴状态下,按住连续攻击
    void SuperAttack()
    {
        // The held state changes only on mouse down and up, so it lasts through the frames
        // between; LastTime counts down only while held.
        if (Input.GetMouseButtonDown(0))
        {
            KeepSuperAttack = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            KeepSuperAttack = false;
        }

        if (KeepSuperAttack)
        {
            LastTime -= Time.deltaTime;
            if (LastTime <= 0)
            {
                // The timer reloads before attacking; after a new press the first attack waits for
                // whatever remained of the earlier interval.
                LastTime = AttackRate;
                Attack();
            }
        }
    }

    //一键击杀
    public void OneKill()
    {
        if (LevelMgr.EnemyCurrent != null)
        {
            // Deals exactly the enemy's current HP and reports it as a crit.
            double damage = LevelMgr.EnemyCurrent.HP;
            LevelMgr.EnemyCurrent.ToHurt(damage);
            animOK.state.SetAnimation(0, ATTACK, false);
            AudioManager.Play(AudioList.FX_OneKill, 1.0f);

            if (AttackEvent != null && LevelMgr.EnemyCurrent != null)
            {
                AttackEvent(LevelMgr.EnemyCurrent.HUD, true, damage);
            }
        }
    }

    //设置狂暴 
    public void SetSuperAttack(bool used,int count)
    {
        isSuperAttack = used;
        // A hold from an earlier rage does not carry over; its release may have gone unseen.
        KeepSuperAttack = false;
        if (isSuperAttack)
        {
            // count is attacks per second while held: 10 gives one attack every 0.1 s.
            AttackRate = 1f / count;
            LastTime = AttackRate;
        }
    }

    //设置斩杀
    public void Slash(int power)
    {
        SlashPower = power;
        anim.state.SetAnimation(0, ZHANGSHA, false);
        // Touch stays off until the slash event in Event turns it back on.
        canTouch = false;
    }

    private void Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {

    } 
    

    private void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        if (state.ToString() == ZHANGSHA)
        {
            PoolManager.GetParticle(PrefabKey.FX.Slash, transform.position, 5);
            if (LevelMgr.EnemyCurrent != null)
            {
                // Slash damage is AD times the power, then the boss bonus: AD 100, power 5 and
                // BossDamage 0.2 give 500 + 100 = 600.
                double damage = PlayInfo.AD * SlashPower;
                //魔王克制
                if (LevelMgr.EnemyCurrent.Type == EnemyType.Boss && PlayInfo.BossDamage > 0)
                {
                    damage += damage * PlayInfo.BossDamage;
                }
                LevelMgr.EnemyCurrent.ToHurt(damage);
                TotalDPS = DPS += damage;
                GameStat.Damage(damage);
                if (AttackEvent != null && LevelMgr.EnemyCurrent != null)
                {
                    AttackEvent(LevelMgr.EnemyCurrent.HUD, true, damage);
                }
            }
            ForceShake();
            canTouch = true;
        }
    }

    #endregion

    #region 视角抖动
    public void ForceShake()
    {
        // Restarts the shake at full length; a call during a shake extends it rather than
        // stacking.
        ShakeTime = ShakeDuring;
    }


    void Shake()
    {
        if (ShakeTime > 0)
        {
            ShakeTime -= Time.deltaTime;
            // Snaps back to DefaultPos every frame before adding a fresh offset within
            // ShakeStrength; on the final frame only the reset happens, so the camera ends at
            // rest.
            MainCamera.position = DefaultPos;
            if (ShakeTime > 0)
            {
                DeltaPos = UnityEngine.Random.insideUnitCircle * ShakeStrength;
                // Clears z so the camera stays at z -10 after the offset is added.
                DeltaPos.z = 0;
                MainCamera.position += DeltaPos;
            }
        }
    }
    #endregion
}
