// Stand-in for UniWeb's HTTP.Request: a real HTTP request sent through HttpClient in the background.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		private static readonly HttpClient client = new HttpClient();

		private string method;
		private string uri;
		private WWWForm form;

		// Set from the background task; isDone is written last, so a reader that sees it true also sees
		// response or exception.
		public Response response;
		public Exception exception;
		public volatile bool isDone;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		/// <summary>
		/// A POST of the form's fields.
		/// </summary>
		public Request(string uri, WWWForm form)
		{
			this.method = "POST";
			this.uri = uri;
			this.form = form;
		}

		/// <summary>
		/// Starts the request and returns at once; isDone turns true when it has an answer or failed.
		/// </summary>
		public void Send()
		{
			EngineLoop.WaitFor(Task.Run(Run));
		}

		private async Task Run()
		{
			try {
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), HostMap.Resolve(uri));
				if (form != null) {
					message.Content = new ByteArrayContent(form.data);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
				}
				using (HttpResponseMessage answer = await client.SendAsync(message)) {
					response = new Response(await answer.Content.ReadAsStringAsync());
				}
			} catch (Exception e) {
				exception = e;
			}
			isDone = true;
		}
	}
}
