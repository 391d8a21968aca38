/*
 * Rebuilds the combined bonuses of the player and heroes. UpdateState runs in a fixed order:
 * player bonuses are reset, every unlocked hero is readied again from its skills and equipment,
 * ApplyGlobalState sums those per-hero states into the two static accumulators and writes them
 * onto the player, each unlocked hero and the player's skills, and last the skill manager, if
 * present, applies skills.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalState {

	public static AddState PlayerState = new AddState( AddState.StateType.Player );
	public static AddState TeamState = new AddState( AddState.StateType.Global );

	public static void UpdateState () {
		PlayerManager.ResetAddPro();
		HeroManager.UpdateHeroes();
		ApplyGlobalState();
		if ( SkillManager.Instance ) SkillManager.Instance.ApplySkill();
	}

	public static void ApplyGlobalState () {
		// Both accumulators are static and summed with +=, so they must be cleared before each
		// rebuild or bonuses would double.
		PlayerState.Reset();
		TeamState.Reset();

		PlayerInfo player = PlayerManager.Info;
		PlayerState += player.State;
		List<HeroInfo> heroes = HeroManager.Heroes;
		List<int> team = Data.User.HeroTeam;
		for( int i = 0; i < team.Count; i++ )
		{
			HeroInfo item = heroes[team[i]];
			PlayerState += item.PlayerState;
			TeamState  += item.Global;
		}
		if ( EvolutionManager.EvolutionNow != null ) {
			Evolution evo = EvolutionManager.EvolutionNow;
			PlayerState.DamageIncrease += evo.PlayerDMG;
			TeamState.DamageIncrease += evo.HeroDMG;
		}

		ApplyState( player );

		int[] lvs = Data.User.HeroLevels;
		for( int i = 0; i < heroes.Count; i++ )
		{
			int lv = lvs[i];
			if ( lv > 0 ) {
				ApplyState( heroes[i] );
			}
		}

		List<SkillInfo> skills = player.Skills;
		for( int i = 0; i < skills.Count; i++ )
		{
			SkillInfo info = skills[i];

			if ( PlayerState.SkillCD > 0 ) {
				// Cooldown shrinks by the fraction: CD_Default 60 with SkillCD 0.25 gives 45, and
				// it never goes below 1.
				info.CD = info.CD_Default * ( 1 - PlayerState.SkillCD );
				if ( info.CD < 1 ) info.CD = 1;
			} else {
				info.CD = info.CD_Default;
			}
			if ( PlayerState.SkillDuring > 0 ) {
				info.During = info.During_Default * ( PlayerState.SkillDuring + 1 );
			} else {
				info.During = info.During_Default;
			}
		}
	}

	public static void ApplyState ( PlayerInfo player ) {
		// 玩家伤害
		if ( PlayerState.Damage > 0 ) {
			player.AD += PlayerState.Damage;
		}
		if ( PlayerState.DamageIncrease > 0 ) {
			// The percentage applies after the flat bonus, so AD 100, Damage 20 and DamageIncrease
			// 0.5 give 180.
			player.AD += player.AD * PlayerState.DamageIncrease;
		}
		if ( PlayerState.Crit > 0 ) {
			// Crit is a fraction here but a whole-number percent on the player: 0.053 becomes 6.
			player.Crit += (int) Mathf.Ceil( PlayerState.Crit * 100 );
		}
		if ( PlayerState.CritDamage > 0 ) {
			player.CritDamage += PlayerState.CritDamage;
		}
		if ( PlayerState.BossDMG > 0 ) {
			player.BossDamage += PlayerState.BossDMG;
		}
	}

	public static void ApplyState ( HeroInfo hero ) {
		AddState heroState = hero.HeroState;

		// 单人伤害
		if ( heroState.Damage > 0 ) {
			hero.Damage += heroState.Damage;
		}
		// Hero and team percentages both use this one base, so they add instead of compounding:
		// 100 with 0.5 and 0.2 gives 170.
		double oldDamage = hero.Damage;
		if ( heroState.DamageIncrease > 0 ) {
			hero.Damage += oldDamage * heroState.DamageIncrease;
		}

		if ( heroState.SpeedUp > 0 ) {
			hero.SkillSpeedUp += heroState.SpeedUp;
		}
		if ( heroState.BossDMG > 0 ) {
			hero.SkillBossDMG += heroState.BossDMG;
		}

		List<int> team = Data.User.HeroTeam;
		if( team.Contains(hero.Index) )
		{
			if ( TeamState.DamageIncrease > 0 ) {
				hero.Damage += oldDamage * TeamState.DamageIncrease;
			}

			if ( TeamState.SpeedUp > 0 ) {
				hero.SkillSpeedUp += TeamState.SpeedUp;
			}
			if ( TeamState.BossDMG > 0 ) {
				hero.SkillBossDMG += TeamState.BossDMG;
			}
		}

		hero.UpdateSpeed();
	}
}
