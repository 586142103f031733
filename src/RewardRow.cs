using UnityEngine;

/// <summary>
/// One row of a quest's reward list, laid out by RewardRowsPositioner.
/// </summary>
public class RewardRow : MonoBehaviour
{
}
