using UnityEngine;

/// <summary>
/// Fades a UI panel in when played Forward; setProportion sets how far the fade has gone (0 to 1).
/// </summary>
public class UIPanelAlphaTweener : MonoBehaviour
{
	public float duration = 0.3f;

	private bool fading;

	public void setProportion(float p)
	{
		GetComponent<UIPanel>().alpha = p;
	}

	public void Forward()
	{
		fading = true;
	}

	void Update()
	{
		if(fading)
		{
			UIPanel panel = GetComponent<UIPanel>();
			panel.alpha = Mathf.Min(1f, panel.alpha + Time.deltaTime / duration);
			fading = panel.alpha < 1f;
		}
	}
}
