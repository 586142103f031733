using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opens the game's popups and keeps track of the ones showing, the top one last.
/// Each popup is made from the prefab named after its class, the quest list from "QuestPopup". A
/// popup shown on top covers what is up; one shown otherwise goes under the top popup, so that the
/// next HideLatestPopup leaves it showing.
/// </summary>
public class PopupManager
{
	private static List<Popup> popups = new List<Popup>();

	/// <summary>
	/// Every popup goes silently; its own Hide callbacks are not called.
	/// </summary>
	public static void HideAllPopup()
	{
		Popup[] showing = popups.ToArray();
		popups.Clear();
		for(int i = showing.Length - 1; i >= 0; i--)
		{
			if(showing[i] != null)
			{
				showing[i].SilentHide();
			}
		}
	}

	/// <summary>
	/// Hides the top popup as its own close button does; one that refuses to close stays on top.
	/// </summary>
	public static void HideLatestPopup()
	{
		Popup latest = GetLatestPopup();
		if(latest != null)
		{
			latest.Hide();
		}
	}

	/// <summary>
	/// The popup on top, or null when none is showing.
	/// </summary>
	public static Popup GetLatestPopup()
	{
		popups.RemoveAll(p => p == null);
		return popups.Count > 0 ? popups[popups.Count - 1] : null;
	}

	public static void HideLoadingFlower()
	{
		GameObject flower = GameObject.Find("LoadingFlower");
		if(flower != null)
		{
			flower.SetActive(false);
		}
	}

	/// <summary>
	/// Called by a popup that hides itself, so it leaves the list.
	/// </summary>
	public static void RemovePopup(Popup popup)
	{
		popups.Remove(popup);
	}

	public static void ShowRewardPopup(Reward reward, bool showOnTop)
	{
		ShowRewardPopup(reward, null, showOnTop);
	}

	public static void ShowRewardPopup(Reward reward, string description, bool showOnTop)
	{
		RewardPopup popup = Create<RewardPopup>();
		popup.reward = reward;
		popup.description = description;
		Show(popup, showOnTop);
	}

	public static void ShowDCBannerPopup(string bannerLink, Texture2D texture, bool showOnTop)
	{
		DCBannerPopup popup = Create<DCBannerPopup>();
		popup.bannerLink = bannerLink;
		popup.texture = texture;
		Show(popup, showOnTop);
	}

	public static void ShowQuestCompletePopup(Quest quest, bool showOnTop)
	{
		QuestCompletePopup popup = Create<QuestCompletePopup>();
		popup.quest = quest;
		Show(popup, showOnTop);
	}

	/// <summary>
	/// The quest list; the current quests are drawn first when none are.
	/// </summary>
	public static void ShowQuestPopup()
	{
		if(Quests.currentQuests.Count == 0)
		{
			Quests.RefreshQuestList();
		}
		Popup popup = Create<Popup>("QuestPopup");
		Show(popup, true);
		popup.GetComponentInChildren<QuestScrollListManager>().LoadQuests();
	}

	public static void ShowIAPPopup()
	{
		Show(Create<IAPPopup>(), true);
	}

	public static void ShowQuestSkipPopup(Quest quest, bool showOnTop)
	{
		QuestSkipPopup popup = Create<QuestSkipPopup>();
		popup.quest = quest;
		Show(popup, showOnTop);
	}

	/// <summary>
	/// isNewAccount binds a new social account to the local save; bindDevice binds a restored save
	/// to this device.
	/// </summary>
	public static void ShowRestoreProgressPopup(SocialNetwork.Type type, Hashtable data, bool isNewAccount, bool bindDevice)
	{
		RestoreProgressPopup popup = Create<RestoreProgressPopup>();
		popup.type = type;
		popup.data = data;
		popup.isNewAccount = isNewAccount;
		popup.bindDevice = bindDevice;
		Show(popup, true);
	}

	public static void ShowSocialStatePopup(SocialNetwork.Type type, string msg, bool isError, bool showOnTop)
	{
		SocialStatePopup popup = Create<SocialStatePopup>();
		popup.type = type;
		popup.message = msg;
		popup.isError = isError;
		Show(popup, showOnTop);
	}

	public static void ShowThrowBoyfriendPopup(bool showOnTop)
	{
		Show(Create<ThrowBoyfriendPopup>(), showOnTop);
	}

	public static void ShowDailyBonusPopup()
	{
		Show(Create<DailyBonusPopup>(), true);
	}

	public static void ShowDealPopup(Shop shop)
	{
		DealPopup popup = Create<DealPopup>();
		popup.setShop(shop);
		Show(popup, true);
	}

	public static void ShowDailyVideoPopup()
	{
		Show(Create<DailyVideoPopup>(), true);
	}

	public static void ShowDetectDiffDevicePopup(Hashtable serverData)
	{
		DetectDiffDevicePopup popup = Create<DetectDiffDevicePopup>();
		popup.serverData = serverData;
		Show(popup, true);
	}

	public static void ShowDetectExistingUserPopup(SocialNetwork.Type type, Hashtable userInfo)
	{
		DetectExistingUserPopup popup = Create<DetectExistingUserPopup>();
		popup.type = type;
		popup.userInfo = userInfo;
		Show(popup, true);
	}

	public static void ShowDetectNewUserPopup(SocialNetwork.Type type, Hashtable socialInfo)
	{
		DetectNewUserPopup popup = Create<DetectNewUserPopup>();
		popup.type = type;
		popup.socialInfo = socialInfo;
		Show(popup, true);
	}

	public static void ShowDLCBetweenPopup(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		DLCBetweenPopup popup = Create<DLCBetweenPopup>();
		popup.isBoundedByLevel = isBoundedByLevel;
		popup.toDlcId = toDlcId;
		popup.maxSize = maxSize;
		Show(popup, true);
	}

	public static void ShowDLCCompletePopup(DLCCompletePopup.OnDLCCompletePopupOKClicked ok)
	{
		DLCCompletePopup popup = Create<DLCCompletePopup>();
		popup.ok = ok;
		Show(popup, true);
	}

	private static T Create<T>() where T : Popup
	{
		return Create<T>(typeof(T).Name);
	}

	private static T Create<T>(string prefab) where T : Popup
	{
		GameObject go = GameObject.Instantiate(Resources.Load(prefab)) as GameObject;
		go.name = prefab;
		return go.GetComponent<T>();
	}

	private static void Show(Popup popup, bool showOnTop)
	{
		popups.RemoveAll(p => p == null);
		if(showOnTop || popups.Count == 0)
		{
			popups.Add(popup);
		}
		else
		{
			popups.Insert(popups.Count - 1, popup);
		}
		popup.Show();
	}
}
