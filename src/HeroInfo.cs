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

	public Equip EquipWeapon;
	public Equip EquipClothes;
	public Equip EquipShoes;
	public Equip EquipRelic;

	public List<HeroSkill> Skills = new List<HeroSkill>();

	public double DPS () {
		return Damage / During;
	}

	public void UpdateSpeed () {
		if ( SkillSpeedUp > 0 ) {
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
		Damage = DamageBase = HeroManager.GetDPS( Index, lv - 1 );
		During = During_Default;
		Skills = HeroManager.All[Index].GetSkills( lv );
		SkillSpeedUp = SkillBossDMG = 0;
	}

	public int EquipCount () {
		int count = 0;
		if ( EquipWeapon != null ) {
			count++;
		}
		if ( EquipClothes != null ) {
			count++;
		}
		if ( EquipShoes != null ) {
			count++;
		}
		if ( EquipRelic != null ) {
			count++;
		}
		return count;
	}

	public void SkillUp ( HeroSkill skill ) {
		HeroState.SetSkill( skill );
		PlayerState.SetSkill( skill );
		Global.SetSkill( skill );
	}
	public void SkillUp () {
		if ( EquipWeapon != null ) {
			HeroState.SetEquip( EquipWeapon );
			Global.SetEquip( EquipWeapon );
		}

		if ( EquipClothes != null ) {
			HeroState.SetEquip( EquipClothes );
			Global.SetEquip( EquipClothes );
		}

		if ( EquipShoes != null ) {
			HeroState.SetEquip( EquipShoes );
			Global.SetEquip( EquipShoes );
		}

		if ( EquipRelic != null ) {
			HeroState.SetEquip( EquipRelic );
			Global.SetEquip( EquipRelic );
		}
	}

	public float EquipPercent () {
		int count = 0;
		if ( EquipWeapon != null ) {
			count += EquipWeapon.Lv + 1;
		}
		if ( EquipClothes != null ) {
			count += EquipClothes.Lv + 1;
		}
		if ( EquipShoes != null ) {
			count += EquipShoes.Lv + 1;
		}
		if ( EquipRelic != null ) {
			count += EquipRelic.Lv + 1;
		}

		return count / 20.0f;
	}

}
