// Stand-in for the Muneris SDK's core (namespace Muneris): the SDK entry point, device id, native views and callbacks.
// The callbacks added are kept; the device id is made once and kept in the game's data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Muneris
{
	public class Muneris
	{
		internal static readonly List<object> callbacks = new List<object>();

		public static void AddCallback(object callback)
		{
			if (!callbacks.Contains(callback))
				callbacks.Add(callback);
		}

		public static string GetDeviceId()
		{
			string file = Path.Combine(Application.persistentDataPath, "muneris_device_id");
			if (!File.Exists(file))
				File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			return File.ReadAllText(file);
		}

		public static bool IsReady
		{
			get { throw new NotImplementedException(); }
		}

		public static Hashtable GetCargo()
		{
			throw new NotImplementedException();
		}

		static readonly Muneris instance = new Muneris();

		public static Muneris Instance
		{
			get { return instance; }
		}

		public DeviceId getDeviceId()
		{
			return new DeviceId(GetDeviceId());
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
