// Stand-in for NGUI's tweens (UITweener, TweenScale).
using UnityEngine;

// Runs from when it is enabled or added; each frame after the delay its factor moves by deltaTime / duration.
public class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
	}

	public UITweener.Style style;
	public float delay;
	public float duration;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float waited;
	bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		factor = forward ? 0f : 1f;
		waited = 0f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	void Update()
	{
		float delta = Time.deltaTime;
		if (waited < delay) {
			waited += delta;
			if (waited < delay)
				return;
			delta = waited - delay;
		}
		float step = duration > 0f ? delta / duration : 1f;
		factor = Mathf.Clamp01(forward ? factor + step : factor - step);
		bool isFinished = style == Style.Once && factor == (forward ? 1f : 0f);
		OnUpdate(factor, isFinished);
		if (!isFinished)
			return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
	}

	// Subclasses apply the value for factor (0 at the start, 1 at the end).
	protected virtual void OnUpdate(float factor, bool isFinished)
	{
	}
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
