// Stand-in for Mega-Fiers' MegaMorph and its channels: blend-shape morphing of a mesh. Each channel keeps the value it is
// set to; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	Dictionary<string, MegaMorphChan> channels = new Dictionary<string, MegaMorphChan>();

	// The channel of that name, made when first asked for.
	public MegaMorphChan GetChannel(string name)
	{
		MegaMorphChan channel;
		if (!channels.TryGetValue(name, out channel)) {
			channel = new MegaMorphChan();
			channel.mName = name;
			channels[name] = channel;
		}
		return channel;
	}
}

public class MegaMorphChan
{
	public string mName;
	// The channel's weight, 0 to 100.
	public float Percent;

	// Nothing animates, so the channel takes its target at once whatever the speed.
	public void SetTarget(float val, float spd)
	{
		Percent = val;
	}
}
