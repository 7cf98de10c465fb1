/*
 * Shows only the title of an IdTitlePair or a TitleIdPair, and an empty string for anything else,
 * including null.
 */
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Utililities;
using System;
using CentralServer;

namespace Garvanex.Data.Formatters
{
    public class IdTitlePairFormatter : Formatter
    {
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Each pair type is checked on its own, since the two share no base type here.
            if (arg is IdTitlePair idTitlePair)
                return idTitlePair.Title;

            if (arg is TitleIdPair titleIdPair)
                return titleIdPair.Title;

            return string.Empty;
        }
    }
}
