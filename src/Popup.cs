using UnityEngine;

/// <summary>
/// Base of every popup: Show opens it, Hide and SilentHide close it, and the back key hides it.
/// Subclasses override these and call back the base.
/// </summary>
public class Popup : MonoBehaviour
{
	public TranslateAction translateAction;

	// Start, Update and OnDestroy are hooks for subclasses; the base has nothing to do in them.
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The popup leaves PopupManager's list at once and goes at the end of the frame, so callbacks
	/// still reaching it this frame can hide it again.
	/// </summary>
	public virtual void Hide()
	{
		PopupManager.RemovePopup(this);
		Destroy(gameObject);
	}

	public virtual void SilentHide()
	{
		PopupManager.RemovePopup(this);
		Destroy(gameObject);
	}

	public virtual void OnBackPressed()
	{
		this.Hide();
	}
}
