using UnityEngine;

/// <summary>
/// One row of a quest's reward list, laid out by RewardRowsPositioner; its label holds the amount.
/// </summary>
public class RewardRow : MonoBehaviour
{
	public UILabel amountLabel;
}
