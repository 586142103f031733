// Stand-in for the Muneris SDK's core (namespace Muneris): the SDK entry point, device id, native views and callbacks.
// The callbacks added are kept, one per class; the device id is made once and kept in the game's data folder.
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

		// A callback takes the place of one of the same class added before, as a game started again in this process
		// adds a new one.
		public static void AddCallback(object callback)
		{
			callbacks.RemoveAll(c => c.GetType() == callback.GetType());
			callbacks.Add(callback);
		}

		public static string GetDeviceId()
		{
			string file = Path.Combine(Application.persistentDataPath, "muneris_device_id");
			if (!File.Exists(file))
				File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			return File.ReadAllText(file);
		}

		// Ready as soon as the game is up: the stand-in waits for no server.
		public static bool IsReady
		{
			get { return true; }
		}

		public static Hashtable GetCargo()
		{
			return (Hashtable)Settings.ToValue(Settings.Section("cargo"));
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

	// A view the SDK draws over the game; it only records its state ("loaded", "shown", "hidden" or "removed").
	public class NativeUIView
	{
		public enum UIPosition
		{
			UP,
		}

		public string State { get; private set; } = "loaded";

		public void Show(NativeUIView.UIPosition position)
		{
			State = "shown";
		}

		public void Hide()
		{
			State = "hidden";
		}

		public void Remove()
		{
			State = "removed";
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
