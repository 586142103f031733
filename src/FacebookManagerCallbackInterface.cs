using System;
using System.Collections;

/// <summary>
/// Told by FacebookManager about login, logout, friends, photo uploads and account conflicts.
/// </summary>
public interface FacebookManagerCallbackInterface
{
	void OnFacebookManagerLogout();
	void OnFacebookManagerError(Exception e);
	void OnFacebookManagerGetFriends(ArrayList friendList);
	void OnFacebookManagerLogin(string userId);
	void OnFacebookManagerLoginCancel();
	void OnFacebookManagerUploadPhoto();
	void OnFacebookManagerNewUserError(Hashtable userInfo);
	void OnFacebookManagerExistingUserError(Hashtable existingUserInfo);
}
