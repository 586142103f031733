using UnityEngine;

/// <summary>
/// Scroll list of boyfriends; BoyfriendListItem keeps a reference to it.
/// </summary>
public class BoyfriendScrollListManager : MonoBehaviour
{
}
