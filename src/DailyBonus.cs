/*
 * Hands out a reward from a fixed five-step cycle built once by the static constructor; the first
 * four entries differ only in the third Reward argument (1000 to 4000), the fifth sets the fourth
 * argument to 20 instead.
 */
using System.Collections.Generic;

public class DailyBonus
{
	public static readonly int cycleLength;

	private static List<Reward> bonusList;

	static DailyBonus()
	{
		DailyBonus.cycleLength = 5;
		List<Reward> list = new List<Reward>();
		list.Add(new Reward(999, -1, 1000, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes])));
		list.Add(new Reward(999, -1, 2000, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes])));
		list.Add(new Reward(999, -1, 3000, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes])));
		list.Add(new Reward(999, -1, 4000, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes])));
		list.Add(new Reward(999, -1, 0, 20, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes])));
		DailyBonus.bonusList = list;
	}

	public DailyBonus()
	{
	}

	public static Reward getRewardOfDay(int d)
	{
		// Days count from 1: d = 7 gives (7 - 1) % 5 = 1, the second entry; d of 0 or less yields
		// a negative index and throws.
		return DailyBonus.bonusList[(d - 1) % DailyBonus.cycleLength];
	}
}
