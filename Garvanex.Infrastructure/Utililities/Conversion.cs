namespace Garvanex.Infrastructure.Utililities
{
	public static class Conversion
	{
		/// <summary>
		/// Formats the value with the formatter.
		/// </summary>
		public static string FormatWith(this object value, IFormatter formatter)
		{
			return string.Format(formatter, "{0}", value);
		}
	}
}
