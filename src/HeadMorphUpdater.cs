using UnityEngine;
using System;

/// <summary>
/// Sits on the face and drives its morph channels: the lip amend and the target eye shape.
/// </summary>
public class HeadMorphUpdater : MonoBehaviour
{
	public void setLip03Amend(bool b)
	{
		throw new NotImplementedException();
	}

	public void cancelTargetEyeChannel()
	{
		throw new NotImplementedException();
	}

	public void setTargetEyeChannel(string channel)
	{
		throw new NotImplementedException();
	}
}
