/*
 * Runtime state of one hero: damage from its level, attack interval, equipment and three AddState
 * accumulators that skills and equipment write into for the hero itself, the player and the whole
 * team. Reset clears them and must come before SkillUp, whose effects GlobalState then folds in.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInfo {
	
	public int Index;

	public byte ID;

	public AddState HeroState = new AddState( AddState.StateType.Hero );

	public AddState PlayerState = new AddState( AddState.StateType.Player );

	public AddState Global = new AddState( AddState.StateType.Global );

	public double Damage;
	public double DamageBase;

	public float During_Default;
	public float During;
	public float cd;

	public float SkillSpeedUp;
	public float SkillBossDMG;

	public HeroData Data;

	public Equip Weapon;
	public Equip Chest;
	public Equip Shoe;
	public Equip Hat;

	public List<HeroSkill> Skills = new List<HeroSkill>();

	public double DPS () {
		return Damage / During;
	}

	public void UpdateSpeed () {
		if ( SkillSpeedUp > 0 ) {
			// SkillSpeedUp 1 halves the interval, so During_Default 2 becomes 1; the countdown is
			// clamped so a shorter interval applies at once.
			During = During_Default / ( SkillSpeedUp + 1 );
		} else {
			During = During_Default;
		}
		if ( During < cd ) cd = During;
	}

	public void Reset () {
		HeroState.Reset();
		PlayerState.Reset();
		Global.Reset();
		int lv = global::Data.User.HeroLevels[Index];
		// The level table is zero-based, so level 1 reads entry 0; Reset expects an unlocked hero.
		Damage = DamageBase = HeroManager.GetDPS( Index, lv - 1 );
		During = During_Default;
		Skills = HeroManager.All[Index].GetSkills( lv );
		SkillSpeedUp = SkillBossDMG = 0;
	}

	public int EquipCount () {
		int count = 0;
		if ( Weapon != null ) {
			count++;
		}
		if ( Chest != null ) {
			count++;
		}
		if ( Shoe != null ) {
			count++;
		}
		if ( Hat != null ) {
			count++;
		}
		return count;
	}

	public void SkillUp ( HeroSkill skill ) {
		HeroState.SetSkill( skill );
		PlayerState.SetSkill( skill );
		Global.SetSkill( skill );
	}
	/// <summary>
	/// Equipment feeds only the hero and team accumulators, not the player one.
	/// </summary>
	public void SkillUp () {
		if ( Weapon != null ) {
			HeroState.SetEquip( Weapon );
			Global.SetEquip( Weapon );
		}

		if ( Chest != null ) {
			HeroState.SetEquip( Chest );
			Global.SetEquip( Chest );
		}

		if ( Shoe != null ) {
			HeroState.SetEquip( Shoe );
			Global.SetEquip( Shoe );
		}

		if ( Hat != null ) {
			HeroState.SetEquip( Hat );
			Global.SetEquip( Hat );
		}
	}

	public float EquipPercent () {
		int count = 0;
		if ( Weapon != null ) {
			count += Weapon.Lv + 1;
		}
		if ( Chest != null ) {
			count += Chest.Lv + 1;
		}
		if ( Shoe != null ) {
			count += Shoe.Lv + 1;
		}
		if ( Hat != null ) {
			count += Hat.Lv + 1;
		}

		// Each slot counts its level plus one, over 20: weapon Lv 2 and hat Lv 0 give 4/20 = 0.2.
		return count / 20.0f;
	}

}
