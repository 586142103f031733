using UnityEngine;

/// <summary>
/// Script of the home scene; it can regenerate the characters shown there.
/// </summary>
public class HomeScene : MonoBehaviour
{
	public GameObject giftThinkingObj;

	/// <summary>
	/// Rebuilds the home's girl, the object named FEMALE, from the main player.
	/// </summary>
	public void RegenCharacters()
	{
		GameObject.Find("FEMALE").GetComponent<CharacterManager>().GenerateCharacter(Globals.mainPlayer);
	}
}
