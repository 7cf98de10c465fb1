/*
 * Hands out, through IFormatterCollection, the formatters held statically in FormaterCollection,
 * so every instance returns the same shared objects.
 */
using Garvanex.Controls.UiGlobals;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Tools.Formatters
{
    /// <summary>
    /// The application's formatters (<see cref="FormaterCollection"/>).
    /// </summary>
    public class FormatterCollection : IFormatterCollection
    {
        public IFormatter EnumDisplayNameFormatter
        {
            get { return FormaterCollection.EnumDisplayNameFormatter; }
        }
    }
}
