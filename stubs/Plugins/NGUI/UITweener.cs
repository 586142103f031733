// Stand-in for NGUI's tweens (UITweener, TweenScale).
using UnityEngine;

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
}

public class TweenScale : UITweener
{
	public Vector3 from;
}
