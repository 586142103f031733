using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Opens the game's popups and keeps track of the ones showing.
/// </summary>
public class PopupManager
{
	public static void HideAllPopup()
	{
		throw new NotImplementedException();
	}

	public static void HideLatestPopup()
	{
		throw new NotImplementedException();
	}

	public static void HideLoadingFlower()
	{
		throw new NotImplementedException();
	}

	public static void ShowRewardPopup(Reward reward, bool b)
	{
		throw new NotImplementedException();
	}

	public static void ShowRewardPopup(Reward reward, string description, bool b)
	{
		throw new NotImplementedException();
	}

	public static void ShowDCBannerPopup(string bannerLink, Texture2D texture, bool b)
	{
		throw new NotImplementedException();
	}

	public static void ShowQuestCompletePopup(Quest quest, bool b)
	{
		throw new NotImplementedException();
	}

	public static void ShowQuestSkipPopup(Quest quest, bool b)
	{
		throw new NotImplementedException();
	}

	public static void ShowRestoreProgressPopup(SocialNetwork.Type type, Hashtable data, bool b1, bool b2)
	{
		throw new NotImplementedException();
	}

	public static void ShowSocialStatePopup(SocialNetwork.Type type, string msg, bool b1, bool b2)
	{
		throw new NotImplementedException();
	}

	public static void ShowThrowBoyfriendPopup(bool b)
	{
		throw new NotImplementedException();
	}
}
