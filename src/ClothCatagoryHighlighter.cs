/*
 * Marks the centered category icon by swapping the last character of its sprite name: "b" for the
 * centered icon and "a" for the one it replaced. It polls every 0.015 seconds and does nothing
 * until OnShopScrollListInitialized(true) arrives from the closet list.
 */
using System;
using UnityEngine;

public class ClothCatagoryHighlighter : MonoBehaviour
{
	private bool isShopScrollListInited;

	private GameObject prevCenterdObject;

	private GameObject currCenteredObject;

	private void Start()
	{
		InvokeRepeating("UpdateRoutine", 0f, 0.015f);
	}

	private void UpdateRoutine()
	{
		if (isShopScrollListInited)
		{
			GameObject centeredObject = base.transform.GetComponent<UICenterOnChild>().centeredObject;
			if (centeredObject != null)
			{
				// The swap lags the center change by one tick. When A gives way to B, that tick
				// only moves A into prevCenterdObject, and the next tick sets A to "a" and B to
				// "b".
				if (prevCenterdObject != null && currCenteredObject != null && prevCenterdObject != currCenteredObject)
				{
					string spriteName = prevCenterdObject.GetComponent<UISprite>().spriteName;
					string baseName = spriteName.Substring(0, (spriteName.Length <= 0) ? 0 : (spriteName.Length - 1));
					prevCenterdObject.transform.GetComponent<UISprite>().spriteName = baseName + "a";
					prevCenterdObject.transform.GetComponent<UISprite>().MakePixelPerfect();
					spriteName = currCenteredObject.GetComponent<UISprite>().spriteName;
					baseName = spriteName.Substring(0, spriteName.Length - 1);
					currCenteredObject.transform.GetComponent<UISprite>().spriteName = baseName + "b";
					currCenteredObject.transform.GetComponent<UISprite>().MakePixelPerfect();
				}
				// The very first centered icon is set to "b" at once.
				if (currCenteredObject == null)
				{
					string spriteName = centeredObject.GetComponent<UISprite>().spriteName;
					string baseName = spriteName.Substring(0, spriteName.Length - 1);
					centeredObject.transform.GetComponent<UISprite>().spriteName = baseName + "b";
					centeredObject.transform.GetComponent<UISprite>().MakePixelPerfect();
				}
				else
				{
					prevCenterdObject = currCenteredObject;
				}
				currCenteredObject = centeredObject;
			}
		}
	}

	public void OnShopScrollListInitialized(bool isDone)
	{
		isShopScrollListInited = isDone;
	}
}
