using UnityEngine;
using System;

/// <summary>
/// Tweens its object's scale; Forward plays the tween.
/// </summary>
public class ScaleTweener : MonoBehaviour
{
	public void Forward()
	{
		throw new NotImplementedException();
	}
}
