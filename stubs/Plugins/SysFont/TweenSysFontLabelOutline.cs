// Stand-in for SysFont's TweenSysFontLabelOutline: an NGUI tween of a UISysFontLabel's outline.
public class TweenSysFontLabelOutline : UITweener
{
	public float from;
	public float to;
}
