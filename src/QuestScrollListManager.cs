/*
 * Builds a horizontal list of quest cards, one per current quest, spaced 430 units apart. It
 * drives the list with spring animations and arrow buttons. LoadQuests sets the left scroll limit
 * in xPos and the right arrow threshold. Update shows or hides each arrow from the list's current
 * x. The arrow buttons move the list one card from the centred child, limited to the valid range.
 */
using UnityEngine;
using System.Collections;

public class QuestScrollListManager : MonoBehaviour {
	
	/// <summary>
	/// After LoadQuests runs, this holds the leftmost allowed list x, which is 430 minus 430 for
	/// each quest. For example, three quests give -860.
	/// </summary>
	private float xPos;
	private UICenterOnChild itemCenter;
	
	private Transform cachedTrans;
	
	public GameObject leftArrow;
	public GameObject rightArrow;
	/// <summary>
	/// The list x below which the last card counts as reached. LoadQuests recomputes it.
	/// </summary>
	private float rightThreshold = -845;
	
	private void Start()
	{
		
		// Update reads this cached transform, so Start must run before Update.
		cachedTrans = transform;
	}
	
	public void LoadQuests()
	{
		int cCount = transform.childCount;
		// Children are destroyed from the last index down, so the remaining indices stay valid
		// during the loop.
		for(int i = cCount -1;i>=0;i--){
			Destroy(transform.GetChild(i).gameObject);
		}

		xPos = 430;
		for(int i = 0; i < Quests.currentQuests.Count; i++)
		{
			GameObject go = Instantiate(Resources.Load("QuestItem") as GameObject);
			go.name = "QuestItem"+(i + 1);
			go.transform.parent = this.transform;
			
			go.GetComponent<QuestItem>().quest = Quests.currentQuests[i];
			// The quest is continued before Refresh so that the card shows its current state.
			go.GetComponent<QuestItem>().quest.ContinueQuest();
			go.GetComponent<QuestItem>().Refresh();
			
			go.transform.localPosition = new Vector3(430 * i, 0, 0);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			xPos -= 430;
		}
		
		// For three quests this is -860 + 20 = -840, so the right arrow hides once the last card
		// is within 20 units of centre.
		rightThreshold = -430 * (Quests.currentQuests.Count -1 ) + 20;

		// The first time the player sees the list, it scrolls once to the last card. The player
		// flag stops this from happening again.
		if(!Globals.mainPlayer.ScrolledQuest)
		{
			Globals.mainPlayer.ScrolledQuest = true;
			StartCoroutine(DelayedStart());
		}
	}

	IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(0.5f);

		SpringPanel.Begin(gameObject, new Vector3(-430 * (Quests.currentQuests.Count-1), 0, 0), 2.5f);
	}
	void Update () 
	{
		Vector3 pos = cachedTrans.localPosition;
	
		// The left arrow hides while the first card is within 20 units of centre.
		if(pos.x > -20){
			if(leftArrow.activeSelf){
				leftArrow.SetActive(false);
			}
		}else{
			if(!leftArrow.activeSelf){
				leftArrow.SetActive(true);
			}
		}
		
		
		
		if(cachedTrans.localPosition.x < rightThreshold)
		{ 
			if(rightArrow.activeSelf){
				rightArrow.SetActive(false);
			}
		}
		else{
			if(!rightArrow.activeSelf){
				rightArrow.SetActive(true);
			}
		}
		
		
		
	}

	private void LeftPressed(){
		relativeItem(-1);
	}
	
	private void RightPressed(){
		relativeItem(1);
	}
	#region some ugly thing

	/// <summary>
	/// Moves by a number of cards from the centred card. For example, with three quests, centred
	/// card x 430 and position 1, the target is -430 - 430 = -860. That target is then limited to
	/// between xPos and 0.
	/// </summary>
	public void relativeItem(int position) 
	{
		itemCenter = GetComponent<UICenterOnChild>();
		itemCenter.Recenter();
		float targetX = - itemCenter.centeredObject.transform.localPosition.x - 430 * position ;
		targetX = Mathf.Max( Mathf.Min(0, targetX) , xPos);
		SpringPanel.Begin(gameObject, new Vector3(targetX, 0, 0), 5);
	}
	#endregion
}
