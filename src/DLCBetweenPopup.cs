/*
 * Shows download progress for downloadable content while driving the shared DownloadManager. Show
 * registers this popup as the manager's callback. If nothing is downloading, it starts a download
 * at once when the manager already has content, or otherwise runs the manager's check first and
 * starts only if the check reports something. Update copies the manager's apparent progress into
 * the label and fill sprite every frame, the completion callback hides the popup, and OnDestroy
 * unregisters it.
 */
using UnityEngine;
using System.Collections;

public class DLCBetweenPopup : Popup, DownloadManagerCallbackInterface {

	public bool isBoundedByLevel;
	public int toDlcId;
	public int maxSize;

	public GameObject descLabel;

	public UISprite filledSpriteProgress;
	public UILabel labelProgress;
	
	private DownloadManager dlm;
	/// <summary>
	/// Blocks back and close only while Show's own start or check is pending, so a popup opened
	/// during a running download can be closed at once.
	/// </summary>
	private bool canCancelQuit = true;

	#region Delegate Callback
	
	public delegate void OnDLCBetweenPopupClicked();
	
	public OnDLCBetweenPopupClicked click;
	
	#endregion

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
		// The Filled type is what lets the fillAmount set in Update show on screen.
		this.filledSpriteProgress.type = UIBasicSprite.Type.Filled;
	}

	public override void Show()
	{
		base.Show ();
		this.dlm = DownloadManager.SharedManager;
		this.dlm.SetCallback(this);

		if(dlm.isDownloading == false)
		{
			this.canCancelQuit = false;
			if(this.dlm.haveDLC)
			{
				this.dlm.ResetProgress ();
				this.dlm.StartDLC(this.isBoundedByLevel, this.toDlcId, this.maxSize);
				this.canCancelQuit = true;
			}
			else
			{
				this.StartCoroutine(this.CheckDLC());
			}
		}
	}

	private IEnumerator CheckDLC()
	{
		bool has = false;	

		// The lambda writes the local has, which is read only after yield return has waited for
		// the manager's check to finish.
		yield return this.StartCoroutine(this.dlm.CheckDLC(isBoundedByLevel, toDlcId, maxSize, (bool result) => has = result));

		if(has)
		{
			this.dlm.StartDLC(this.isBoundedByLevel, this.toDlcId, this.maxSize);
		}
		else
		{
			Debug.Log ("Already most updated");
			if(descLabel != null)
			{
				descLabel.GetComponent<UISysFontLabel>().Text = Language.Get ("dlc_latestVersion");
			}

			// With nothing newer to fetch, the progress label and the bar's parent are hidden and
			// the popup stays open until the player closes it.
			this.labelProgress.gameObject.SetActive(false);
			this.filledSpriteProgress.transform.parent.gameObject.SetActive(false);
		}

		this.canCancelQuit = true;
	}

	public override void OnDestroy ()
	{
		// Unregisters so the manager stops calling a destroyed popup; one never shown never registered.
		if(this.dlm != null)
		{
			this.dlm.RemoveCallback (this);
		}
		base.OnDestroy ();
	}

	public override void Hide()
	{
		base.Hide ();
		
	}
	
	public override void SilentHide()
	{
		base.SilentHide ();	
	}

	public override void OnBackPressed()
	{
		if(!this.canCancelQuit)
		{
			return;
		}

		this.Clicked ();
	}

	public void Clicked()
	{
		if(!this.canCancelQuit)
		{
			return;
		}

		this.Hide ();

		if(this.click != null)
		{
			this.click();
		}
	}

	public void OnDownloadManagerDLCCompleted()
	{
		this.Hide ();
	}

	public override void Update ()
	{
		base.Update ();

		if(this.dlm != null)
		{
			if(this.labelProgress != null)
			{
				// E.g. an apparent progress of 0.456 shows "46%".
				this.labelProgress.text = Mathf.RoundToInt(dlm.GetApparentProgress()*100) + "%";
			}

			if(this.filledSpriteProgress != null)
			{
				this.filledSpriteProgress.fillAmount = dlm.GetApparentProgress();
			}
		}
	}
}
