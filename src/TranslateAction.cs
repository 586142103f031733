/// <summary>
/// How a popup moves in when it is shown.
/// </summary>
public enum TranslateAction
{
	RIGHT2CENTER
}
