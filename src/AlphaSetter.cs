using UnityEngine;
using System;

/// <summary>
/// Closet panel that sets the alpha of rouge or eye shadow; SetMode picks which one ("ROUGE" or "EYESHADOW").
/// </summary>
public class AlphaSetter : MonoBehaviour
{
	public void SetMode(string mode)
	{
		throw new NotImplementedException();
	}
}
