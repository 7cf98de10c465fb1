/*
 * Formats a DateTime with the general "G" pattern, which is short date plus long time, and gives
 * an empty string for any other argument.
 */
using Garvanex.Infrastructure.Utililities;
using System;
using System.ComponentModel;

namespace Garvanex.Data.Formatters
{
    public class GeneralDateTimeFormatter : Formatter
    {


        [Localizable(false)]
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            DateTime dateTime;
            if (arg is DateTime)
            {
                dateTime = (DateTime)arg;
            }
            else
            {
                return string.Empty;
            }
            // formatProvider is not passed, so the current culture decides the layout.
            return dateTime.ToString("G");
        }

    }
}
