// Stand-in for Mega-Fiers' MegaMorph and its channels: blend-shape morphing of a mesh.
using System;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	public MegaMorphChan GetChannel(string name)
	{
		throw new NotImplementedException();
	}
}

public class MegaMorphChan
{
	public void SetTarget(float val, float spd)
	{
		throw new NotImplementedException();
	}
}
