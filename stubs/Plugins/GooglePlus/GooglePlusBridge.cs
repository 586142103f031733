// Stand-in for the Google+ Java bridge that GooglePlusManager reaches through AndroidJavaClass (the host registers it
// under GooglePlusManager.GooglePlusBridgeClass). It answers as the Java side would, by SendMessage to the
// GooglePlusManager object, for the account that GOOGLE_PLUS_ACCOUNT gives as JSON:
// {"id": "...", "displayName": "...", "profilePicURL": "...", "friends": ["<id>", ...]}. With no account, sign-in is cancelled.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public static class GooglePlusBridge
{
	static string signedInId;

	public static void signIn()
	{
		JsonObject account = Account();
		if (account == null) {
			Answer("onGooglePlusSignInCancelled", null);
			return;
		}
		signedInId = (string)account["id"];
		Answer("onGooglePlusSignIn", new JsonObject { ["id"] = signedInId }.ToJsonString());
	}

	// An empty answer: no error.
	public static void signOut()
	{
		signedInId = null;
		Answer("onGooglePlusSignOut", string.Empty);
	}

	public static bool isSignedIn()
	{
		JsonObject account = Account();
		return account != null && signedInId == (string)account["id"];
	}

	public static void getProfile()
	{
		JsonObject account = Account();
		string id = (string)account["id"];
		JsonObject profile = new JsonObject {
			["id"] = id,
			["socialNetworkId"] = id,
			["displayName"] = (string)account["displayName"],
			["profilePicURL"] = (string)account["profilePicURL"] ?? "https://plus.google.com/s2/photos/profile/" + id + "?sz=100"
		};
		Answer("onGooglePlusGetProfile", profile.ToJsonString());
	}

	public static void getFriends()
	{
		JsonArray friends = new JsonArray();
		JsonNode listed = Account()["friends"];
		if (listed != null)
			foreach (JsonNode friend in listed.AsArray())
				friends.Add(new JsonObject { ["id"] = (string)friend });
		Answer("onGooglePlusGetFriends", new JsonObject { ["friendList"] = friends }.ToJsonString());
	}

	// Shared when the photo file is there.
	public static void sharePhotos(string fileURL)
	{
		string path = fileURL.StartsWith("file://") ? new Uri(fileURL).LocalPath : fileURL;
		Answer(File.Exists(path) ? "onGooglePlusSharePhoto" : "onGooglePlusSharePhotoFailed", null);
	}

	static JsonObject Account()
	{
		string account = Environment.GetEnvironmentVariable("GOOGLE_PLUS_ACCOUNT");
		return string.IsNullOrEmpty(account) ? null : JsonNode.Parse(account).AsObject();
	}

	static void Answer(string method, string text)
	{
		GameObject.Find("GooglePlusManager").SendMessage(method, text);
	}
}
