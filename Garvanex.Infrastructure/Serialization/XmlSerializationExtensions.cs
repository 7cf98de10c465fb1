using System;
using System.IO;
using System.Xml.Serialization;

namespace Garvanex.Infrastructure.Serialization
{
	/// <summary>
	/// Сериализация объектов в строку XML через <see cref="XmlSerializer"/>.
	/// </summary>
	public static class XmlSerializationExtensions
	{
		/// <summary>
		/// XML объекта как типа <typeparamref name="T"/>.
		/// </summary>
		public static string SerializeXml<T>(this T value)
		{
			return Serialize(typeof(T), value);
		}

		/// <summary>
		/// XML объекта как его фактического типа.
		/// </summary>
		public static string SerializeObjectXml(this object value)
		{
			return Serialize(value.GetType(), value);
		}

		/// <summary>
		/// Читает объект типа <typeparamref name="T"/> из XML; false, если строка пуста или не является его XML.
		/// </summary>
		public static bool TryDeserializeXml<T>(this string xml, out T value)
		{
			value = default(T);
			if (string.IsNullOrWhiteSpace(xml))
				return false;

			try
			{
				using (var reader = new StringReader(xml))
					value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);

				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		private static string Serialize(Type type, object value)
		{
			using (var writer = new StringWriter())
			{
				new XmlSerializer(type).Serialize(writer, value);
				return writer.ToString();
			}
		}
	}
}
