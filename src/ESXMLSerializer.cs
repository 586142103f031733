using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Saves and loads an object as XML under a name, in the file LocalSaveConfig gives that name.
/// </summary>
public class ESXMLSerializer
{
	public static void Serialize<T>(string name, T obj)
	{
		using (StreamWriter writer = new StreamWriter(LocalSaveConfig.GetSavePath(name)))
		{
			new XmlSerializer(typeof(T)).Serialize(writer, obj);
		}
	}

	public static T Deserialize<T>(string name)
	{
		using (StreamReader reader = new StreamReader(LocalSaveConfig.GetSavePath(name)))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
