// Stand-in for NGUI's UIImageButton: the sprite names it shows for each button state.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}
