using UnityEngine;

/// <summary>
/// One star tier of a skill type: reached once the skill amount meets skillAmount, shown as
/// starCount stars of starColor, coloured by the colorKey entry.
/// </summary>
public class SkillTier {
	public enum STARCOLOR {
		BRONZE,
		SLIVER,
		GOLD,
		DIAMOND
	}

	public int skillTierId;
	public int skillType;
	public int skillAmount;
	public STARCOLOR starColor;
	public int starCount;
	public string colorKey;

	public SkillTier(int pSkillTierId, int pSkillType, int pSkillAmount, STARCOLOR pStarColor, int pStarCount, string pColorKey) {
		skillTierId = pSkillTierId;
		skillType = pSkillType;
		skillAmount = pSkillAmount;
		starColor = pStarColor;
		starCount = pStarCount;
		colorKey = pColorKey;
	}
}
