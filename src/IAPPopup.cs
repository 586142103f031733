using UnityEngine;

/// <summary>
/// Popup of the in-app purchase packages.
/// </summary>
public class IAPPopup : Popup
{
	/// <summary>
	/// Package ids by name, valued by the quantity a purchase gives; the store's package list holds
	/// the same ids.
	/// </summary>
	public enum IAPPackageIds
	{
		level_1 = 1,
		gems_100 = 100,
		gems_550 = 550,
		gems_1200 = 1200,
		coins_10000 = 10000,
		coins_60000 = 60000
	}
}
