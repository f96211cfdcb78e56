using System.IO;
using System.Text;
using System.Xml.Serialization;
namespace TorvoVex;

/// <summary>
/// serialisation-class to serialize and save data to an xml-file and read it vice vera
/// </summary>
static class Serializer
{
	/// <summary>
	/// A new XmlSerializer is built on every call. T must be public and have a parameterless
	/// constructor.
	/// </summary>
	static XmlSerializer getSerializer<T>()
	{
		return new XmlSerializer(typeof(T));
	}

	public static void Save<T>(T o, string fileName)
	{
		using (var stream = File.Open(fileName, FileMode.Create))
		{
			Save(o, stream);
		}
	}
	public static void Save<T>(T o, Stream stream)
	{
		getSerializer<T>().Serialize(stream, o);
	}
	/// <summary>
	/// Returns the bytes exactly as written, including any encoding preamble.
	/// </summary>
	public static byte[] Save<T>(T o)
	{
		using (var stream = new MemoryStream())
		{
			Save(o, stream);
			return stream.ToArray();
		}
	}
	public static string Save<T>(T o, Encoding encoding)
	{
		return encoding.GetString(Save(o));
	}

	public static T Load<T>(Stream stream)
	{
		return (T)getSerializer<T>().Deserialize(stream);
	}
	/// <summary>
	/// FileMode.Open means a missing file throws FileNotFoundException.
	/// </summary>
	public static T Load<T>(FileInfo file)
	{
		using (var stream = file.Open(FileMode.Open))
		{
			return Load<T>(stream);
		}
	}
	public static T Load<T>(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return Load<T>(stream);
		}
	}
	public static T Load<T>(string data)
	{
		// The text is read as characters, so no byte encoding is applied before parsing.
		using (var reader = new StringReader(data.TrimStart('\uFEFF')))
		{
			return (T)getSerializer<T>().Deserialize(reader);
		}
	}
}
