using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Extensions
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The attributes of the type placed on the enum value's member; empty when the value has no member.
		/// </summary>
		public static IEnumerable<TAttribute> GetEnumAttributes<TAttribute>(this Enum value) where TAttribute : Attribute
		{
			var field = value.GetType().GetField(value.ToString());
			return field == null ? Enumerable.Empty<TAttribute>() : field.GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>();
		}
	}
}
