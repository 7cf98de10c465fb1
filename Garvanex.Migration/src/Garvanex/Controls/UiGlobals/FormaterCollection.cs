using Garvanex.Data.Formatters;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Controls.UiGlobals
{
    /// <summary>
    /// The formatters shared by all views.
    /// </summary>
    public static class FormaterCollection
    {
        /// <summary>
        /// Created once when the type initializes and shared by every caller.
        /// </summary>
        public static readonly IFormatter EnumDisplayNameFormatter = new EnumDisplayNameFormatter();
    }
}
