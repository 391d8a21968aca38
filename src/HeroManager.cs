/*
 * Keeps the twenty hero definitions and their runtime infos in static lists, spawns the current
 * team in the Game scene, and holds the level-up math. Damage and gold both come from a per-level
 * table and, past its end, grow geometrically from the last entry. BuyEnable and GetCostIncrease
 * only compute, while HeroUp spends gold and raises the level; of these, only UnlockByLevel
 * re-runs GlobalState.UpdateState.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class HeroManager : MonoBehaviour {

	public static HeroManager Instance;
	public static List<HeroData> All;
	public static List<HeroInfo> Heroes;
	public HeroAI[] Players;

	void Start () {
		Instance = this;
		Init();
		SpawnHero();
	}

	public static void Init () {
		// Loading runs once and later calls reuse the lists; only heroes at level 1 or more get
		// equipment and skills.
		if ( All == null ) {
			All = new List<HeroData>();
			for( var i = 0; i < 20; i++ )
			{
				All.Add( Persistence.LoadHero( i ) );
			}
		}
		if ( Heroes == null ) {
			Heroes = new List<HeroInfo>();
			for( var c = 0; c < 20; c++ )
			{
				int lv = Data.User.HeroLevels[c];
				HeroData data = All[c];
				HeroInfo info = new HeroInfo();
				info.Data = data;
				info.Index = c;
				info.ID = data.ID;
				info.During = info.During_Default = data.AttackDuring;
				if ( lv > 0 ) {
					EquipManager.MatchHero( info );
					ReadyHero( info );
				}
				Heroes.Add( info );
			}
			Logger.INFO( "初始化英雄数据" );
		}
	}

	void SpawnHero () {
		if ( SceneManager.GetActiveScene().name == "Game" ) {
			Data.UserInfo data = Data.User;
			Players = new HeroAI[data.HeroTeam.Count];
			for( int i = 0; i < Players.Length; i++ )
			{
				HeroInfo info = Heroes[Data.User.HeroTeam[i]];
				GameObject player = PoolManager.GetObject( info.ID );
				// Team members stand left of the origin, 1.1 apart: x = -1.1, -2.2, and so on.
				player.transform.position = new Vector3( ( i + 1 ) * -1.1f, -1.82f , 0 );
				HeroAI ai = player.GetComponent<HeroAI>();
				ai.Init( info );
				Players[i] = ai;
			}
		}
	}

	static void ReadyHero ( HeroInfo hero ) {
		// Reset must come first because it clears the accumulators that equipment and skills then
		// fill.
		hero.Reset();
		EquipManager.EquipHero( hero );
		for( int i = 0; i < hero.Skills.Count; i++ )
		{
			hero.SkillUp( hero.Skills[i] );
		}
	}

	public static void UpdateHeroes () {
		for( int i = 0; i < Heroes.Count; i++ )
		{
			int lv = Data.User.HeroLevels[i];
			if( lv > 0 ) {
				ReadyHero( Heroes[i] );
			}
		}
	}

	public double DPS () {
		double dps = 0;
		for( int i = 0; i < Players.Length; i++ )
		{
			dps += Players[i].Info.DPS();
		}
		return dps;
	}
	public static double TeamDPS () {
		Data.UserInfo userdata = Data.User;
		double dps = 0;
		for( int i = 0; i < userdata.HeroTeam.Count; i++ )
		{
			dps += Heroes[userdata.HeroTeam[i]].DPS();
		}
		return dps;
	}

	public static void UnlockByLevel () {
		Data.UserInfo userdata = Data.User;
		int level = userdata.Level;
		int newly = 0;
		for( int i = 0; i < userdata.HeroLevels.Length; i++ )
		{
			// Heroes already unlocked are skipped; the first locked hero whose LockLv exceeds
			// level + 1 ends the scan, so LockLv must rise with index.
			if ( userdata.HeroLevels[i] == 0 ) {
				if ( level + 1 >= All[i].LockLv ) {
					userdata.HeroLevels[i] = 1;
					newly++;
					GameStat.HeroCount();
				} else {
					break;
				}
			}
		}
		if ( newly > 0 ) {
			GlobalState.UpdateState();
		}
	}

	/// <summary>
	/// Gets the dps. 第几个角色 升到多少级
	/// </summary>
	/// <returns>The dps.</returns>
	public static double GetDPS ( int c, int lv ) {
		var data = All[c];
		var list = data.Level_Damage;
		double v = 0;
		if ( lv < list.Count ) {
			v = list[lv].Value;
		} else {
			// Past the table the last value grows per extra level: 10 entries, last 1000,
			// Increase_Damage 1.1 and lv 11 give 1000 × 1.1² = 1210.
			v = list[list.Count - 1].Value * MathUtils.Pow( data.Increase_Damage, lv - list.Count + 1 );
		}
		return v;
	}

	public static double GetDPSIncrease ( int c, int lv ) {
		return GetDPS( c, lv + 1 ) - GetDPS( c, lv );
	}

	public static double GetCostIncrease ( int c, int addLv ) {
		double gold = 0;
		// The gold entry at index level − 1 is the cost of the next level, so the sum starts there
		// and moves one entry per added level.
		int lv = Data.User.HeroLevels[c] - 1;
		var data = All[c];
		var list = data.Level_Damage;
		for( ; lv < list.Count && addLv > 0; lv++, addLv-- )
		{
			gold += list[lv].Gold;
		}
		if ( addLv > 0 ) {
			float increase = data.Increase_Gold;
			double last = list[list.Count - 1].Gold;
			for( ; addLv > 0; addLv-- )
			{
				gold += last * MathUtils.Pow( increase, lv - list.Count + 1 );
				lv++;
			}
		}

		return gold;
	}
		
	public static int BuyEnable ( int c ) {
		Data.UserInfo userdata = Data.User;
		var data = All[c];
		var list = data.Level_Damage;
		int lv = userdata.HeroLevels[c] - 1;
		double Gold = userdata.Gold;
		double lastCost = list[list.Count - 1].Gold;
		int r = 0;
		// Counts how many levels in a row the current gold could buy, without spending it.
		while( true ){
			double cost = 0;
			if ( lv < list.Count ) {
				cost = list[lv].Gold;
			} else {
				cost = lastCost * MathUtils.Pow( data.Increase_Gold, lv - list.Count + 1 );
			}
			if ( Gold - cost >= 0 ) {
				Gold -= cost;
				lv++;
				r++;
			} else {
				break;
			}
		}
		return r;
	}

	public static bool HeroUp ( int c, int addLv ) {
		Data.UserInfo userdata = Data.User;
		var data = All[c];
		var list = data.Level_Damage;
		int lv = userdata.HeroLevels[c] - 1;
		double Gold = userdata.Gold;
		double lastCost = list[list.Count - 1].Gold;
		int lupped = 0;
		while( addLv > lupped ){
			double cost = 0;
			if ( lv < list.Count ) {
				cost = list[lv].Gold;
			} else {
				cost = lastCost * MathUtils.Pow( data.Increase_Gold, lv - list.Count + 1 );
			}
			if ( Gold - cost >= 0 ) {
				Gold -= cost;
				lv++;
				lupped++;
			} else {
				break;
			}
		}

		if ( lupped > 0 ) {
			// lv is zero-based, so the stored level is lv + 1; gold is only taken when at least
			// one level was bought.
			userdata.HeroLevels[c] = lv + 1;
			userdata.Gold = Gold;
		}
		return lupped > 0;
	}

}
