/// <summary>
/// Told by DownloadManager when a content download has finished.
/// </summary>
public interface DownloadManagerCallbackInterface
{
	void OnDownloadManagerDLCCompleted();
}
