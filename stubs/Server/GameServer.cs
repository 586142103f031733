// Stand-in for the game's servers: a small HTTP/1.1 server on 127.0.0.1, one request per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed partial class GameServer
{
	TcpListener listener;
	string folder;
	object records = new object();

	public int Port { get; private set; }
	public string Address { get { return "127.0.0.1:" + Port; } }

	/// <summary>
	/// Listens on 127.0.0.1 at port (0 = a free one), keeping its records in folder.
	/// </summary>
	public static GameServer Start(string folder, int port = 0)
	{
		GameServer server = new GameServer();
		server.folder = Path.GetFullPath(folder);
		Directory.CreateDirectory(server.folder);
		server.listener = new TcpListener(IPAddress.Loopback, port);
		// Lets Start bind the same port again while closed connections linger in TIME_WAIT.
		server.listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		server.listener.Start();
		server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
		Thread thread = new Thread(server.Accept);
		thread.IsBackground = true;
		thread.Start();
		return server;
	}

	public void Stop()
	{
		listener.Stop();
	}

	void Accept()
	{
		while (true) {
			TcpClient client;
			try {
				client = listener.AcceptTcpClient();
			} catch (Exception) {
				return; // stopped
			}
			Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client) {
			try {
				NetworkStream stream = client.GetStream();
				Request request = Request.Read(stream);
				if (request == null)
					return;
				Reply reply;
				try {
					reply = Respond(request);
				} catch (Exception) {
					reply = new Reply(500);
				}
				reply.Write(stream, request.Method == "HEAD");
				client.Client.Shutdown(SocketShutdown.Send);
			} catch (IOException) {
			} catch (SocketException) {
			}
		}
	}

	// Dispatch on the method and the last segment of the target's path.
	Reply Respond(Request request)
	{
		if (request.Method == "POST") {
			switch (request.Endpoint) {
				case "UpdatePlayerDevice.php": return UpdatePlayerDevice(request);
				case "UpdateGameSave.php": return UpdateGameSave(request);
				case "UpdateGameSaveDeviceId.php": return UpdateGameSaveDeviceId(request);
				case "UpdatePlayerSocialFeature.php": return UpdatePlayerSocialFeature(request);
				case "SearchGameSave.php": return SearchGameSave(request);
			}
		}
		Reply other = RespondEvents(request) ?? RespondContent(request);
		if (other != null)
			return other;
		// The game times a bare request to see how fast the server answers; any other picture it asks for is blank.
		if (request.Method == "HEAD")
			return new Reply(200);
		if (request.Method == "GET")
			return new Reply(200) { ContentType = "image/png", Body = blankPng };
		return new Reply(404);
	}

	sealed class Request
	{
		public string Method;
		public string Target;
		public string Endpoint;
		public string Path;
		public string Query;
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] Body;
		Dictionary<string, string> form;

		/// <summary>
		/// Reads the request line, the headers and Content-Length bytes of body; null if the client hung up first.
		/// </summary>
		public static Request Read(NetworkStream stream)
		{
			MemoryStream head = new MemoryStream();
			byte[] buffer = new byte[8192];
			int end;
			while ((end = HeaderEnd(head.GetBuffer(), (int)head.Length)) < 0) {
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n == 0)
					return null;
				head.Write(buffer, 0, n);
			}
			byte[] data = head.GetBuffer();
			string[] lines = Encoding.ASCII.GetString(data, 0, end).Split("\r\n");
			string[] parts = lines[0].Split(' ');
			Request request = new Request();
			request.Method = parts[0];
			request.Target = parts.Length > 1 ? parts[1] : "";
			request.Endpoint = EndpointOf(request.Target);
			request.Path = PathOf(request.Target);
			int query = request.Target.IndexOf('?');
			request.Query = query < 0 ? "" : request.Target.Substring(query + 1);
			for (int i = 1; i < lines.Length; i++) {
				int colon = lines[i].IndexOf(':');
				if (colon > 0)
					request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
			}

			string value;
			int length = request.Headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
			request.Body = new byte[length];
			int have = Math.Min(length, (int)head.Length - (end + 4));
			Array.Copy(data, end + 4, request.Body, 0, have);
			if (have < length) {
				if (request.Headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				stream.ReadExactly(request.Body, have, length - have);
			}
			return request;
		}

		static int HeaderEnd(byte[] data, int count)
		{
			for (int i = 0; i + 3 < count; i++)
				if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
					return i;
			return -1;
		}

		// "/a/UpdatePlayerDevice.php?x" or "http://host/a/UpdatePlayerDevice.php" (through a proxy) -> "UpdatePlayerDevice.php".
		static string EndpointOf(string target)
		{
			string path = PathOf(target);
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		// The target's path without its query: "/a/b.php?x" or "http://host/a/b.php" -> "/a/b.php".
		static string PathOf(string target)
		{
			string path = target;
			Uri uri;
			if (!target.StartsWith("/") && Uri.TryCreate(target, UriKind.Absolute, out uri))
				path = uri.AbsolutePath;
			int query = path.IndexOf('?');
			if (query >= 0)
				path = path.Substring(0, query);
			return path;
		}

		/// <summary>
		/// A field of the application/x-www-form-urlencoded body; "" when missing.
		/// </summary>
		public string Field(string name)
		{
			if (form == null) {
				form = new Dictionary<string, string>();
				foreach (string pair in Encoding.UTF8.GetString(Body).Split('&')) {
					if (pair.Length == 0)
						continue;
					int eq = pair.IndexOf('=');
					string key = eq < 0 ? pair : pair.Substring(0, eq);
					form[WebUtility.UrlDecode(key)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			string value;
			return form.TryGetValue(name, out value) ? value : "";
		}
	}

	sealed class Reply
	{
		public int Status;
		public string ContentType = "text/plain; charset=utf-8";
		public byte[] Body = new byte[0];

		public Reply(int status)
		{
			Status = status;
		}

		public Reply(string json) : this(200, json)
		{
		}

		public Reply(int status, string json)
		{
			Status = status;
			ContentType = "application/json; charset=utf-8";
			Body = Encoding.UTF8.GetBytes(json);
		}

		public void Write(Stream stream, bool headOnly)
		{
			string reason;
			switch (Status) {
				case 200: reason = "OK"; break;
				case 201: reason = "Created"; break;
				case 401: reason = "Unauthorized"; break;
				case 403: reason = "Forbidden"; break;
				case 404: reason = "Not Found"; break;
				default: reason = "Internal Server Error"; break;
			}
			string head = "HTTP/1.1 " + Status + " " + reason + "\r\n"
				+ "Content-Type: " + ContentType + "\r\n"
				+ "Content-Length: " + Body.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			if (!headOnly)
				stream.Write(Body);
			stream.Flush();
		}
	}
}
