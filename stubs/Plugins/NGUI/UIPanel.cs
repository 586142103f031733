// Stand-in for NGUI's panels and scrolling (UIPanel, UIScrollView, UICenterOnChild, SpringPanel).
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
	public float alpha { get; set; } = 1f;
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIScrollView.OnDragNotification onDragFinished;
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	// The panel is this object: the nearest child is the one with child + own local position closest to zero.
	public void Recenter()
	{
		const float strength = 8f;
		Vector3 here = transform.localPosition;
		Transform nearest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			Vector3 p = child.localPosition + here;
			float distance = p.x * p.x + p.y * p.y + p.z * p.z;
			if (distance < best) {
				best = distance;
				nearest = child;
			}
		}
		centeredObject = nearest == null ? null : nearest.gameObject;
		if (nearest == null)
			return;
		Vector3 target = nearest.localPosition;
		SpringPanel.Begin(gameObject, new Vector3(-target.x, -target.y, here.z), strength);
	}
}

public class SpringPanel : MonoBehaviour
{
	Vector3 target;
	float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
			spring = go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}

	// Closes 1 - exp(-strength * deltaTime) of the gap each frame; snaps and stops when near.
	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - (float)Math.Exp(-strength * Time.deltaTime);
		pos = pos + (target - pos) * t;
		Vector3 gap = target - pos;
		if (gap.x * gap.x + gap.y * gap.y + gap.z * gap.z < 0.01f) {
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
