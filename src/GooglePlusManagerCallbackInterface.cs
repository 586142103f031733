using System;
using System.Collections;

/// <summary>
/// Told by GooglePlusManager about sign-in, sign-out, friends, photo shares and account conflicts.
/// </summary>
public interface GooglePlusManagerCallbackInterface
{
	void OnGooglePlusManagerSignOut(Hashtable errorObj);
	void OnGooglePlusManagerError(Exception e);
	void OnGooglePlusManagerSignIn(string userId);
	void OnGooglePlusManagerSignInCancelled();
	void OnGooglePlusManagerSignInFailed(Hashtable errorObj);
	void OnGooglePlusManagerGetFriends(ArrayList friendList);
	void OnGooglePlusManagerSharePhoto();
	void OnGooglePlusManagerSharePhotoFailed();
	void OnGooglePlusManagerNewUserError(Hashtable socialInfo);
	void OnGooglePlusManagerExistingUserError(Hashtable existingUserInfo);
}
