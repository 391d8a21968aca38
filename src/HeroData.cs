/*
 * Static definition of a hero loaded from XML: per-level damage and gold tables, growth factors
 * used past the table's end, the unlock level and the skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class HeroData {

	public byte ID;
	public List<LevelParam> Level_Damage;
	public float AttackDuring;
	public int LockLv;
	public float Increase_Damage;
	public float Increase_Gold;

	public List<HeroSkill> Skills;

	public class LevelParam {

		[XmlAttribute("V")]
		public double Value;
		[XmlIgnore]
		public int Hex;

		[XmlAttribute("G")]
		public double Gold;
		[XmlIgnore]
		public int GoldHex;

		public LevelParam () {}

		public LevelParam ( double v, double g ) {
			Value = v;
			Gold = g;
		}
	}

	public List<HeroSkill> GetSkills ( int lv ) {
		List<HeroSkill> skills = new List<HeroSkill>();
		for( int i = 0; i < Skills.Count; i++ )
		{
			HeroSkill skill = Skills[i];
			if ( lv >= skill.LockLv ) {
				skills.Add( skill );
			} else {
				// Stops at the first skill still locked, so Skills must be sorted by LockLv;
				// unlock levels 1, 10, 25 at level 12 return two skills.
				break;
			}
		}
		return skills;
	}


}
