/*
 * Describes a device model from the source by its id, title, driver and vendor.
 */
namespace Garvanex.Migration.SourceObjects
{
    public class SourceModelInfo
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Driver { get; set; }

        public string Vendor { get; set; }
    }
}
