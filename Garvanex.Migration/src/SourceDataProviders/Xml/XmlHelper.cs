namespace Garvanex.Migration.SourceDataProviders.Xml
{
  public static class XmlHelper
  {
    /// <summary>
    /// Converts string to boolean by treating non-zero numbers as true, zero as a false. Also supports "true" and
    /// "false" strings.
    /// </summary>
    /// <param name="text">String to convert.</param>
    /// <returns>Converted boolean.</returns>
    public static bool ParseBool(string text)
    {
      // Null or blank input is false.
      if (!string.IsNullOrWhiteSpace(text))
      {
        // If string is true/false return it.
        if (bool.TryParse(text, out bool b)) return b;
        // Otherwise try number
        if (int.TryParse(text, out int n)) return n != 0;
      }
      // Text that is neither a boolean nor an integer, such as "yes" or "1.5", also returns false.
      return false;
    }
  }
}
