// Stand-in for SysFont's TweenSysFontLabelOutline: an NGUI tween of a UISysFontLabel's outline, whose strength the label
// keeps as its EffectQuality.
using UnityEngine;

public class TweenSysFontLabelOutline : UITweener
{
	public float from;
	public float to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<UISysFontLabel>().EffectQuality = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}
