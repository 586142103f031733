using UnityEngine;

/// <summary>
/// Points in each of the skillTypes skills, stored as text like "2,0,0,0,0".
/// </summary>
public class Skill {
	public static int skillTypes = 5;

	public int[] skill;

	public Skill(int[] pSkill) {
		skill = pSkill;
	}

	/// <summary>
	/// Reads the comma-separated text that GetSkillAsString writes; skills it leaves out stay 0.
	/// </summary>
	public Skill(string pSkill) {
		skill = new int[skillTypes];
		string[] parts = pSkill.Split(',');
		for (int i = 0; i < parts.Length && i < skillTypes; i++) {
			skill[i] = int.Parse(parts[i]);
		}
	}

	public static string GetSkillAsString(Skill s) {
		return string.Join(",", s.skill);
	}
}
