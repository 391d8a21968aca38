using UnityEngine;
using Spine.Unity;

/// <summary>
/// An enemy, goblin or boss of the battle (on every enemy and boss prefab). Takes hits while the
/// game plays, lets the heroes' shells that fly into its trigger hit, and reports its death to
/// LevelManager once.
/// </summary>
public class Enemy : MonoBehaviour
{
    const string IDLE = "DaiJi";
    const string HURT = "ShouJi";

    public EnemyType Type;
    public double HP;
    public double HPMax;
    public double Gold;
    /// <summary>
    /// Where its damage numbers show (the child "HUD").
    /// </summary>
    public Transform HUD;

    SkeletonAnimation anim;

    public void Init(EnemyType type, double hp, double gold)
    {
        Type = type;
        HP = HPMax = hp;
        Gold = gold;
        HUD = transform.Find("HUD");
        anim = GetComponent<SkeletonAnimation>();
        anim.state.SetAnimation(0, IDLE, true);
    }

    void Update()
    {
        // Back to idle once the hit animation has ended.
        if (anim.state.GetCurrent(0) == null)
        {
            anim.state.SetAnimation(0, IDLE, true);
        }
    }

    /// <summary>
    /// A hit of the player or the clone: the hit animation plays.
    /// </summary>
    public void ToHurt(double damage)
    {
        if (Hurt(damage) && HP > 0)
        {
            anim.state.SetAnimation(0, HURT, false);
        }
    }

    /// <summary>
    /// A hero's hit: its effect shows at pos (on the enemy when pos is zero), no hit animation.
    /// </summary>
    public void ToHurtNoAnim(double damage, PrefabKey.FX fx, Vector2 pos)
    {
        if (Hurt(damage) && fx != 0)
        {
            Vector3 at = (pos.x == 0 && pos.y == 0) ? transform.position : (Vector3)pos;
            PoolManager.GetParticle(fx, at, 1);
        }
    }

    /// <summary>
    /// A hero's shell flew into it: the shell hits.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        Shell shell = other.GetComponent<Shell>();
        if (shell != null)
        {
            shell.Attack();
        }
    }

    /// <summary>
    /// True when the hit landed. Hits are ignored while the game is paused or stopped, and after
    /// death.
    /// </summary>
    bool Hurt(double damage)
    {
        if (HP <= 0 || !LevelManager.Instance.GamePlay) return false;
        HP -= damage;
        if (HP <= 0)
        {
            HP = 0;
            gameObject.SetActive(false);
            LevelManager.Instance.EnemyDie(this);
        }
        return true;
    }
}
