using UnityEngine;

/// <summary>
/// What a quest, job, bonus or purchase grants: coins, gems, experience, energy, comma-separated
/// item ids and skill points.
/// </summary>
public class Reward {
	public int rewardId;
	public int remainder;
	public int coins;
	public int gems;
	public int exp;
	public int energy;
	public string itemIds;
	public Skill skills;

	public Reward(int pRewardId) {
		rewardId = pRewardId;
	}

	public Reward(int pRewardId, int pRemainder, int pCoins, int pGems, int pExp, int pEnergy, string pItemIds, Skill pSkills) {
		rewardId = pRewardId;
		remainder = pRemainder;
		coins = pCoins;
		gems = pGems;
		exp = pExp;
		energy = pEnergy;
		itemIds = pItemIds;
		skills = pSkills;
	}

	/// <summary>
	/// Gives everything to the main player, each item once, and saves the player; the level
	/// follows from the new experience.
	/// </summary>
	public void claim() {
		Player player = Globals.mainPlayer;
		player.Coins += coins;
		player.Gems += gems;
		player.Exp += exp;
		player.Energy += energy;
		foreach (Item item in Items.stringToItemList(itemIds)) {
			if (!player.owningItems.Contains(item))
				player.owningItems.Add(item);
		}
		for (int i = 0; i < Skill.skillTypes; i++) {
			player.getSkill().skill[i] += skills.skill[i];
		}
		player.Save();
	}
}
