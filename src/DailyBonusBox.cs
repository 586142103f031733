using UnityEngine;
using System;

/// <summary>
/// One day's box in the daily bonus popup; Set shows that day's reward.
/// </summary>
public class DailyBonusBox : MonoBehaviour
{
	public void Set(Reward reward)
	{
		throw new NotImplementedException();
	}
}
