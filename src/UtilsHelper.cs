/*
 * Static helpers for the Android bridge plus pure helpers for NGUI sizing and version strings.
 * Each bridge method builds a new AndroidJavaClass from the class name in the constant and calls
 * one static Java method on it, so these methods need the Android runtime. The other methods do no
 * Java calls: one derives a UI size from an aspect ratio, and two split a dotted bundle version
 * string.
 */
using UnityEngine;


public class UtilsHelper
{
	public const string UtilsBridgeClass = "muneris.unity.androidbridge.utils.UtilsBridge";

	public static string GetWriteableDirectory()
	{	
		AndroidJavaClass pluginClass = new AndroidJavaClass(UtilsHelper.UtilsBridgeClass);
		return pluginClass.CallStatic<string>("getExternalStoragePath");
	}

	public static void RefreshDirectoryWithFileName(string fileName)
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass(UtilsHelper.UtilsBridgeClass);
		pluginClass.CallStatic("scanImages", new object[]{fileName});
	}	
	
	public static void UnzipFile(string zipFile, string location, string callbackObj)
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass(UtilsHelper.UtilsBridgeClass);
		pluginClass.CallStatic("UnzipFile", new object[]{zipFile,location,callbackObj});
		
	}

	public static LanguageCode GetDeviceLanguage()
	{
		string language = string.Empty;
		AndroidJavaClass pluginClass = new AndroidJavaClass(UtilsHelper.UtilsBridgeClass);
		language = pluginClass.CallStatic<string>("getDeviceLanguage");
		Log.Debug("Device Language is: " + language);
		
		// Lowercasing makes matching case-insensitive. "ch" or "zh-hans" map to ZH_CN, "zh" or
		// "zh-hant" map to ZH_TW, and any code not listed, such as "ru", falls through to EN.
		language = language.ToLowerInvariant();
		
		if(language.Equals("ch") || language.Equals("zh-hans"))
		{
			return LanguageCode.ZH_CN;
		}
		else if(language.Equals("zh") || language.Equals("zh-hant"))
		{
			return LanguageCode.ZH_TW;
		}
		else if(language.Equals("ja"))
		{
			return LanguageCode.JA;	
		}
		else if(language.Equals("ko"))	
		{
			return LanguageCode.KO;	
		}
		else if(language.Equals("it"))
		{
			return LanguageCode.IT;	
		}
		else if(language.Equals("fr"))
		{
			return LanguageCode.FR;	
		}
		else if(language.Equals("pt"))	
		{
			return LanguageCode.PT;	
		}
		else if(language.Equals("de"))	
		{
			return LanguageCode.DE;	
		}
		else if(language.Equals("es"))	
		{
			return LanguageCode.ES;	
		}
		return LanguageCode.EN;
	}

	public static Vector2 GetNGUIAspectRatioFromAspectRatio(Vector2 aspectRatio)
	{
		Vector2 retVal = new Vector2(0f, 0f);
		// Returns (0,0) unless an object with exactly this name is found. Width is kept from
		// manualWidth and height is derived from it, so manualWidth 1024 with aspect (4,3) gives
		// 1024 / 1.333 = 768.
		GameObject root = GameObject.Find("UI Root (2D)");
		if(root != null)
		{
		AspectRatioAdjustment script = root.GetComponent<AspectRatioAdjustment>();
		float manualWidth = script.manualWidth;
		float desiredAspectRatio = aspectRatio.x/aspectRatio.y;		
		float manualHeight = manualWidth/desiredAspectRatio;
		retVal = new Vector2(manualWidth, manualHeight);
		}
		return retVal; 
	}	
	
	
	public static string GetAppVersionFromBundleVersion(string bundleVersion)
	{
		string appVersion = string.Empty;

		// Keeps every part except the last, each followed by a dot, then drops the final dot, so
		// "1.2.3" gives "1.2".
		string[] parts = bundleVersion.Split('.');

		for(int i = 0; i < parts.Length; i++)
		{
			if(i == (parts.Length -1))
			{
				continue;
			}

			
			appVersion += parts[i] + ".";
		}

		appVersion = appVersion.Remove(appVersion.Length - 1);

		return appVersion;
	}

	public static string GetVersionCodeFromBundleVersion(string bundleVersion)
	{
		string versionCode = string.Empty;

		// Only the last dotted part is kept, so "1.2.3" gives "3", and a string with no dots is
		// returned whole.
		string[] parts = bundleVersion.Split('.');

		for(int i = 0; i < parts.Length; i++)
		{
			if(i != (parts.Length -1))
			{
				continue;
			}
			versionCode = parts[i];  
		}

		return versionCode;
	}
}
