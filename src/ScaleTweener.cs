using UnityEngine;

/// <summary>
/// Tweens its object's scale; Forward plays the TweenScale beside it.
/// </summary>
public class ScaleTweener : MonoBehaviour
{
	public void Forward()
	{
		GetComponent<TweenScale>().PlayForward();
	}
}
