using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows what a reward grants, with a description when one is given; closing it claims the reward
/// once.
/// </summary>
public class RewardPopup : Popup
{
	public Reward reward;
	public string description;

	public UILabel labelCoins;
	public UILabel labelGems;
	public UILabel labelExp;
	public UISysFontLabel labelItems;
	public UISysFontLabel labelDesc;

	private bool claimed = false;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		base.Show ();

		this.labelCoins.text = "" + this.reward.coins;
		this.labelGems.text = "" + this.reward.gems;
		this.labelExp.text = "" + this.reward.exp;

		List<string> names = Items.stringToItemList(this.reward.itemIds).ConvertAll(item => item.itemName);
		this.labelItems.Text = string.Join(", ", names);

		// Without a description the label is hidden.
		this.labelDesc.gameObject.SetActive(!string.IsNullOrEmpty(this.description));
		this.labelDesc.Text = this.description;
	}

	public override void Hide()
	{
		this.Claim ();
		base.Hide ();
	}

	public override void SilentHide()
	{
		this.Claim ();
		base.SilentHide ();
	}

	private void Claim()
	{
		if(this.claimed)
		{
			return;
		}
		this.claimed = true;
		this.reward.claim();
	}
}
