// Stand-in for the Muneris SDK's core (namespace Muneris): the SDK entry point, device id, native views and callbacks.
using System;
using System.Collections;

namespace Muneris
{
	public class Muneris
	{
		public static void AddCallback(object callback)
		{
			throw new NotImplementedException();
		}

		public static string GetDeviceId()
		{
			throw new NotImplementedException();
		}

		public static bool IsReady
		{
			get { throw new NotImplementedException(); }
		}

		public static Hashtable GetCargo()
		{
			throw new NotImplementedException();
		}

		public static Muneris Instance
		{
			get { throw new NotImplementedException(); }
		}

		public DeviceId getDeviceId()
		{
			throw new NotImplementedException();
		}
	}

	public class DeviceId
	{
		public string InstallId { get; }

		public DeviceId(string installId)
		{
			InstallId = installId;
		}
	}

	public class NativeUIView
	{
		public enum UIPosition
		{
			UP,
		}

		public void Show(NativeUIView.UIPosition position)
		{
			throw new NotImplementedException();
		}

		public void Hide()
		{
			throw new NotImplementedException();
		}

		public void Remove()
		{
			throw new NotImplementedException();
		}
	}

	public class TextMessage
	{
	}

	/// <summary>
	/// Marker for every Muneris callback interface.
	/// </summary>
	public interface IMunerisCallback
	{
	}

	public interface ITextMessageCallback
	{
		void OnTextMessageReceive(TextMessage textMessage);
	}
}
