/*
 * Runs one hero in battle: a countdown restarts every attack interval and, if an enemy is present
 * and no guide is running, plays the attack animation. A Spine event in that animation then either
 * damages the current enemy directly or launches a pooled shell that calls AttackRange on impact.
 * Init must run before Update, which reads Info and LevelMgr.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class HeroAI : MonoBehaviour {

	public SkeletonAnimation anim;
	public HeroInfo Info;
	public PrefabKey.Shell Shell;
	public PrefabKey.FX Fx;
	public Transform AttackPoint;
	public AudioClip AttackClip;

	LevelManager LevelMgr;
	const string IDLE = "DaiJi";
	const string ATTACK = "GongJi";

	public void Init ( HeroInfo info ) {
		Info = info;
		Info.cd = Info.During;
		anim = GetComponent<SkeletonAnimation>();
		anim.state.Event += Event;

		AttackPoint = transform.Find( "AttackPoint" );
		LevelMgr = LevelManager.Instance;
	}

	void Update () {
		Info.cd -= Time.deltaTime;
		// The timer restarts even when no attack is made, so a skipped turn waits a full interval.
		if ( Info.cd <= 0 ) {
			Info.cd = Info.During;
			if ( LevelMgr.EnemyCurrent != null && !GuideManager.Instance.Helping ) {
				anim.state.SetAnimation( 0, ATTACK, false );
				if ( AttackClip != null ) {
					AudioManager.Play( AttackClip, 1 );
				}
			}
		}

		TrackEntry entry = anim.state.GetCurrent( 0 );
		if ( entry == null) {
			anim.state.SetAnimation( 0, IDLE, true );
		}
	}

	void Attack () {
		Enemy enemy = LevelMgr.EnemyCurrent;
		if ( enemy != null && enemy.HP > 0 ) {
			double d = Info.Damage;
			// The boss bonus scales the hit: Damage 200 with SkillBossDMG 0.5 deals 300.
			if ( enemy.Type == EnemyType.Boss && Info.SkillBossDMG > 0 ) {
				d += d * Info.SkillBossDMG;
			}
			enemy.ToHurtNoAnim( d, Fx, Vector2.zero );
		}
	}
	public void AttackRange ( Vector2 pos ) {
		Enemy enemy = LevelMgr.EnemyCurrent;
		if ( enemy != null && enemy.HP > 0 ) {
			double d = Info.Damage;
			if ( enemy.Type == EnemyType.Boss && Info.SkillBossDMG > 0 ) {
				d += d * Info.SkillBossDMG;
			}
			enemy.ToHurtNoAnim( d, Fx, pos );
		}
	}

	void Event ( Spine.AnimationState state, int trackIndex, Spine.Event e ) {
		if ( Shell == PrefabKey.Shell.Null ) {
			Attack();
		} else {
			// The shell enum value is used as the pool key.
			GameObject shell = PoolManager.GetObject( (int) Shell );
			if ( AttackPoint ) {
				shell.transform.position = AttackPoint.position;
			} else {
				shell.transform.position = transform.position;
			}
			shell.SetActive( true );
			shell.GetComponent<Shell>().ToFly( this );
		}
	}

}
