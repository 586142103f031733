using UnityEngine;
using System;

/// <summary>
/// Script of the home scene; it can regenerate the characters shown there.
/// </summary>
public class HomeScene : MonoBehaviour
{
	public GameObject giftThinkingObj;

	public void RegenCharacters()
	{
		throw new NotImplementedException();
	}
}
