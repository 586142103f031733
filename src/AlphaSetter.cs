using UnityEngine;

/// <summary>
/// Closet panel that sets the alpha of rouge or eye shadow; SetMode picks which one ("ROUGE" or "EYESHADOW").
/// </summary>
public class AlphaSetter : MonoBehaviour
{
	private string mode = string.Empty;

	public void SetMode(string mode)
	{
		this.mode = mode;
	}

	/// <summary>
	/// Sets the chosen alpha from the slider's 0 to 1, saves it and shows it on the girl.
	/// </summary>
	public void SetAlpha(float proportion)
	{
		int alpha = Mathf.RoundToInt(proportion * 255);
		if(mode.Equals("ROUGE"))
		{
			Globals.mainPlayer.RougeAlpha = alpha;
		}
		else if(mode.Equals("EYESHADOW"))
		{
			Globals.mainPlayer.EyeShadowAlpha = alpha;
		}
		Globals.mainPlayer.Save();
		GameObject.Find("FEMALE").GetComponent<CharacterManager>().GenerateCharacter(Globals.mainPlayer);
	}
}
