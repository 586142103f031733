// Stand-in for the Muneris SDK's push notifications (namespace Muneris.PushNotification).
using System;

namespace Muneris.PushNotification
{
	public class PushMessage
	{
	}

	public class GooglePushRegistrationException : Exception
	{
		public GooglePushRegistrationException(string message) : base(message)
		{
		}
	}

	public class ApplePushRegistrationException : Exception
	{
		public ApplePushRegistrationException(string message) : base(message)
		{
		}
	}

	public interface IPushNotificationCallback
	{
		void OnGooglePushRegister(string registrationId, GooglePushRegistrationException e);
		void OnGooglePushUnregister(string registrationId, GooglePushRegistrationException e);
		void OnApplePushRegister(string registrationId, ApplePushRegistrationException e);
	}

	public interface IPushMessageCallback
	{
		void OnPushMessageReceive(PushMessage pushMessage);
	}
}
