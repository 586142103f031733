/*
 * Keeps a set number of twinkling star sprites alive inside a flash area. Start spawns NumOfStars
 * stars from the BlingStar prefab. When a star's TweenScale ends, it calls
 * OnBlingStarScaleFinished, which destroys that star and spawns a replacement, so blingStarQueue
 * keeps its size. Each spawn draws a new random duration, delay, starting scale and position, so
 * the twinkles vary.
 */
using UnityEngine;
using System.Collections;

public class MiniGameDropCoinBlingStarGroupController : MonoBehaviour {
	public GameObject FlashArea;
	public GameObject BlingStarGroup;
	public float startDuration;
	public float endDuration;
	public float startDelay;
	public float endDelay;
	public int NumOfStars;

	// Use this for initialization
	void Start () {

		// init BlingStars
		for (int i=0; i < NumOfStars; i++) {
			GameObject theBlingStar = CreateBlingStar();
			blingStarQueue.Add(theBlingStar);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// create a BlingStar
	/// </summary>
	private GameObject CreateBlingStar() {
		GameObject aBlingStar = Instantiate(Resources.Load("Prefab/BlingStar")) as GameObject;
		if (aBlingStar != null) {
			TweenScale animScale = aBlingStar.GetComponent<TweenScale>();
			// The tween reports its finish to this controller by method name, so renaming
			// OnBlingStarScaleFinished stops the respawn loop.
			animScale.eventReceiver = gameObject;
			animScale.callWhenFinished = "OnBlingStarScaleFinished";
			
			animScale.duration = Random.Range(startDuration, endDuration);
			animScale.delay = Random.Range(startDelay, endDelay);
			
			float origScaleX = aBlingStar.transform.localScale.x;
			float origScaleY = aBlingStar.transform.localScale.y;
			float scaleX = Random.Range(origScaleX, origScaleX * 0.5f);
			// Keeps the prefab's aspect ratio: with an original scale of 40x20 and scaleX 30,
			// scaleY is 30 / (40/20) = 15.
			float scaleY = scaleX / (origScaleX / origScaleY);
			animScale.from = new Vector3(scaleX, scaleY, 1.0f);
			
			// The FlashArea's local scale serves as its width and height, and its local position
			// as its centre. With centre (0,0) and scale (200,100), x is drawn from -100..100 and
			// y from 50..-50.
			float areaLength = FlashArea.transform.localScale.x;
			float areaHeight = FlashArea.transform.localScale.y;
			Vector2 topLeftPoint = new Vector2(
				FlashArea.transform.localPosition.x - areaLength * 0.5f,
				FlashArea.transform.localPosition.y + areaHeight * 0.5f
				);
			Vector2 bottomRightPoint = new Vector2(
				FlashArea.transform.localPosition.x + areaLength * 0.5f,
				FlashArea.transform.localPosition.y - areaHeight * 0.5f
				);
			float posX = Random.Range(topLeftPoint.x, bottomRightPoint.x);
			float posY = Random.Range(topLeftPoint.y, bottomRightPoint.y);

		 	aBlingStar.transform.parent = BlingStarGroup.transform;
			aBlingStar.transform.localPosition = new Vector3(posX, posY, 0.0f);
			aBlingStar.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			// The original scale was read before this reset, so the tween's from value still
			// follows the prefab size.
			aBlingStar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		return aBlingStar;
	}
	
	/// <summary>
	/// to destroy the BlingStar and create a new one.
	/// </summary>
	private void OnBlingStarScaleFinished(UITweener tween) {
		// Removes the star whose tween ended, whatever order the stars finish in.
		lock (blingStarTicket) {
			if (blingStarQueue.Contains(tween.gameObject)) {
				GameObject toBeDestroyedBlingStar = tween.gameObject;
				Destroy(toBeDestroyedBlingStar);
				blingStarQueue.Remove(toBeDestroyedBlingStar);
			}
			
			// A replacement is created even when the finished star was not in the list.
			GameObject newBlingStar = CreateBlingStar();
			blingStarQueue.Add(newBlingStar);
		}
	}

	// Animation controller part
	ArrayList blingStarQueue = new ArrayList();
	System.Object blingStarTicket = new System.Object();	// to lock the thread.
	
}
