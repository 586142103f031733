/*
 * Receives Muneris SDK events for the game once MunerisManager registers an instance, and turns
 * them into game actions. Takeover events are logged and passed on to optional static delegates.
 * Store query results replace MunerisManager's price table. Purchase results split into complete,
 * fail and cancel paths, and each path logs an analytics event. Product messages grant rewards,
 * and push registrations upload their token through MunerisManager. The BannerAdResponse property
 * holds the current banner, which MunerisManager reads to show, hide or remove it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Muneris;
using Muneris.VirtualStore;
using Muneris.BannerAd;
using Muneris.AppVersionCheck;
using Muneris.PushNotification;

public class MunerisCallback :
	IMunerisCallback,
	Muneris.Takeover.ITakeoverCallback,
	IPurchaseStatusCallback,
	IPushNotificationCallback,
	ITextMessageCallback,
	Muneris.VirtualStore.IProductMessageCallback,
	Muneris.BannerAd.IBannerAdCallback,
	Muneris.AppVersionCheck.IAppVersionCheckCallback,
	Muneris.PushNotification.IPushMessageCallback,
	Muneris.VirtualStore.IVirtualStoreCallback
{	
	/// <summary>
	/// The takeover delegates are static, so all instances share one subscriber list. When a field
	/// is null, its handler only logs.
	/// </summary>
	public delegate void OnTakeoverRequestStartCallback(string eventName);
	public static OnTakeoverRequestStartCallback onTakeoverRequestStartCallback;
	
	public delegate void OnTakeoverLoadedCallback(string eventName);
	public static OnTakeoverLoadedCallback onTakeoverLoadedCallback;
	
	public delegate void OnTakeoverDismissCallback(string eventName);
	public static OnTakeoverDismissCallback onTakeoverDismissCallback;
	
	public delegate void OnTakeoverFailCallback(string eventName);
	public static OnTakeoverFailCallback onTakeoverFailCallback;
	
	public delegate void OnTakeoveRequestEndCallback(string eventName);
	public static OnTakeoveRequestEndCallback onTakeoveRequestEndCallback;
	
	/// <summary>
	/// Invoked at the end of OnProductPackagesQuery, after IapProductDict has been replaced, so
	/// subscribers read the new prices.
	/// </summary>
	public delegate void OnProductPackagesQueryCallback();
	public static OnProductPackagesQueryCallback onProductPackagesQueryCallback;
	
	/// <summary>
	/// Set by OnBannerAdLoad and cleared by the dismiss and fail handlers and by
	/// MunerisManager.RemoveBannerAds. While it is null, MunerisManager.ShowBannerAds reports the
	/// ad zone instead of showing a view.
	/// </summary>
	public BannerAdResponse BannerAdResponse
	{
		get;
		set;
	}

	public void OnTakeoverRequestStart( Muneris.Takeover.TakeoverEvent takeoverEvent )
	{
		Debug.Log("The TakeOver started " + takeoverEvent.Event);
		
		if(onTakeoverRequestStartCallback != null)
		{
			onTakeoverRequestStartCallback(takeoverEvent.Event);
		}
	}
	
	public void OnTakeoverLoaded( Muneris.Takeover.TakeoverEvent takeoverEvent )
	{
		Debug.Log("The TakeOver loaded " + takeoverEvent.Event);
		
		if(onTakeoverLoadedCallback != null)
		{
			onTakeoverLoadedCallback(takeoverEvent.Event);
		}
	}
	
	public void OnTakeoverDismiss (Muneris.Takeover.TakeoverEvent takeoverEvent)
	{
		Debug.Log("The TakeOver closed " + takeoverEvent.Event);
		
		// Dismiss is the only takeover event here that hides the loading indicator.
		PopupManager.HideLoadingFlower();
		
		if(onTakeoverDismissCallback != null)
		{
			onTakeoverDismissCallback(takeoverEvent.Event);
		}
	}
	
	public void OnTakeoverFail( Muneris.Takeover.TakeoverEvent takeoverEvent, Muneris.Takeover.TakeoverException  exception )
	{
		Debug.Log("The TakeOver load failed " + takeoverEvent.Event);
		
		if(onTakeoverFailCallback != null)
		{
			onTakeoverFailCallback(takeoverEvent.Event);
		}
	}
	
	public void OnTakeoveRequestEnd( Muneris.Takeover.TakeoverEvent takeoverEvent )
	{
		Debug.Log("The TakeOver is ending");
		
		if(onTakeoveRequestEndCallback != null)
		{
			onTakeoveRequestEndCallback(takeoverEvent.Event);
		}
	}
	
	public void OnProductsQuery (List<Product> products, VirtualStoreException exception)
	{
		Debug.Log("OnProductsQuery start");
		for(int i = 0; i < products.Count; i++)
		{
			Debug.Log("Product " + i + " :" + products[i].Name);
		}
	}
	
	public void OnProductPackagesQuery (List<ProductPackage> productPackages, VirtualStoreException exception)
	{
		Debug.Log("OnProductPackagesQuery start");
		// Maps each PackageId to a display price. The finished map replaces
		// MunerisManager.IapProductDict as a whole rather than merging into it.
		Dictionary<String, String> productIdItemPriceMapping = new Dictionary<string, string>();
		
		for(int i = 0; i < productPackages.Count; i++)
		{
			Debug.Log("Product id :"+productPackages[i].PackageId);
			if(productPackages[i].AppStoreInfo == null)
				Debug.Log("AppStoreInfo is null!!!");
			// Prefers the store's localized price string. Without AppStoreInfo it falls back to
			// "US " plus Price, so a Price of 0.99 gives "US 0.99".
			String productPrice = productPackages[i].AppStoreInfo != null ? productPackages[i].AppStoreInfo.LocalPriceWithCurrency : "US " + productPackages[i].Price;
			Debug.Log("Product Price :" + productPrice);
			// Dictionary.Add throws ArgumentException when two packages share a PackageId, which
			// ends the loop before the map is stored.
			productIdItemPriceMapping.Add(productPackages[i].PackageId, productPrice);
		}
		
		MunerisManager.SharedManager.IapProductDict = productIdItemPriceMapping;
		
		onProductPackagesQueryCallback();
	}
	
	public void OnProductPackagePurchase (ProductPackage productPackage, VirtualStoreException exception)
	{
		// The exact type comparison means only VirtualStorePurchaseCancelledException itself
		// counts as a cancel. Any other non-null exception, subclasses included, takes the fail
		// path, and null means success.
		if( exception != null && exception.GetType() == typeof(VirtualStorePurchaseCancelledException) )
		{
			OnProductPurchaseCancel(productPackage);
		}
		else if(exception != null)
		{
			OnProductPurchaseFail(productPackage, exception);
		}
		else
		{
			OnProductPurchaseComplete(productPackage);
		}
	}

	/// <summary>
	/// Deferred and restored purchases are accepted but trigger nothing.
	/// </summary>
	public void OnProductPackageDefer (ProductPackage productPackage, VirtualStoreException exception)
	{}
	
	public void OnProductPackageRestore (List<ProductPackage> productPackages, VirtualStoreException exception)
	{}
	
	public void OnProductPurchaseComplete(ProductPackage productPackage)
	{
		Log.Debug("Success Purchase package: " + productPackage.PackageId);
		
		// Each purchase outcome reports one analytics event with the package id under the
		// "Package" key.
		Hashtable fp = new Hashtable();
			fp["Package"] = productPackage.PackageId;
		
			MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.In_App_Purchase_Success, fp);
	}
	
	public void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e)
	{
		Log.Debug("Failed to purchase package: " + e.Message.ToString());
		
		PopupManager.HideLoadingFlower();

		Hashtable fp = new Hashtable();
		
		fp["Package"] = productPackage.PackageId;
		
		MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.In_App_Purchase_Failed, fp);
	}
	
	public void OnProductPurchaseCancel(ProductPackage productPackage)
	{
		Log.Debug("Cancelled to purchase package: " + productPackage.PackageId);
		PopupManager.HideLoadingFlower();

		Hashtable fp = new Hashtable();
		
		fp["Package"] = productPackage.PackageId;
		
		MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.In_App_Purchase_Cancelled, fp);
	}

	public void OnBannerAdInit (Muneris.BannerAd.BannerAdEvent bannerAdEvent)
	{
		Log.Debug("Init Ad Dismiss");
	}
	
	public void OnBannerAdLoad (Muneris.BannerAd.BannerAdEvent bannerAdEvent,Muneris.BannerAd.BannerAdResponse bannerAdResponse)
	{
		Log.Debug("Loaded Banner Ad");
		BannerAdResponse = bannerAdResponse;
	}

	public void OnBannerAdDismiss (Muneris.BannerAd.BannerAdEvent bannerAdEvent)
	{
		Log.Debug("Banner Ad Dismiss");
		if (BannerAdResponse!=null)
		{
			// Removes the native view before dropping the reference, so the next ShowBannerAds
			// reports the ad zone again.
			BannerAdResponse.BannerAdView.Remove();
			BannerAdResponse = null;
		}
	}
	
	public void OnBannerAdFail (Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.BannerAd.BannerAdException e)
	{
		Log.Debug("Show Banner Ad fail");
		if (BannerAdResponse!=null)
		{
			BannerAdResponse.BannerAdView.Remove();
			BannerAdResponse = null;
		}
	}
	
	public void OnNewVersionAvailable (NewAppVersion newAppVersion)
	{
		Log.Debug("OnNewVersionAvailable New Version received");
		if(newAppVersion != null)
		{
			Log.Debug("OnNewVersionAvailable Add the new app version to MunerisManager");
			// Read back through MunerisManager.GetNewAppVersion. A null version leaves the stored
			// one unchanged.
			MunerisManager.SharedManager.SetNewAppVersion(newAppVersion);
		}
	}

	public void OnGooglePushRegister (string registrationId, GooglePushRegistrationException e)
	{
		if(registrationId != null)
		{	
			Log.Debug("Get Registration ID!!!!!");
			Log.Debug(registrationId);
			Log.Debug("Get Registration ID!!!!!");
			
			// Tagged "android" here and "iOS" in the Apple handler, with the current
			// Globals.langCode. A null id skips the upload.
			MunerisManager.SharedManager.UploadPushToken("android", registrationId, Globals.langCode);
		}
	}
	
	public void OnGooglePushUnregister (string registrationId, GooglePushRegistrationException e)
	{}
	
	public void OnApplePushRegister (string registrationId, ApplePushRegistrationException e)
	{
		if(registrationId != null)
		{
			
			Log.Debug("Get Registration ID!!!!!");
			Log.Debug(registrationId);
			Log.Debug("Get Registration ID!!!!!");
			
			MunerisManager.SharedManager.UploadPushToken("iOS", registrationId, Globals.langCode);

		}
	}
	
	public void OnPushMessageReceive (Muneris.PushNotification.PushMessage pushMessage)
	{
		Log.Debug("Push Message Receive!!!!: " + pushMessage.ToString());
	}
	
	public void OnTextMessageReceive (Muneris.TextMessage textMessage)
	{
		Log.Debug("Text Message Receive !!!!: " + textMessage.ToString());
	}
	
	public void OnProductMessageReceive(Muneris.VirtualStore.ProductMessage productMessage)
	{
		// Each bundle becomes one reward popup, or an immediate claim in INITDB. A null bundle
		// list does nothing.
		IEnumerable<ProductPackageBundle> productPackages = productMessage.ProductPackageBundles;
		if(productPackages != null)
		{
			foreach (ProductPackageBundle productPackageBundle in productPackages)
			{
				Product product = productPackageBundle.Product;
				Log.Debug("OnProductMessageReceive Qty: " + productPackageBundle.Quantity + " ToString: " + product.ToString());
			
			    string msgSource = productMessage.Source;
				int msgQuantity = (int)productPackageBundle.Quantity;
				string productId = product.ProductId;
				string productDescription = product.Description;
				// Names the IAPPackageIds member whose value equals the quantity, taken before any
				// bonus below; a bundle of 100 names member 100. Enum.GetName returns null when no
				// member matches.
				String packageId = System.Enum.GetName(typeof(IAPPopup.IAPPackageIds), msgQuantity);
				
				if(msgSource.Equals("iap"))
				{
					// The first IAP purchase doubles the quantity, so 100 becomes 200. Later
					// purchases add the feature's discount as a percentage: 100 with discount 20
					// gives (int)(100 × 1.2) = 120, truncated.
					if(Globals.isIAP == false)
					{
						msgQuantity *= 2;
					}
					else
					{
						Feature iapFeature = Features.GetFeatureOfIAPPackageId(packageId);
						if(iapFeature != null)
						{
							msgQuantity = (int)(msgQuantity * (1.0d + (double)iapFeature.discount * 0.01));
						}
					}
					
					// Builds a comma-separated record: "a" then "b" gives "a,b". Both null and
					// empty start a new record.
					if(Globals.iapRecord == null || Globals.iapRecord.Equals(String.Empty))
					{
						Globals.iapRecord = packageId;
					}
					else
					{
						Globals.iapRecord += "," + packageId;
					}
					
					// The flag is set after the bonus is chosen. In a message with several IAP
					// bundles, only the first is doubled and the rest take the discount path.
					if(Globals.isIAP == false) 
					{
						Globals.isIAP = true;
						Globals.mainPlayer.Save();
					}
				}
				
				// Only the field matching the product id is filled below. An unmatched id keeps
				// just the constructor's values.
				Reward reward = new Reward(999, -1, 0, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes]));

				if(productId.ToLowerInvariant().Equals(("gem")))
				{
					reward.gems = msgQuantity;
				}
				else if(productId.ToLowerInvariant().Equals(("coin")))
				{	
					reward.coins = msgQuantity;	
				}
				else if(productId.ToLowerInvariant().Equals(("level")))
				{	
					// Grants exactly the experience needed to reach Level + quantity. At level 3
					// with quantity 2, expTable[5] = 500 and Exp 320 give 180.
					int levelExp = ExpTable.expTable[Globals.mainPlayer.Level + msgQuantity] - Globals.mainPlayer.Exp;
					reward.exp = levelExp;
				}
				else if (productId.ToLowerInvariant().Equals(("flirtexp")))
				{
					// Leaves the whole method, so bundles after a flirtexp bundle are skipped,
					// although the IAP bookkeeping above has already run.
					return;
				}
					
				if(reward != null)
				{
					// The INITDB scene has no popup UI, so the reward is claimed at once without a popup.
					if(Application.loadedLevel != (int)Scenes.INITDB)
					{
						PopupManager.HideLoadingFlower();
						
						// Console messages use the fixed "Remote credit" title. Other sources use
						// a non-empty product description, otherwise the popup's default text.
						if(msgSource.Equals("console"))
						{
							Debug.Log("Remote credit RewardPopup");
							PopupManager.ShowRewardPopup(reward, "Remote credit", true);
						}
						else
						{
							if(productDescription != null && !productDescription.Equals(string.Empty))
							{
								PopupManager.ShowRewardPopup(reward, productDescription, true);
							}
							else
							{
								PopupManager.ShowRewardPopup(reward, true);
							}
						}
					}
					else
					{
						Log.Debug("Receive Product Message when initDB");
						reward.claim();
					}
				}
			}
		}
	}
}
