/// <summary>
/// One entry of CharacterManager's animation queue: the clip name and whether it loops once it is the last entry.
/// </summary>
public class AnimationQueueItem
{
	public string name;
	public bool isLoop;
}
