/*
 * Shows a confirmation with two optional listeners. Hide always fires cancel, and TickPressed
 * hides first, so a tick fires cancel and then ok, while back and other closes fire cancel alone.
 */
using UnityEngine;

public class DLCCompletePopup : Popup 
{
	#region Delegate Callback

	public delegate void OnDLCCompletePopupCancelClicked();
	
	public OnDLCCompletePopupCancelClicked cancel;

	public delegate void OnDLCCompletePopupOKClicked();
	
	public OnDLCCompletePopupOKClicked ok;
	
	#endregion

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
		if(this.cancel != null)
		{
			this.cancel();
		}
	}
	
	public override void SilentHide()
	{
		base.SilentHide ();	
	}
	
	public override void OnBackPressed()
	{
		base.OnBackPressed ();
	}

	public void TickPressed()
	{
		this.Hide ();
		if(this.ok != null)
		{
			this.ok();
		}
	}
}
