using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML forms of objects, as text or in PlayerPrefs.
/// </summary>
public static class SerializationExtensions
{
	/// <summary>
	/// Returns null when nothing is saved under the key.
	/// </summary>
	public static T LoadFromPlayerPrefs<T>(string key) where T : class
	{
		string xml = PlayerPrefs.GetString(key, "");
		if (xml.Length == 0)
		{
			return null;
		}
		return XmlDeserializeFromString<T>(xml);
	}

	public static void SaveToPlayerPrefs<T>(this T obj, string key)
	{
		PlayerPrefs.SetString(key, XmlSerializeToString<T>(obj));
		PlayerPrefs.Save();
	}

	public static string XmlSerializeToString<T>(T obj)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, obj);
			return writer.ToString();
		}
	}

	public static T XmlDeserializeFromString<T>(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(xml))
		{
			return (T)serializer.Deserialize(reader);
		}
	}
}
