/*
 * Builds the closet screen from the player's owned items. It shows a category list holding only
 * categories the player owns a named item in, and an item list for the centered category. A cart
 * row follows the items when a shop stocks those subcategories. DelayedStart waits one frame,
 * wires drag callbacks, stretches the panels for tall screens, builds both lists, scrolls to a
 * worn item and signals the highlighter. Update recenters the category list and reloads items
 * whenever the centered category changes. categoryName records which category is loaded and picks
 * the colour and alpha panels, while yPos records the list's bottom, which limits scrolling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClosetScrollListManager : MonoBehaviour
{
	public GameObject scrollPanelC;

	public GameObject scrollPanelT;

	private UICenterOnChild categoryCenter;

	private UICenterOnChild itemCenter;

	public UIPanelAlphaTweener itemNamePanel;

	public UILabel itemNameLabel;

	public HairColorScrollListManager hcsl;

	public PositionTweener hairColorPanel;

	public PositionTweener alphaPanel;

	public AlphaSetter alphaSetter;

	public PositionTweener bgPosTweener;

	public PositionTweener bkPosTweener;

	public Transform tDown;

	public Transform tUp;

	public Transform tBG;

	private GameObject girl;

	private List<ItemCategory> categoryList = new List<ItemCategory>();

	private string categoryName = string.Empty;

	private bool isZoomingIn;

	public bool isTouchingCategoryIcon;

	private int previousSort;

	private float yPos;

	private bool cancelHide;

	private GameObject prevCategoryCenterObject;

	public GameObject unlockAllButton;

	public GameObject resetDefaultButton;

	private void Start()
	{
		StartCoroutine(DelayedStart());
	}

	private IEnumerator DelayedStart()
	{
		// By the end of the first frame, objects created in other Start methods, such as FEMALE,
		// exist and can be found by name.
		yield return new WaitForEndOfFrame();
		unlockAllButton.SetActive(false);
		resetDefaultButton.SetActive(false);
		girl = GameObject.Find("FEMALE");
		categoryCenter = scrollPanelC.GetComponent<UICenterOnChild>();
		itemCenter = scrollPanelT.GetComponent<UICenterOnChild>();
		UIScrollView categoryScrollView = scrollPanelC.GetComponent<UIScrollView>();
		// Delegate.Combine adds this handler beside any already registered instead of replacing
		// them.
		categoryScrollView.onDragFinished = (UIScrollView.OnDragNotification)Delegate.Combine(categoryScrollView.onDragFinished, new UIScrollView.OnDragNotification(DragCategoryFinished));
		UIScrollView itemScrollView = scrollPanelT.GetComponent<UIScrollView>();
		itemScrollView.onDragFinished = (UIScrollView.OnDragNotification)Delegate.Combine(itemScrollView.onDragFinished, new UIScrollView.OnDragNotification(DragItemFinished));
		// Seeding the previous center keeps Update from treating the starting center as a change.
		prevCategoryCenterObject = categoryCenter.centeredObject;
		AdjustForHigherScreens();
		// LoadCategories must run before LoadItems, which takes categoryList[0] while categoryName
		// is still empty.
		LoadCategories();
		LoadItems();
		focusToWearingItem();
		// The highlighter ignores centering until this message sets its ready flag.
		scrollPanelC.GetComponent<ClothCatagoryHighlighter>().SendMessage("OnShopScrollListInitialized", true);
	}

	public void Update()
	{
		// categoryCenter stays null until DelayedStart has run, so Update does nothing before
		// then.
		if (categoryCenter != null)
		{
			// Recentering each frame snaps the list to its nearest row. It is skipped while
			// isTouchingCategoryIcon is set, and that flag clears once the centered row changes.
			if (!isTouchingCategoryIcon)
			{
				categoryCenter.Recenter();
			}
			GameObject centeredObject = categoryCenter.centeredObject;
			if (centeredObject != prevCategoryCenterObject)
			{
				// DragCategoryFinished reloads only when the row's name differs from categoryName.
				DragCategoryFinished();
				isTouchingCategoryIcon = false;
			}
			prevCategoryCenterObject = centeredObject;
		}
	}

	public void UnlockAllItems()
	{
		UnityEngine.Debug.Log("UnlockAllItems !!!!!!!!");
		for (int i = 0; i < Items.initialItemsList.Count; i++)
		{
			Item item = Items.initialItemsList[i];
			if (item != null)
			{
				bool alreadyOwned = false;
				// Ownership is matched by itemId, not by reference. Items added earlier in this
				// loop are already in owningItems, so a repeated id is added once.
				for (int j = 0; j < Globals.mainPlayer.owningItems.Count; j++)
				{
					Item ownedItem = Globals.mainPlayer.owningItems[j];
					if (ownedItem.itemId == item.itemId)
					{
						alreadyOwned = true;
						break;
					}
				}
				if (!alreadyOwned)
				{
					Globals.mainPlayer.owningItems.Add(item);
					UnityEngine.Debug.Log("Added :" + item.itemName);
				}
			}
		}
		// The item rows are rebuilt before saving so newly added items show at once.
		LoadItems();
		Globals.mainPlayer.Save();
	}

	public void ResetToDefaultOwnItem()
	{
		if (Globals.mainPlayer.owningItems == null)
		{
			UnityEngine.Debug.LogError("Owning Item is null !!");
			return;
		}
		// An empty list is left empty rather than reset to the defaults.
		if (Globals.mainPlayer.owningItems.Count == 0)
		{
			return;
		}
		Globals.mainPlayer.owningItems.Clear();
		// The old list is replaced by a new one parsed from DEFAULT_purchasedItems.
		Globals.mainPlayer.owningItems = Items.stringToItemList(Globals.DEFAULT_purchasedItems);
		LoadItems();
		Globals.mainPlayer.Save();
	}

	public void LoadCategories()
	{
		foreach (ItemCategory category in ItemCategories.allCategories)
		{
			foreach (Item owningItem in Globals.mainPlayer.owningItems)
			{
				if (owningItem == null)
				{
					Log.Error("!?!?!?!?");
					continue;
				}
				if (owningItem.itemName == null)
				{
					Log.Error("item id !?!?!?!? " + owningItem.itemId);
					Log.Error("!?!?!?!? X2");
					continue;
				}
				// A category is kept once any owned item not named "None" falls in one of its
				// subcategories. The break ends the scan after that match, and Contains keeps each
				// category once.
				if (!owningItem.itemName.Equals("None") && category.listOfSubcategories.Contains(ItemSubcategories.getSubcategory(owningItem.subCategoryId)) && !categoryList.Contains(category))
				{
					categoryList.Add(category);
					break;
				}
			}
		}
		for (int i = 0; i < categoryList.Count; i++)
		{
			GameObject row = UnityEngine.Object.Instantiate(Resources.Load("CategoryScrollListItem") as GameObject);
			// The index prefix, as in "2 - Lips", becomes the row name that DragCategoryFinished
			// compares with categoryName.
			row.name = i + " - " + categoryList[i].categoryName;
			row.transform.parent = scrollPanelC.transform;
			row.GetComponent<CategoryScrollListItem>().category = categoryList[i];
			// Rows step 99 units downward, so row 0 sits at y 0 and row 2 at y -198.
			row.transform.localPosition = new Vector3(0f, i * -99f, 0f);
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;
			Log.Debug("category[" + i + "] : " + categoryList[i].categoryName);
		}
	}

	public void LoadItems()
	{
		ItemCategory itemCategory;
		// On the first call categoryName takes the bare category name. Later calls store the
		// centered row's name with its index prefix, and the panel checks use Contains so either
		// form matches.
		if (categoryName.Equals(string.Empty))
		{
			itemCategory = categoryList[0];
			categoryName = itemCategory.categoryName;
		}
		else
		{
			itemCategory = categoryCenter.centeredObject.GetComponent<CategoryScrollListItem>().category;
			categoryName = categoryCenter.centeredObject.name;
		}
		LoadZoom();
		LoadRotate();
		Transform listTransform = scrollPanelT.transform;
		int childCount = listTransform.childCount;
		// Old rows are destroyed from the last child back. Destroy takes effect at frame end, and
		// focus waits before scanning so it sees only the new rows.
		for (int i = childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(listTransform.GetChild(i).gameObject);
		}
		List<ItemSubcategory> listOfSubcategoriesByCategory = ItemCategories.getListOfSubcategoriesByCategory(itemCategory.categoryId);
		// Each row goes 159 units below the last, so three rows sit at 0, -159 and -318. yPos then
		// ends at -477, where the cart is placed and where relativeItem stops scrolling.
		yPos = 0f;
		List<Item> ownedItems = new List<Item>();
		for (int i = 0; i < Globals.mainPlayer.owningItems.Count; i++)
		{
			Item item = Globals.mainPlayer.owningItems[i];
			if (listOfSubcategoriesByCategory.Contains(ItemSubcategories.getSubcategory(item.subCategoryId)))
			{
				ownedItems.Add(item);
			}
		}
		for (int j = 0; j < ownedItems.Count; j++)
		{
			// sortOrder counts from 1.
			AddItemRow(ownedItems[j], j + 1, scrollPanelT, yPos);
			yPos -= 159f;
		}
		List<Shop> shopsWithSubcategories = Shops.GetShopsWithSubcategories(listOfSubcategoriesByCategory);
		// The cart row is added only when at least one shop stocks these subcategories.
		if (shopsWithSubcategories.Count > 0)
		{
			GameObject cart = UnityEngine.Object.Instantiate(Resources.Load("ClosetCart") as GameObject);
			cart.name = "ClosetZCart";
			cart.transform.parent = listTransform;
			cart.GetComponent<ClosetCartItem>().SetShops(shopsWithSubcategories);
			// Without its own UIPanel, the cart's widgets fall under the scroll panel and are
			// clipped with the rows.
			UnityEngine.Object.Destroy(cart.GetComponent<UIPanel>());
			cart.transform.localPosition = new Vector3(0f, yPos, 0f);
			cart.transform.localRotation = Quaternion.identity;
			cart.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		refreshTicks();
		LoadPanels();
		// Unused assets are released a second later, after the destroyed rows are gone.
		StartCoroutine(DelayedUnload());
	}

	/// <summary>
	/// One ClosetItem row under the list at height y; the colour list makes its rows here too.
	/// </summary>
	public void AddItemRow(Item item, int sortOrder, GameObject list, float y)
	{
		GameObject row = UnityEngine.Object.Instantiate(Resources.Load("ClosetItem") as GameObject);
		row.name = item.itemName;
		row.transform.parent = list.transform;
		row.GetComponent<ClosetItem>().item = item;
		row.GetComponent<ClosetItem>().sortOrder = sortOrder;
		// girl is null until DelayedStart has looked it up.
		row.GetComponent<ClosetItem>().AssignFindings(this, list, girl);
		row.transform.localPosition = new Vector3(0f, y, 0f);
		row.transform.localRotation = Quaternion.identity;
		row.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	private IEnumerator DelayedUnload()
	{
		yield return new WaitForSeconds(1f);
		Resources.UnloadUnusedAssets();
	}

	public void LoadZoom()
	{
		// With no centered category, the zoom state is left as it was.
		if (categoryCenter.centeredObject == null)
		{
			return;
		}
		ItemCategory category = categoryCenter.centeredObject.GetComponent<CategoryScrollListItem>().category;
		if (category.willZoom)
		{
			zoomIn();
		}
		else
		{
			zoomOut();
		}
	}

	public void LoadRotate()
	{
	}

	public void LoadPanels()
	{
		LoadColorPanel();
		LoadAlphaPanel();
	}

	private void LoadColorPanel()
	{
		// Names are matched by substring, so a category with "Eye Makeup" in its name shows both
		// the colour panel and the alpha panel.
		if (categoryName.Contains("Front Hair") || categoryName.Contains("Back Hair") || categoryName.Contains("Lips") || categoryName.Contains("Eye Makeup"))
		{
			hairColorPanel.Forward();
			ItemSubcategory subcategory = null;
			if (categoryName.Contains("Front Hair") || categoryName.Contains("Back Hair"))
			{
				subcategory = ItemSubcategories.getSubcategory("HAIRCOLOR");
			}
			// Later checks override earlier ones, so the last matching name decides the colour
			// subcategory.
			if (categoryName.Contains("Lips"))
			{
				subcategory = ItemSubcategories.getSubcategory("LIPSCOLOR");
			}
			if (categoryName.Contains("Eye Makeup"))
			{
				subcategory = ItemSubcategories.getSubcategory("EYESHAPECOLOR");
			}
			hcsl.SetSubcategory(subcategory);
		}
		else
		{
			hairColorPanel.Backward();
		}
	}

	private void LoadAlphaPanel()
	{
		if (categoryName.Contains("Rouge") || categoryName.Contains("Eye Makeup"))
		{
			alphaPanel.Forward();
			string mode = string.Empty;
			if (categoryName.Contains("Rouge"))
			{
				mode = "ROUGE";
			}
			if (categoryName.Contains("Eye Makeup"))
			{
				mode = "EYESHADOW";
			}
			alphaSetter.SetMode(mode);
		}
		else
		{
			alphaPanel.Backward();
		}
	}

	public void HideAllPanels()
	{
		hairColorPanel.Backward();
		alphaPanel.Backward();
	}

	public void OnSliderChange()
	{
	}

	private void DragCategoryFinished()
	{
		// Settling back on the loaded category does nothing; only a different row reloads items
		// and refocuses.
		if (!categoryName.Equals(categoryCenter.centeredObject.name))
		{
			LoadItems();
			focusToWearingItem();
		}
	}

	private void DragItemFinished()
	{
	}

	public void WearItem()
	{
	}

	public void zoomIn()
	{
		bgPosTweener.Forward();
		bkPosTweener.Forward();
		isZoomingIn = true;
	}

	public void zoomOut()
	{
		bgPosTweener.Backward();
		bkPosTweener.Backward();
		isZoomingIn = false;
	}

	public bool isZooming()
	{
		return isZoomingIn;
	}

	public void goUp()
	{
		Log.Debug("going up");
		relativeItem(-5);
	}

	public void goDown()
	{
		Log.Debug("going down");
		relativeItem(5);
	}

	public void relativeItem(int position)
	{
		itemCenter.Recenter();
		// Example: a centered row at -318 with position 5 gives 318 + 795 = 1113. With ten rows
		// yPos is -1590, so the clamp to 0..1590 keeps 1113, while position -5 gives -477 and
		// clamps to 0.
		float springY = 0f - itemCenter.centeredObject.transform.localPosition.y + 159f * position;
		Log.Debug("spring? = " + springY);
		springY = Mathf.Min(Mathf.Max(0f, springY), 0f - yPos);
		Log.Debug("spring after? = " + springY);
		SpringPanel.Begin(scrollPanelT, new Vector3(0f, springY, 0f), 5f);
	}

	public void focusToWearingItem()
	{
		StartCoroutine("focus");
	}

	public IEnumerator focus()
	{
		// The short wait lets rows destroyed by LoadItems disappear before the scan.
		yield return new WaitForSeconds(0.05f);
		float springAmount = 0f;
		// The highest worn row is chosen. With worn rows at -159 and -477 the panel springs to
		// 159; with none worn it springs to 0, the top.
		float topMostY = float.NegativeInfinity;
		ClosetItem[] componentsInChildren = scrollPanelT.GetComponentsInChildren<ClosetItem>();
		foreach (ClosetItem ci in componentsInChildren)
		{
			if (Globals.mainPlayer.isWearingItem(ci.item))
			{
				if (ci.transform.localPosition.y > topMostY)
				{
					topMostY = ci.transform.localPosition.y;
					springAmount = 0f - ci.transform.localPosition.y;
				}
			}
		}
		SpringPanel.Begin(scrollPanelT, new Vector3(0f, springAmount, 0f), 5f);
	}

	public void refreshTicks()
	{
		refreshTicks(scrollPanelT);
	}

	/// <summary>
	/// Ticks the worn items among the rows of a list: the item list or the colour list.
	/// </summary>
	public void refreshTicks(GameObject list)
	{
		ClosetItem[] componentsInChildren = list.GetComponentsInChildren<ClosetItem>();
		foreach (ClosetItem closetItem in componentsInChildren)
		{
			// Every row's tick is set on or off, so ticks left from earlier wearing are cleared.
			if (Globals.mainPlayer.isWearingItem(closetItem.item))
			{
				closetItem.tick.SetActive(true);
			}
			else
			{
				closetItem.tick.SetActive(false);
			}
		}
	}

	public void showItemName(Item item)
	{
		StartCoroutine(showItemNameRoutine(item));
	}

	private IEnumerator showItemNameRoutine(Item item)
	{
		// Only subcategories flagged shouldShowItemName show the label. The fade restarts from 0,
		// and the text is set one frame later.
		if (ItemSubcategories.getSubcategory(item.subCategoryId).shouldShowItemName)
		{
			itemNamePanel.setProportion(0f);
			itemNamePanel.Forward();
			yield return new WaitForEndOfFrame();
			itemNameLabel.text = item.itemName;
		}
	}

	private void AdjustForHigherScreens()
	{
		// This applies only to screens taller than 2:3. Example: 1080 by 2160 gives a ratio of 2,
		// so extraHeight is 1280 - 960 = 320. Both clip heights grow by 300, tDown and tUp each
		// move 155 outward, and the background scale grows by 320.
		if (1f * Screen.height / Screen.width > 1.5f)
		{
			int extraHeight = (int)(640f * (1f * Screen.height / Screen.width)) - 960;
			Vector3 localPosition = Vector3.zero;
			Vector4 clipRange = Vector4.zero;
			clipRange = scrollPanelC.GetComponent<UIPanel>().clipRange;
			clipRange.w += extraHeight - 20;
			scrollPanelC.GetComponent<UIPanel>().clipRange = clipRange;
			clipRange = scrollPanelT.GetComponent<UIPanel>().clipRange;
			clipRange.w += extraHeight - 20;
			scrollPanelT.GetComponent<UIPanel>().clipRange = clipRange;
			Transform parent = scrollPanelT.transform.parent;
			localPosition = tDown.localPosition;
			// extraHeight / 2 uses integer division.
			localPosition.y -= extraHeight / 2 - 5;
			tDown.localPosition = localPosition;
			localPosition = tUp.localPosition;
			localPosition.y += extraHeight / 2 - 5;
			tUp.localPosition = localPosition;
			localPosition = tBG.localScale;
			localPosition.y += extraHeight;
			tBG.localScale = localPosition;
		}
	}
}
