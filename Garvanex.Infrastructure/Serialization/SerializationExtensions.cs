using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Garvanex.Infrastructure.Serialization
{
	/// <summary>
	/// Objects to XML text and back, text to bytes and back (UTF-8 both ways).
	/// </summary>
	public static class SerializationExtensions
	{
		public static string SerializeXml<T>(this T value)
		{
			using (var writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static bool TryDeserializeXml<T>(this string xml, out T value)
		{
			value = default(T);
			if (string.IsNullOrEmpty(xml))
				return false;
			try
			{
				using (var reader = new StringReader(xml))
					value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
				return true;
			}
			catch (System.InvalidOperationException)
			{
				return false;
			}
		}

		public static byte[] GetBytes(this string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		public static string GetString(this byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
