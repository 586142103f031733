// Stand-in for SysFont's UISysFontLabel: a label drawn with a system font; holds what is set on it.
using UnityEngine;

public class UISysFontLabel : MonoBehaviour
{
	public string Text { get; set; }
	public Color color { get; set; }
	public int EffectQuality { get; set; }
}
