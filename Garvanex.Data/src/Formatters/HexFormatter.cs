/*
 * Writes a non-null argument as hexadecimal with a 0x prefix, so 255 becomes 0xFF, and writes null
 * as an empty string.
 */
using Garvanex.Infrastructure.Utililities;
using System;
using System.ComponentModel;

namespace Garvanex.Data.Formatters
{
    public class HexFormatter : Formatter
    {
        public override string Format([Localizable(false)] string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                return string.Empty;
            }

            // The format argument is ignored.
            return string.Format("0x{0:X}", arg); 
        }
    }
}
