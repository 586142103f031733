/*
 * Runs a voting board: vote count, rank, a day/hour/minute/second countdown, a progress bar and up
 * to three tier gift markers. Start blanks the board and launches a countdown that ticks each
 * second. UpdateInformation parses server data into Globals.viewingTopic and then redraws progress
 * and tiers from that shared topic. Tier sprites start grey and are recoloured once the votes
 * reach their threshold.
 */
using UnityEngine;
using System.Collections;

public class VotingInformationBoard : MonoBehaviour {
	
	// Parent Topic
	public Topic topic;
		
	public UISysFontLabel votesTag;
	public UISysFontLabel rankTag;
	public UILabel votesNumber;
	public UILabel rankNumber;
	public UILabel messageNumber;
	
	// Tiers
	public UILabel[] tierNumbers = new UILabel[3];
	public GameObject[] tierSprites = new GameObject[3];
	
	// Time Elements
	public UILabel[] timeRemain = new UILabel[4];
	public UISprite progressSprite;
	public int secondsRemain = 0;
	public int votes = 0;
	public int rank = 0;
	/// <summary>
	/// The bar runs from local x -215 (startCoor) to 220 (endCoor), and tier markers are placed
	/// between these two values.
	/// </summary>
	private float startCoor = -220f + 5f;
	private float endCoor = 440f/2f;
	
	void Start () { 
		reinitialize();
		StartCoroutine(UpdateEverySecond());
	}
	
	public void UpdateInformation(Hashtable ht) 
	{
		StartCoroutine(delayedUpdate(ht));
	}

	public void UpdateCachedInformation()
	{
		votesNumber.text = Globals.viewingTopic.votes.ToString();
		rankNumber.text = Globals.viewingTopic.rank.ToString();
		UpdateProgress();
		UpdateTier();
	}

	IEnumerator delayedUpdate(Hashtable ht)
	{
		// A missing votes or rank value becomes 0. secondsRemain has no such fallback and must be
		// present.
		votes = ht["votes"] == null ? 0 : int.Parse(ht["votes"].ToString());
		rank = ht["rank"] == null ? 0 : int.Parse(ht["rank"].ToString());
		secondsRemain = int.Parse(ht["secondsRemain"].ToString());
		Globals.viewingTopic.votes = votes;
		Globals.viewingTopic.rank = rank;
		UpdateProgress();
		UpdateTier();
		yield return null;
	}
	
	public void UpdateTimeRemain()
	{
		// For example, 90061 seconds gives 01 day, 01 hour, 01 minute and 01 second, because
		// 90061/86400 = 1, 90061/3600 % 24 = 1, 90061/60 % 60 = 1 and 90061 % 60 = 1.
		int remain = secondsRemain;
		timeRemain[0].text = twoDigit(remain / 60 / 60 / 24);
		timeRemain[1].text = twoDigit(remain / 60 / 60 % 24);
		timeRemain[2].text = twoDigit(remain / 60 % 60);
		timeRemain[3].text = twoDigit(remain % 60 % 60);
	}
	
	string twoDigit(int i)
	{
		// Pads single digits only, so 7 becomes "07".
		return i >= 10? i.ToString() : "0" + i;
	}
	
	public void UpdateProgress()
	{
		votesNumber.text = Globals.viewingTopic.votes.ToString();
		rankNumber.text = Globals.viewingTopic.rank.ToString();
		
		Log.Debug("????" + Globals.viewingTopic.votes + "," + Globals.viewingTopic.rank);
		
		
		var tiers = Globals.viewingTopic.getCountTiers();
		// The fill is votes divided by the last tier's threshold, capped at 1. With 150 votes and
		// tiers 50, 100, 200 the fill is 0.75.
		float progress = Mathf.Min(1f, (Globals.viewingTopic.votes * 1.0f) / (tiers[tiers.Count - 1] * 1.0f));
		progressSprite.fillAmount = progress;
		for (int i = 0; i < tiers.Count; ++i)
		{
			tierSprites[i].SetActive(true);
			if (Globals.viewingTopic.votes >= tiers[i])
			{
				Colorize(i);
			}
		}
	}
	public void UpdateTier()
	{
		var tiers = Globals.viewingTopic.getCountTiers();
		for (int i = 0; i < tiers.Count; ++i)
		{
			tierNumbers[i].text = tiers[i].ToString();
			
			Vector3 position = tierNumbers[i].transform.localPosition;
			// InverseLerp turns the tier value into a fraction of the last tier's value, and Lerp
			// places that fraction on the bar. Tier 100 of 200 lands at x 2.5.
			position.x = Mathf.Lerp(startCoor, endCoor, Mathf.InverseLerp(0, tiers[tiers.Count - 1], tiers[i]));
			tierNumbers[i].transform.localPosition = position;
			
			tierSprites[i].transform.localPosition = position;
			// The last tier gets the big gift sprite and a larger background. Earlier tiers get
			// the small gift.
			if (i == tiers.Count - 1)
			{
				string spriteName = "vote_bigGiftG";
				UIImageButton buttonScript = tierSprites[i].GetComponent<UIImageButton>();
				buttonScript.normalSprite = spriteName;
				buttonScript.hoverSprite = spriteName;
				buttonScript.pressedSprite = spriteName;
				Transform background = tierSprites[i].transform.FindChild("Background");
				background.GetComponent<UISprite>().spriteName = spriteName;
				background.localScale = new Vector3(81, 89, 1);
			}
			else
			{
				string spriteName = "vote_smallGiftG";
				UIImageButton buttonScript = tierSprites[i].GetComponent<UIImageButton>();
				buttonScript.normalSprite = spriteName;
				buttonScript.hoverSprite = spriteName;
				buttonScript.pressedSprite = spriteName;
				Transform background = tierSprites[i].transform.FindChild("Background");
				background.GetComponent<UISprite>().spriteName = spriteName;
				background.localScale = new Vector3(57, 62, 1);
			}
			tierSprites[i].SetActive(true);
			// Here only reached tiers that are not yet claimed are recoloured.
			if (Globals.viewingTopic.getTierAt(i).claimed == false && Globals.viewingTopic.votes >= tiers[i])
			{
				Colorize(i);
			}
		}
	}
	public void Colorize(int tier)
	{
		UIImageButton buttonScript = tierSprites[tier].GetComponent<UIImageButton>();
		UISprite backgroundScript = tierSprites[tier].transform.FindChild("Background").GetComponent<UISprite>();

		// Trimming the trailing 'G' turns the grey name into the coloured one, so
		// "vote_smallGiftG" becomes "vote_smallGift". A second call leaves the name unchanged.
		string spriteName = buttonScript.normalSprite.TrimEnd('G');
		buttonScript.hoverSprite = spriteName;
		buttonScript.normalSprite = spriteName;
		buttonScript.pressedSprite = spriteName;
		backgroundScript.spriteName = spriteName;
	}
	
	public void reinitialize() 
	{
		// Setting -1 stops the countdown from ticking until new data supplies a positive value.
		secondsRemain = -1;
		if(timeRemain[0] != null)
		{
			timeRemain[0].text =  "--";
			timeRemain[1].text =  "--";
			timeRemain[2].text =  "--";
			timeRemain[3].text =  "--";		
		}
		votesNumber.text = "--";
		rankNumber.text = "--";

		tierSprites[0].SetActive(false);
		tierSprites[1].SetActive(false);
		tierSprites[2].SetActive(false);
		tierNumbers[0].text = string.Empty;
		tierNumbers[1].text = string.Empty;
		tierNumbers[2].text = string.Empty;
		progressSprite.fillAmount = 0.0f;
		progressSprite.type = UIBasicSprite.Type.Filled;
	}
	
	/// <summary>
	/// Decrements and redraws only while the value is positive. It then waits one second and starts
	/// a fresh coroutine instead of looping.
	/// </summary>
	IEnumerator UpdateEverySecond() {
		if(secondsRemain > 0)
		{
			secondsRemain--;
			UpdateTimeRemain();
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine(UpdateEverySecond());
	}
}
