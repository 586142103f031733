// Stand-in for NGUI's panels and scrolling (UIPanel, UIScrollView, UICenterOnChild, SpringPanel).
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIScrollView.OnDragNotification onDragFinished;
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	public void Recenter()
	{
		throw new NotImplementedException();
	}
}

public class SpringPanel : MonoBehaviour
{
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		throw new NotImplementedException();
	}
}
