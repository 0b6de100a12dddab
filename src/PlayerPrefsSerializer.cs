using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps an object in PlayerPrefs as the Base64 text of its binary serialization.
/// </summary>
public class PlayerPrefsSerializer<T>
{
	public static void Save(string key, T data)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream())
		{
			formatter.Serialize(stream, data);
			PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns null when nothing is saved under the key.
	/// </summary>
	public static T Load(string key)
	{
		string data = PlayerPrefs.GetString(key, "");
		if (data.Length == 0)
		{
			return default(T);
		}

		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)))
		{
			return (T)formatter.Deserialize(stream);
		}
	}
}
