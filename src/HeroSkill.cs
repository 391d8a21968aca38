/*
 * XML-serialised definition of one hero skill under short attribute names. LockLv is the hero
 * level that unlocks it; HeroInfo.SkillUp passes the whole skill to each of the hero's three
 * AddState accumulators, so one skill can carry hero, player, skill-timing, resource and team
 * bonuses at once.
 */
using UnityEngine;
using System.Xml.Serialization;

public class HeroSkill {

	[XmlAttribute("ll")]
	public int LockLv;
	[XmlAttribute("sn")]
	public string SpriteName;
	[XmlAttribute("il")]
	public int IconLv;

	[XmlAttribute("ne")]
	public string Name;
	[XmlAttribute("dc")]
	public string Desc;

	[XmlAttribute("pu")]
	public float PowerUp;
	[XmlAttribute("su")]
	public float SpeedUp;
	[XmlAttribute("bd")]
	public float BossDMG;

	[XmlAttribute("pd")]
	public float PlayerDMG;
	[XmlAttribute("pc")]
	public float PlayerCrit;
	[XmlAttribute("pcd")]
	public float PlayerCritDamage;
	[XmlAttribute("pbd")]
	public float PlayerBossDMG;

	[XmlAttribute("sc")]
	public float SkillCD;
	[XmlAttribute("sd")]
	public float SkillDuring;

	[XmlAttribute("gi")]
	public float GoldIncrease;
	[XmlAttribute("ci")]
	public float ChipIncrease;
	[XmlAttribute("si")]
	public float SoulIncrease;

	[XmlAttribute("td")]
	public float TeamDMG;
	[XmlAttribute("ts")]
	public float TeamSpeed;
	[XmlAttribute("tbd")]
	public float TeamBossDMG;

	public HeroSkill () {
		 
	}

	/// <summary>
	/// Each of these constructors fills one group of bonuses and leaves the rest at zero; Name and
	/// Desc get the same fixed strings in all three.
	/// </summary>
	public HeroSkill ( int lv, string sprite, float pu, float su, float gu ) {
		LockLv = lv;
		SpriteName = sprite;
		PowerUp = pu;
		SpeedUp = su;
		GoldIncrease = gu;
		Name = "HeroSkillName";
		Desc = "HeroSkillDesc";
	}

	public HeroSkill ( int lv, string sprite, float td, float ts ) {
		LockLv = lv;
		SpriteName = sprite;
		TeamDMG = td;
		TeamSpeed = ts;
		Name = "HeroSkillName";
		Desc = "HeroSkillDesc";
	}

	/// <summary>
	/// A call with four floats after the sprite picks this overload, not the two-float team one.
	/// </summary>
	public HeroSkill ( int lv, string sprite, float d, float c, float cd, float bd ) {
		LockLv = lv;
		SpriteName = sprite;
		Name = "HeroSkillName";
		Desc = "HeroSkillDesc";
		PlayerDMG = d;
		PlayerCrit = c;
		PlayerCritDamage = cd;
		PlayerBossDMG = bd;
	}
}
