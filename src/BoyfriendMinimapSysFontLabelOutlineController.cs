/*
 * Makes a system-font label's outline pulse endlessly by chaining one-shot tweens on the same
 * GameObject. Each finish callback destroys the current TweenSysFontLabelOutline and adds a new
 * one that names the other callback. One tween runs 100 to 5 in 0.25 s, and the next, after a 2 s
 * delay, runs 5 back to 100. The loop starts only once something calls one of the two callbacks.
 */
using UnityEngine;

public class BoyfriendMinimapSysFontLabelOutlineController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnTweenOutlineFadeInFinished ()
	{
		TweenSysFontLabelOutline tween = gameObject.GetComponent<TweenSysFontLabelOutline> ();
		if (tween != null)
		{
			Destroy (tween);
			tween = null;
		}

		tween = gameObject.AddComponent<TweenSysFontLabelOutline> ();
		tween.style = UITweener.Style.Once;
		tween.delay = 0f;
		tween.duration = 0.25f;
		tween.callWhenFinished = "OnTweenOutlineFinished";
		tween.eventReceiver = gameObject;
		tween.from = 100;
		tween.to = 5;
		tween.enabled = true;
	}

	public void OnTweenOutlineFinished ()
	{
		TweenSysFontLabelOutline tween = gameObject.GetComponent<TweenSysFontLabelOutline> ();
		if (tween != null)
		{
			Destroy (tween);
			tween = null;
		}

		tween = gameObject.AddComponent<TweenSysFontLabelOutline> ();
		tween.style = UITweener.Style.Once;
		tween.delay = 2f;
		tween.duration = 0.25f;
		tween.callWhenFinished = "OnTweenOutlineFadeInFinished";
		tween.eventReceiver = gameObject;
		tween.from = 5;
		tween.to = 100;
		tween.enabled = true;

		// EffectQuality is set to 5 each time the 100-to-5 tween ends; this requires a
		// UISysFontLabel on the same object.
		gameObject.GetComponent<UISysFontLabel> ().EffectQuality = 5;
	}
}
