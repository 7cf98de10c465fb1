using System.Text;

namespace Garvanex.Infrastructure.Serialization
{
	/// <summary>
	/// Text to bytes and back (UTF-8 both ways).
	/// </summary>
	public static class SerializationExtensions
	{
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
