// Stand-in for Unity's WWW and WWWForm (UnityEngine): real HTTP through HttpClient in the background, file:// URLs read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient();

		string url;
		internal Task<byte[]> task;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		// POSTs the form.
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		// GET, or POST when postData is not null.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://"))
				task = Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath));
			else
				task = Fetch(HostMap.Resolve(url), postData, headers);
		}

		static async Task<byte[]> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null) {
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
			using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		// null on success, else what went wrong; the other members wait for the download.
		public string error
		{
			get {
				((IAsyncResult)task).AsyncWaitHandle.WaitOne();
				if (task.Status == TaskStatus.RanToCompletion)
					return null;
				return task.IsFaulted ? task.Exception.InnerException.Message : "Request timed out";
			}
		}

		public byte[] bytes { get { return error == null ? task.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get {
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		// The bundle's main asset is a blank placeholder part named after the file, out of the scene, as the host's rig
		// parts are: a skinned mesh renderer with an empty mesh and one material. Nothing of the file is read.
		public AssetBundle assetBundle
		{
			get {
				if (bundle == null && error == null) {
					GameObject part = new GameObject(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath));
					part.isAsset = true;
					SkinnedMeshRenderer renderer = part.AddComponent<SkinnedMeshRenderer>();
					renderer.sharedMesh = new Mesh();
					renderer.sharedMaterials = new Material[] { new Material { name = part.name, shader = Shader.Find("Unlit/Texture") } };
					bundle = new AssetBundle(part);
				}
				return bundle;
			}
		}

		// Lets go of the download and its bundle; the members can't be read after it.
		public void Dispose()
		{
			task = null;
			bundle = null;
		}
	}

	// A form of url-encoded fields, as Unity sends one without files.
	public class WWWForm
	{
		List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}

		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }

		public Dictionary<string, string> headers
		{
			get {
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}

	// Stand-in only (no such class in Unity): maps the game's server host names to local ones, from UNITY_HOST_MAP = "host1=127.0.0.1:8080;host2=http://...".
	public static class HostMap
	{
		public static string Resolve(string url)
		{
			string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
			if (string.IsNullOrEmpty(map))
				return url;
			Uri uri = new Uri(url);
			string hostPort = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
			foreach (string entry in map.Split(';')) {
				int eq = entry.IndexOf('=');
				if (eq < 0)
					continue;
				string from = entry.Substring(0, eq).Trim();
				if (!string.Equals(from, hostPort, StringComparison.OrdinalIgnoreCase) && !string.Equals(from, uri.Host, StringComparison.OrdinalIgnoreCase))
					continue;
				// "host=http://127.0.0.1:8080" also names the scheme, e.g. to serve an https host over plain HTTP.
				string to = entry.Substring(eq + 1).Trim();
				return (to.Contains("://") ? to : uri.Scheme + "://" + to) + uri.PathAndQuery + uri.Fragment;
			}
			return url;
		}
	}
}
