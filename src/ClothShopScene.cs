/*
 * Spawns the FEMALE character from Resources with a CharacterManager attached. It waits for the
 * character to be generated from the main player, then places it using the scene's
 * CharacterReference object. The closet list looks this character up by the name FEMALE.
 */
using System.Collections;
using UnityEngine;

public class ClothShopScene : MonoBehaviour
{
	private GameObject newCharacter;

	private IEnumerator Start()
	{
		newCharacter = Object.Instantiate(Resources.Load("CharacterAssets/FEMALE") as GameObject);
		newCharacter.name = "FEMALE";
		newCharacter.AddComponent<CharacterManager>();
		yield return StartCoroutine(newCharacter.GetComponent<CharacterManager>().EnumGenerateCharacter(Globals.mainPlayer));
		GameObject reference = GameObject.Find("CharacterReference");
		newCharacter.GetComponent<CharacterManager>().SetPRSbyReference(reference);
	}

	private IEnumerator testChange()
	{
		yield return new WaitForSeconds(2f);
	}

	private void Update()
	{
	}
}
