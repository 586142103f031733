// Stand-in for the Muneris SDK's version check (namespace Muneris.AppVersionCheck).
namespace Muneris.AppVersionCheck
{
	public class NewAppVersion
	{
	}

	public interface IAppVersionCheckCallback
	{
		void OnNewVersionAvailable(NewAppVersion newAppVersion);
	}
}
