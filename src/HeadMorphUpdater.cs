using UnityEngine;

/// <summary>
/// Sits on the face and drives its morph channels: the lip amend and the target eye shape. Both
/// are held on the face's MegaMorph every frame, so nothing playing on the face undoes them.
/// </summary>
public class HeadMorphUpdater : MonoBehaviour
{
	private bool lip03Amend;
	private string targetEyeChannel;

	public void setLip03Amend(bool b)
	{
		lip03Amend = b;
		Apply();
	}

	public void cancelTargetEyeChannel()
	{
		targetEyeChannel = null;
	}

	public void setTargetEyeChannel(string channel)
	{
		targetEyeChannel = channel;
		Apply();
	}

	void Update()
	{
		Apply();
	}

	/// <summary>
	/// The amend is the lip 3 shape's correction channel; the target eye channel is kept at the
	/// full weight FacialStuff gives an eye shape.
	/// </summary>
	private void Apply()
	{
		MegaMorph morph = GetComponent<MegaMorph>();
		morph.GetChannel("head_lip_03_amend").SetTarget(lip03Amend ? 100f : 0f, 10000);
		if(targetEyeChannel != null)
		{
			morph.GetChannel(targetEyeChannel).SetTarget(99.9f, 10000);
		}
	}
}
