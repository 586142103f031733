/*
 * Holds star tiers in a static table. The static constructor builds sixty-two tiers in three
 * regions into initialSkillTiers, and Load appends them to allSkillTiers. Every lookup reads
 * allSkillTiers only, so lookups find nothing before Load has run. The two-argument lookups sort
 * one type's tiers by skillAmount and walk through them to find the tier an amount has reached, or
 * the next one still to reach.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTable {
	/// <summary>
	/// Live table read by every lookup; Load appends to it without clearing it.
	/// </summary>
	public static List<SkillTier> allSkillTiers = new List<SkillTier>();
	/// <summary>
	/// Built once by the static constructor and copied by Load.
	/// </summary>
	public static List<SkillTier> initialSkillTiers;

	public SkillTable() {
	}

	static SkillTable()
	{
		// In each region the third argument rises steadily, and the colors run BRONZE, SLIVER,
		// GOLD, DIAMOND in groups of five. The music and sports regions each start with an extra
		// entry, ids 61 and 62, whose third and fifth arguments are 0. The order in which entries
		// are added does not matter to the two-argument lookups, which sort by skillAmount.
		List<SkillTier> holder = new List<SkillTier>();
		#region Fashion Job Skill Tiers
		holder.Add (new SkillTier (1, 0, 1, SkillTier.STARCOLOR.BRONZE, 1, "job0_color1"));
		holder.Add (new SkillTier (2, 0, 3, SkillTier.STARCOLOR.BRONZE, 2, "job0_color1"));
		holder.Add (new SkillTier (3, 0, 30, SkillTier.STARCOLOR.BRONZE, 3, "job0_color1"));
		holder.Add (new SkillTier (4, 0, 90, SkillTier.STARCOLOR.BRONZE, 4, "job0_color1"));
		holder.Add (new SkillTier (5, 0, 210, SkillTier.STARCOLOR.BRONZE, 5, "job0_color1"));
		holder.Add (new SkillTier (6, 0, 390, SkillTier.STARCOLOR.SLIVER, 1, "job0_color2"));
		holder.Add (new SkillTier (7, 0, 630, SkillTier.STARCOLOR.SLIVER, 2, "job0_color2"));
		holder.Add (new SkillTier (8, 0, 990, SkillTier.STARCOLOR.SLIVER, 3, "job0_color2"));
		holder.Add (new SkillTier (9, 0, 1350, SkillTier.STARCOLOR.SLIVER, 4, "job0_color2"));
		holder.Add (new SkillTier (10, 0, 1710, SkillTier.STARCOLOR.SLIVER, 5, "job0_color2"));
		holder.Add (new SkillTier (11, 0, 2070, SkillTier.STARCOLOR.GOLD, 1, "job0_color3"));
		holder.Add (new SkillTier (12, 0, 2790, SkillTier.STARCOLOR.GOLD, 2, "job0_color3"));
		holder.Add (new SkillTier (13, 0, 3510, SkillTier.STARCOLOR.GOLD, 3, "job0_color3"));
		holder.Add (new SkillTier (14, 0, 4230, SkillTier.STARCOLOR.GOLD, 4, "job0_color3"));
		holder.Add (new SkillTier (15, 0, 4950, SkillTier.STARCOLOR.GOLD, 5, "job0_color3"));
		holder.Add (new SkillTier (16, 0, 6030, SkillTier.STARCOLOR.DIAMOND, 1, "job0_color4"));
		holder.Add (new SkillTier (17, 0, 7110, SkillTier.STARCOLOR.DIAMOND, 2, "job0_color4"));
		holder.Add (new SkillTier (18, 0, 8190, SkillTier.STARCOLOR.DIAMOND, 3, "job0_color4"));
		holder.Add (new SkillTier (19, 0, 9270, SkillTier.STARCOLOR.DIAMOND, 4, "job0_color4"));
		holder.Add (new SkillTier (20, 0, 10710, SkillTier.STARCOLOR.DIAMOND, 5, "job0_color4"));
		#endregion

		#region Music Job Skill Tiers
		holder.Add (new SkillTier (61, 1, 0, SkillTier.STARCOLOR.BRONZE, 0, "job1_color1"));
		holder.Add (new SkillTier (21, 1, 5, SkillTier.STARCOLOR.BRONZE, 1, "job1_color1"));
		holder.Add (new SkillTier (22, 1, 30, SkillTier.STARCOLOR.BRONZE, 2, "job1_color1"));
		holder.Add (new SkillTier (23, 1, 90, SkillTier.STARCOLOR.BRONZE, 3, "job1_color1"));
		holder.Add (new SkillTier (24, 1, 210, SkillTier.STARCOLOR.BRONZE, 4, "job1_color1"));
		holder.Add (new SkillTier (25, 1, 390, SkillTier.STARCOLOR.BRONZE, 5, "job1_color1"));
		holder.Add (new SkillTier (26, 1, 630, SkillTier.STARCOLOR.SLIVER, 1, "job1_color2"));
		holder.Add (new SkillTier (27, 1, 990, SkillTier.STARCOLOR.SLIVER, 2, "job1_color2"));
		holder.Add (new SkillTier (28, 1, 1350, SkillTier.STARCOLOR.SLIVER, 3, "job1_color2"));
		holder.Add (new SkillTier (29, 1, 1710, SkillTier.STARCOLOR.SLIVER, 4, "job1_color2"));
		holder.Add (new SkillTier (30, 1, 2070, SkillTier.STARCOLOR.SLIVER, 5, "job1_color2"));
		holder.Add (new SkillTier (31, 1, 2790, SkillTier.STARCOLOR.GOLD, 1, "job1_color3"));
		holder.Add (new SkillTier (32, 1, 3510, SkillTier.STARCOLOR.GOLD, 2, "job1_color3"));
		holder.Add (new SkillTier (33, 1, 4230, SkillTier.STARCOLOR.GOLD, 3, "job1_color3"));
		holder.Add (new SkillTier (34, 1, 4950, SkillTier.STARCOLOR.GOLD, 4, "job1_color3"));
		holder.Add (new SkillTier (35, 1, 6030, SkillTier.STARCOLOR.GOLD, 5, "job1_color3"));
		holder.Add (new SkillTier (36, 1, 7110, SkillTier.STARCOLOR.DIAMOND, 1, "job1_color4"));
		holder.Add (new SkillTier (37, 1, 8190, SkillTier.STARCOLOR.DIAMOND, 2, "job1_color4"));
		holder.Add (new SkillTier (38, 1, 9270, SkillTier.STARCOLOR.DIAMOND, 3, "job1_color4"));
		holder.Add (new SkillTier (39, 1, 10710, SkillTier.STARCOLOR.DIAMOND, 4, "job1_color4"));
		holder.Add (new SkillTier (40, 1, 12150, SkillTier.STARCOLOR.DIAMOND, 5, "job1_color4"));
		#endregion

		#region Sports Job Skill Tiers
		holder.Add (new SkillTier (62, 4, 0, SkillTier.STARCOLOR.BRONZE, 0, "job4_color1"));
		holder.Add (new SkillTier (41, 4, 15, SkillTier.STARCOLOR.BRONZE, 1, "job4_color1"));
		holder.Add (new SkillTier (42, 4, 30, SkillTier.STARCOLOR.BRONZE, 2, "job4_color1"));
		holder.Add (new SkillTier (43, 4, 90, SkillTier.STARCOLOR.BRONZE, 3, "job4_color1"));
		holder.Add (new SkillTier (44, 4, 210, SkillTier.STARCOLOR.BRONZE, 4, "job4_color1"));
		holder.Add (new SkillTier (45, 4, 390, SkillTier.STARCOLOR.BRONZE, 5, "job4_color1"));
		holder.Add (new SkillTier (46, 4, 630, SkillTier.STARCOLOR.SLIVER, 1, "job4_color2"));
		holder.Add (new SkillTier (47, 4, 990, SkillTier.STARCOLOR.SLIVER, 2, "job4_color2"));
		holder.Add (new SkillTier (48, 4, 1350, SkillTier.STARCOLOR.SLIVER, 3, "job4_color2"));
		holder.Add (new SkillTier (49, 4, 1710, SkillTier.STARCOLOR.SLIVER, 4, "job4_color2"));
		holder.Add (new SkillTier (50, 4, 2070, SkillTier.STARCOLOR.SLIVER, 5, "job4_color2"));
		holder.Add (new SkillTier (51, 4, 2790, SkillTier.STARCOLOR.GOLD, 1, "job4_color3"));
		holder.Add (new SkillTier (52, 4, 3510, SkillTier.STARCOLOR.GOLD, 2, "job4_color3"));
		holder.Add (new SkillTier (53, 4, 4230, SkillTier.STARCOLOR.GOLD, 3, "job4_color3"));
		holder.Add (new SkillTier (54, 4, 4950, SkillTier.STARCOLOR.GOLD, 4, "job4_color3"));
		holder.Add (new SkillTier (55, 4, 6030, SkillTier.STARCOLOR.GOLD, 5, "job4_color3"));
		holder.Add (new SkillTier (56, 4, 7110, SkillTier.STARCOLOR.DIAMOND, 1, "job4_color4"));
		holder.Add (new SkillTier (57, 4, 8190, SkillTier.STARCOLOR.DIAMOND, 2, "job4_color4"));
		holder.Add (new SkillTier (58, 4, 9270, SkillTier.STARCOLOR.DIAMOND, 3, "job4_color4"));
		holder.Add (new SkillTier (59, 4, 10710, SkillTier.STARCOLOR.DIAMOND, 4, "job4_color4"));
		holder.Add (new SkillTier (60, 4, 12150, SkillTier.STARCOLOR.DIAMOND, 5, "job4_color4"));
		#endregion
		initialSkillTiers = holder;

	}

	/// <summary>
	/// Looks up a tier by skillTierId with a linear scan, and returns null if the id is absent or
	/// Load has not run. This is a different overload from the two-int GetSkillTier below.
	/// </summary>
	public static SkillTier GetSkillTier(int id) {
		foreach (SkillTier skillTier in allSkillTiers) {
			if (skillTier.skillTierId == id)
				return skillTier;
		}
		return null;
	}

	/// <summary>
	/// Builds a fresh list of one type's tiers, sorted by ascending skillAmount; adding to or
	/// removing from it leaves allSkillTiers unchanged. An unknown type gives an empty list.
	/// </summary>
	public static List<SkillTier> GetAllSkillTiersOfType(int pSkillType) {
		List<SkillTier> skillTierResults = new List<SkillTier>();
		foreach (SkillTier skillTier in allSkillTiers) {
			if (skillTier.skillType == pSkillType)
					skillTierResults.Add (skillTier);
		}
		// List.Sort is not stable, so tiers with equal skillAmount may come back in any order.
		skillTierResults.Sort (delegate(SkillTier x, SkillTier y) {
			return x.skillAmount.CompareTo (y.skillAmount);
		});
		return skillTierResults;
	}

	/// <summary>
	/// Returns the highest tier whose skillAmount is at or below pSkillAmount, by finding the first
	/// threshold above the amount and stepping back one. An amount below every threshold still gets
	/// the first tier, and one at or above the last threshold gets the last tier. With thresholds
	/// 0, 5, 30: amount 10 stops at 30 and returns the 5 tier, amount 5 also returns the 5 tier,
	/// and amount 40 falls through to the 30 tier.
	/// </summary>
	public static SkillTier GetSkillTier(int pSkillType, int pSkillAmount) {
		List<SkillTier> skillList = GetAllSkillTiersOfType (pSkillType);
		for (int i=0; i<skillList.Count; i++) {
			if (pSkillAmount < skillList [i].skillAmount) {
				if (i != 0)
					return skillList [i - 1];
				else
					return skillList [0];
			}
		}
		// Requires at least one tier of this type: with none, Count - 1 is -1 and the indexer
		// throws ArgumentOutOfRangeException.
		return skillList [skillList.Count - 1];
	}

	/// <summary>
	/// Returns the first tier whose threshold is strictly above pSkillAmount, which is the tier
	/// after the one the two-int GetSkillTier returns. With thresholds 0, 5, 30: amount 5 gives the
	/// 30 tier, and amount 30 or more gives null.
	/// </summary>
	public static SkillTier GetNextSkillTier(int pSkillType, int pSkillAmount) {
		List<SkillTier> skillList = GetAllSkillTiersOfType (pSkillType);
		for (int i=0; i<skillList.Count; i++) {
			if (pSkillAmount < skillList [i].skillAmount)
				return skillList [i];
		}
		return null;
	}

	public static void Save() {
		
	}

	/// <summary>
	/// Appends every seed tier to allSkillTiers; these are the same objects as in
	/// initialSkillTiers, so changing one changes both.
	/// </summary>
	public static void Load() {
		foreach(SkillTier skillTier in initialSkillTiers){
			allSkillTiers.Add(skillTier);
		}
	}

}
