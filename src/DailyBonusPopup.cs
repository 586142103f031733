/*
 * Fills one box per entry in boxes with that day's reward, and refuses to close until canClose is
 * set.
 */
using UnityEngine;

public class DailyBonusPopup : Popup {

	public bool canClose = false;
	public DailyBonusBox[] boxes = new DailyBonusBox[1];

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}	
	
	public override void Show()
	{
		base.Show ();

		for(int i = 0; i < this.boxes.Length; i++)
		{
			// Box i shows the reward of day i+1, so the first box is day 1.
			this.boxes[i].Set(DailyBonus.getRewardOfDay(i+1));
		}
	}

	public override void SilentHide ()
	{
		base.SilentHide ();
	}

	public override void Hide ()
	{
		Debug.Log ("Called hide");

		// Back presses also go through Hide, so they are blocked too.
		if(!canClose)
		{
			Debug.Log ("cannot hide");
			return;
		}

		base.Hide ();
	}
	
	public override void OnBackPressed()
	{
		this.Hide ();
	}
}
