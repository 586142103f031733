/*
 * Holds the shop it is given, and setShop records a visit to that shop with the tag "Street" on
 * every call, while the Popup overrides only pass through to the base class.
 */
using UnityEngine;

public class DealPopup : Popup
{
	public Shop shop;

	public void setShop(Shop s)
	{
		this.shop = s;
		VisitShop.Visit(s, "Street");
	}

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}	
	
	public override void Show()
	{
		base.Show ();
	}

	public override void Hide()
	{
		base.Hide ();
	}
	
	public override void SilentHide()
	{
		base.SilentHide ();	
	}
	
	public override void OnBackPressed()
	{
		base.OnBackPressed ();
	}
}
