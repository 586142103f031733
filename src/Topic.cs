/*
 * A topic with reward tiers, each gated by a requirement count; a tier is found by id or by
 * position among the sorted positive requirements.
 */
using UnityEngine;
using System.Collections.Generic;

public class Topic {
	public int topicId;
	public string topicName;
	public bool isSpecial;
	public string endDate;
	public bool isEnded;
	public int votes;
	public int rank;
	public List<Tier> tiers = new List<Tier>();

	public Topic(bool pIsSpecial) {
		isSpecial = pIsSpecial;
	}

	/// <summary>
	/// Tiers with a requirement of 0 or less are left out, so requirements 50, 0, 10 give [10, 50].
	/// </summary>
	public List<int> getCountTiers() {
		List<int> countTiers = new List<int>();
		foreach(Tier tier in this.tiers) {
			if (tier.requirement > 0) {
				countTiers.Add(tier.requirement);
			}
		}
		
		countTiers.Sort();
		
		return countTiers;
	}

	public Tier getTier(int id) {
		return tiers.Find(delegate(Tier t) { return t.tierId == id; });
	}


	public Tier getTierAt(int pos)	{
		// Pos indexes the sorted requirements, and the first tier with that requirement is
		// returned: pos 1 on [10, 50] finds the 50 tier. An out-of-range pos throws once any tier
		// is tested.
		return tiers.Find(delegate(Tier t) { return t.requirement == this.getCountTiers()[pos]; });
	}

	public bool isClaimedRankReward() {
		foreach(Tier tier in tiers) {
			if (tier.rank > 0 && tier.claimed)
				return true;
		}
		return false;
	}

	void ClaimRewardAtTier(int tier) {

	}

	public class Tier {
		public int tierId;
		public int requirement;
		public int rank = 0;
		public bool claimed = false;
		public List<Reward> rewards = new List<Reward>();
	}
	
}
