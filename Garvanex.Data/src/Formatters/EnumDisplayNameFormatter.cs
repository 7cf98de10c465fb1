/*
 * Formats any enum value as its display name through Utils.GetDisplayName, and gives null for
 * non-enum arguments.
 */
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Utililities;
using System;

namespace Garvanex.Data.Formatters
{
    public class EnumDisplayNameFormatter : Formatter
    {
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // A null or non-enum argument leaves this null.
            var enumValue = arg as Enum;
            if (!(arg is Enum))
                return null;

            return Utils.GetDisplayName(enumValue);
        }
    }
}
