using UnityEngine;

/// <summary>
/// Asks whether to leave the current boyfriend; tick leaves him, cross keeps him.
/// </summary>
public class ThrowBoyfriendPopup : Popup
{
	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public void TickPressed()
	{
		// -1 is no boyfriend, as a new player has.
		Globals.mainPlayer.CurrentBoyfriendId = -1;
		Globals.mainPlayer.Save();
		this.Hide ();
	}

	public void CrossPressed()
	{
		this.Hide ();
	}
}
