/// <summary>
/// Languages the device can report (UtilsHelper.GetDeviceLanguage).
/// </summary>
public enum LanguageCode
{
	EN,
	ZH_CN,
	ZH_TW,
	JA,
	KO,
	IT,
	FR,
	PT,
	DE,
	ES
}
