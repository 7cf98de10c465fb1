using System;

namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// Formats a value as text; <see cref="Conversion.FormatWith"/> applies it.
	/// </summary>
	public interface IFormatter : ICustomFormatter, IFormatProvider
	{
	}
}
