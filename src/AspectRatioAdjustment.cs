using UnityEngine;

/// <summary>
/// Sits on the UI root and holds the width the NGUI layout is designed for.
/// </summary>
public class AspectRatioAdjustment : MonoBehaviour
{
	public float manualWidth;
}
