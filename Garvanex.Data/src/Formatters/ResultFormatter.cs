/*
 * Two formatters turn a boxed integer result code into an error message from CSException, and they
 * differ only in the flag passed to GetErrorMessage.
 */
using System;
using CentralServer;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data.Formatters
{
    public class ResultFormatter : IFormatter
    {
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                return null;
            }

            // The unboxing cast throws InvalidCastException unless arg is a boxed int, even when
            // arg is a long or an enum.
            int result = (int)arg;

            // A code of 1 produces no message text, so only other codes are looked up.
            if (result == 1)
            {
                return string.Empty;
            }

            return CSException.GetErrorMessage(result, false);
        }

        /// <summary>
        /// Returns this instance when asked for ICustomFormatter and null for any other type.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }
    }

    public class ResultFormatterHex : IFormatter
    {
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                return null;
            }

            int result = (int)arg;

            if (result == 1)
            {
                return string.Empty;
            }

            // This call passes true where ResultFormatter passes false.
            return CSException.GetErrorMessage(result, true);
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }
    }
}
