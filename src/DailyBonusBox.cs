using UnityEngine;

/// <summary>
/// One day's box in the daily bonus popup; Set shows that day's reward.
/// </summary>
public class DailyBonusBox : MonoBehaviour
{
	public UILabel amountLabel;

	/// <summary>
	/// A day gives either coins or gems, so the label shows whichever the reward holds.
	/// </summary>
	public void Set(Reward reward)
	{
		this.amountLabel.text = "" + (reward.gems > 0 ? reward.gems : reward.coins);
	}
}
