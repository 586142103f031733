// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel): what is set on them, drawn nowhere.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; }
}

public class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Filled,
	}

	public UIBasicSprite.Type type { get; set; }
	public float fillAmount { get; set; }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }

	// Nothing is drawn, so there is no sprite size to fit the widget to.
	public void MakePixelPerfect()
	{
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	public string text { get; set; }
	public UILabel.Effect effectStyle { get; set; }
}
