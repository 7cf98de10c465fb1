/*
 * Plain holder for the text of one warning.
 */
namespace Garvanex.Migration.SourceObjects
{
    public class SourceWarning
    {
        public string Text { get; set; }
    }
}
