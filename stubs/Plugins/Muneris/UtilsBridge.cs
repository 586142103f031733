// Stand-in for the Muneris utils Java bridge that UtilsHelper reaches through AndroidJavaClass (the host registers it
// under UtilsHelper.UtilsBridgeClass): external storage, the media scanner, unzipping and the device language.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static class UtilsBridge
{
	// Stand-in only: the file names handed to the media scanner, in order.
	public static readonly List<string> Scanned = new List<string>();

	public static string getExternalStoragePath()
	{
		return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "ExternalStorage")).FullName;
	}

	public static void scanImages(string fileName)
	{
		Scanned.Add(fileName);
	}

	// Nothing in the game names the answer, so the stand-in picks "OnUnzipFinished" with the zip file's path, sent to
	// the callback object when there is one.
	public static void UnzipFile(string zipFile, string location, string callbackObj)
	{
		ZipFile.ExtractToDirectory(zipFile, location, true);
		GameObject callback = GameObject.Find(callbackObj);
		if (callback != null)
			callback.SendMessage("OnUnzipFinished", zipFile);
	}

	// The two-letter language of Application.systemLanguage, with the script tags for Chinese.
	public static string getDeviceLanguage()
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.ChineseSimplified: return "zh-hans";
		case SystemLanguage.ChineseTraditional: return "zh-hant";
		case SystemLanguage.Chinese: return "zh";
		case SystemLanguage.Japanese: return "ja";
		case SystemLanguage.Korean: return "ko";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.Portuguese: return "pt";
		case SystemLanguage.German: return "de";
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.English: return "en";
		}
		foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			if (culture.EnglishName == Application.systemLanguage.ToString())
				return culture.TwoLetterISOLanguageName;
		return "en";
	}
}
