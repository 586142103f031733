using UnityEngine;

/// <summary>
/// Shows an event banner; tapping it opens the banner's link.
/// </summary>
public class DCBannerPopup : Popup
{
	public string bannerLink;
	public Texture2D texture;

	public UITexture bannerTexture;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		this.bannerTexture.mainTexture = this.texture;
		base.Show ();
	}

	public void BannerPressed()
	{
		Application.OpenURL(this.bannerLink);
	}
}
