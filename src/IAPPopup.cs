using UnityEngine;

/// <summary>
/// Popup of the in-app purchase packages.
/// </summary>
public class IAPPopup : Popup
{
	/// <summary>
	/// Package ids by name, valued by the quantity a purchase gives.
	/// </summary>
	public enum IAPPackageIds
	{
		// The ids come with the store's package list; none is visible in the code.
	}
}
