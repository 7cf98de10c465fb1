/*
 * GetFormat returns this formatter only for ICustomFormatter, so string.Format then sends each
 * argument to Format.
 */
using System;

namespace Garvanex.Infrastructure.Utililities
{
	public abstract class Formatter : IFormatter
	{
		public abstract string Format(string format, object arg, IFormatProvider formatProvider);

		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}
	}
}
