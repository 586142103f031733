using UnityEngine;
using System;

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

	/// <summary>
	/// One price label per package, in the order of IAPPackageIds.
	/// </summary>
	public UILabel[] priceLabels;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	/// <summary>
	/// The prices come with the store's answer to the package query.
	/// </summary>
	public override void Show()
	{
		MunerisCallback.onProductPackagesQueryCallback = this.OnProductPackagesQuery;
		MunerisManager.SharedManager.QueryProductPackages();
		base.Show ();
	}

	private void OnProductPackagesQuery()
	{
		string[] packageIds = Enum.GetNames(typeof(IAPPackageIds));
		for(int i = 0; i < packageIds.Length; i++)
		{
			string price;
			// A package that the store did not list keeps its label as it is.
			if(MunerisManager.SharedManager.IapProductDict.TryGetValue(packageIds[i], out price))
			{
				this.priceLabels[i].text = price;
			}
		}
	}

	public void BuyPressed(IAPPackageIds package)
	{
		MunerisManager.SharedManager.MakePurchase(package.ToString());
	}

	public void RestorePressed()
	{
		MunerisManager.SharedManager.RestorePurchase();
	}
}
