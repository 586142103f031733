/*
 * Drifts a cloud sideways at a speed picked once, wrapping between -500 and 7000.
 */
using System.Collections;
using UnityEngine;

public class CloudMovement : MonoBehaviour
{
	private Vector3 pos;

	private int dir = 1;

	private void Start()
	{
		StartCoroutine(DelayedStart());
	}

	private IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(0.03f);
		pos = base.transform.localPosition;
		// Random.Range with ints excludes the maximum, so dir is -2 to 2. A dir of 0 leaves the
		// cloud still, and 2 moves it 0.4 units per 0.015-second tick.
		dir = Random.Range(-2, 3);
		InvokeRepeating("Move", 0f, 0.015f);
	}

	private void Move()
	{
		pos.x += dir * 0.2f;
		if (pos.x < -500f && dir < 0)
		{
			pos.x = 7000f;
		}
		else if (pos.x > 7000f && dir > 0)
		{
			pos.x = -500f;
		}
		base.transform.localPosition = pos;
	}
}
