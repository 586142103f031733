using UnityEngine;

/// <summary>
/// Tells the player how signing in to a social network went; an error shows the error icon.
/// </summary>
public class SocialStatePopup : Popup
{
	public SocialNetwork.Type type;
	public string message;
	public bool isError;

	public UISysFontLabel labelTitle;
	public UISysFontLabel labelMessage;
	public GameObject errorIcon;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		// The network names as the sign-in messages write them.
		switch(this.type)
		{
		case SocialNetwork.Type.Facebook:
			this.labelTitle.Text = "Facebook";
			break;
		case SocialNetwork.Type.GooglePlus:
			this.labelTitle.Text = "Google+";
			break;
		case SocialNetwork.Type.Twitter:
			this.labelTitle.Text = "Twitter";
			break;
		default:
			this.labelTitle.Text = string.Empty;
			break;
		}
		this.labelMessage.Text = this.message;
		this.errorIcon.SetActive(this.isError);
		base.Show ();
	}

}
