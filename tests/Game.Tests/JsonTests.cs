/*
 * Decodes a JSON text with nesting, numbers, escapes and null, checks how each value comes back,
 * then encodes it again with toJson and compares the result with the input.
 */
using System.Collections;
using Xunit;

// The game's JSON reading and writing.
public class JsonTests
{
	[Fact]
	public void JsonNestsReadsNumbersAsDoubleUnescapesAndKeepsDocumentOrder()
	{
		string json = "{\"z\":{\"response\":true},\"a\":[1,2.5,\"x\\\"y\\n\\u00e9\"],\"m\":null,\"b\":false}";
		Hashtable table = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(json);
		// Values are read by position, which works only because the table keeps document order:
		// index 0 is z, 2 is m and 3 is b.
		ArrayList values = new ArrayList(table.Values);
		Assert.Equal(true, ((Hashtable)values[0])["response"]);
		ArrayList list = (ArrayList)table["a"];
		Assert.Equal(1.0, list[0]);
		Assert.Equal(2.5, list[1]);
		Assert.Equal("x\"y\n\u00e9", list[2]);
		Assert.Null(values[2]);
		Assert.Equal(false, values[3]);
		Assert.Equal(new object[] { "z", "a", "m", "b" }, new ArrayList(table.Keys).ToArray());
		Assert.Null(SuperstarFashionMiniJSON.JsonDecode("{not json"));

		Hashtable again = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(table.toJson());
		Assert.Equal("x\"y\n\u00e9", ((ArrayList)again["a"])[2]);
		Assert.Equal(json.Replace("\\u00e9", "\u00e9"), table.toJson());
	}
}
