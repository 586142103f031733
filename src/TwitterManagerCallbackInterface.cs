using System;
using System.Collections;

/// <summary>
/// Told by TwitterManager about login, logout, profiles, friend ids, photo uploads and account conflicts.
/// </summary>
public interface TwitterManagerCallbackInterface
{
	void OnTwitterManagerLogout();
	void OnTwitterManagerError(Exception e);
	void OnTwitterManagerGetUserProfile(ArrayList userInfos);
	void OnTwitterManagerGetFriendIds(ArrayList friendIds);
	void OnTwitterManagerLoginFailed();
	void OnTwitterManagerLogin(string userId);
	void OnTwitterManagerUploadPhoto();
	void OnTwitterManagerUploadPhotoError(string error);
	void OnTwitterManagerNewUserError(Hashtable socialInfo);
	void OnTwitterManagerExistingUserError(Hashtable existingUserInfo);
}
