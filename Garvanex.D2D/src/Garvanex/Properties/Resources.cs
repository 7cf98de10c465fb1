namespace Garvanex.Properties
{
    /// <summary>
    /// Локализуемые строки Garvanex.D2D.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// These are fixed Russian literals, so the result never depends on the current UI culture.
        /// </summary>
        internal static string ScreenUiProperties_Index => "Номер";

        internal static string ScreenUiProperties_Title => "Название";
    }
}
