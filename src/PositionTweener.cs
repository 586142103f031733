using UnityEngine;
using System;

/// <summary>
/// Moves its object between two positions: Forward to the shown one, Backward to the hidden one.
/// </summary>
public class PositionTweener : MonoBehaviour
{
	public void Forward()
	{
		throw new NotImplementedException();
	}

	public void Backward()
	{
		throw new NotImplementedException();
	}
}
