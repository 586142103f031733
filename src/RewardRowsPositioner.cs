using UnityEngine;
using System;

/// <summary>
/// Lays out the reward rows of a quest under it for the reward it is given.
/// </summary>
public class RewardRowsPositioner : MonoBehaviour
{
	public Reward reward;

	public void Position()
	{
		throw new NotImplementedException();
	}
}
