using UnityEngine;
using System;

/// <summary>
/// Fades a UI panel in when played Forward; setProportion sets how far the fade has gone (0 to 1).
/// </summary>
public class UIPanelAlphaTweener : MonoBehaviour
{
	public void setProportion(float p)
	{
		throw new NotImplementedException();
	}

	public void Forward()
	{
		throw new NotImplementedException();
	}
}
