using System;
using System.Linq;
using Garvanex.Infrastructure.Extensions;

namespace Clt.Localization
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The name of the <see cref="DisplayAttribute"/> on the value's member, else the member's name.
		/// </summary>
		public static string GetDisplayName(this Enum value)
		{
			// Only the first DisplayAttribute counts. With no attribute, or with a null Name, the
			// enum member's own ToString is used.
			return value.GetEnumAttributes<DisplayAttribute>().FirstOrDefault()?.Name ?? value.ToString();
		}
	}
}
