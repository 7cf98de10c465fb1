/*
 * Turns a numeric object-type value into its display name by looking it up in a shared map, with a
 * fallback text for unmapped values.
 */
using CentralServer;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Utililities;
using System;

namespace Garvanex.Data.Formatters
{
    public class CsObjectTypeFormatter : Formatter
    {
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!(arg is IConvertible enumValue))
            {
                return null;
            }

            try
            {
                // ToInt32 can throw for an argument that does not convert to a number, and the
                // catch turns that into null.
                var value = (CSObjectTypes)enumValue.ToInt32(formatProvider);

                // For example, a value missing from the map gives "Unknown type(7)", built from
                // the raw argument.
                return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes.TryGetValue(value, out var info)
                    ? info.Name
                    : $"Unknown type({arg})";
            }
            catch
            {
                return null;
            }
        }
    }
}
