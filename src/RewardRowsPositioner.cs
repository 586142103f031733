using UnityEngine;

/// <summary>
/// Lays out the reward rows of a quest under it for the reward it is given.
/// </summary>
public class RewardRowsPositioner : MonoBehaviour
{
	public Reward reward;
	public float rowSpacing = 40f;

	/// <summary>
	/// One row, from the RewardRow prefab, for each of the coins, gems, exp and energy that the
	/// reward gives, top down; the rows laid out before go.
	/// </summary>
	public void Position()
	{
		foreach(RewardRow old in GetComponentsInChildren<RewardRow>())
		{
			Destroy(old.gameObject);
		}

		int row = 0;
		foreach(int amount in new int[] { reward.coins, reward.gems, reward.exp, reward.energy })
		{
			if(amount == 0)
			{
				continue;
			}
			GameObject go = Instantiate(Resources.Load("RewardRow") as GameObject);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0, -rowSpacing * row, 0);
			go.GetComponent<RewardRow>().amountLabel.text = "" + amount;
			row++;
		}
	}
}
