/*
 * Enumeration whose single value, Invalid, is 0.
 */
namespace Garvanex.Migration.SourceDataProviders.Xml
{
    public enum Verbs
    {
        Invalid = 0
    }
}
