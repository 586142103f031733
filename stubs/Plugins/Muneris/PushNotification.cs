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

namespace Muneris.PushNotification
{
	// Stand-in for the SDK's Java class muneris.android.pushnotification.PushNotification, which the host registers with
	// AndroidJavaClass.Register: the registration id is the one MUNERIS_PUSH_REGISTRATION_ID names, none when unset.
	public static class PushNotificationJavaClass
	{
		public static string getRegistrationId()
		{
			string id = Environment.GetEnvironmentVariable("MUNERIS_PUSH_REGISTRATION_ID");
			return string.IsNullOrEmpty(id) ? null : id;
		}
	}
}
