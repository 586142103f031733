using UnityEngine;

/// <summary>
/// Moves its object between two positions: Forward to the shown one, Backward to the hidden one.
/// </summary>
public class PositionTweener : MonoBehaviour
{
	public Vector3 shownPosition;
	public Vector3 hiddenPosition;
	/// <summary>
	/// The share of the way left that is covered each second.
	/// </summary>
	public float speed = 10f;

	private Vector3 target;
	private bool moving;

	public void Forward()
	{
		target = shownPosition;
		moving = true;
	}

	public void Backward()
	{
		target = hiddenPosition;
		moving = true;
	}

	void Update()
	{
		if(moving)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, target, speed * Time.deltaTime);
		}
	}
}
