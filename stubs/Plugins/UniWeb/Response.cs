// Stand-in for UniWeb's HTTP.Response: the body of an answered request.
namespace HTTP
{
	public class Response
	{
		public string Text { get; }

		internal Response(string text)
		{
			Text = text;
		}
	}
}
