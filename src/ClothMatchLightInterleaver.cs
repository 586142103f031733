/*
 * Blinks a sprite by showing it on even steps and hiding it on odd ones, toggling every
 * updateInterval seconds; each step starts a fresh coroutine for the next.
 */
using System.Collections;
using UnityEngine;

public class ClothMatchLightInterleaver : MonoBehaviour
{
	private int current;

	public UISprite sprite;

	public float updateInterval = 0.3f;

	private void Start()
	{
		current = 0;
		StartCoroutine(NextSprite());
	}

	private IEnumerator NextSprite()
	{
		sprite.gameObject.SetActive(current == 0);
		yield return new WaitForSeconds(updateInterval);
		current = (current + 1) % 2;
		StartCoroutine(NextSprite());
	}
}
