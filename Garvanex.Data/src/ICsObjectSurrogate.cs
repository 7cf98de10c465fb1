/*
 * Read-only contract telling whether an object is the default one and whether its icon is shown.
 */
namespace Garvanex.Data
{
    public interface ICsObjectSurrogate
    {
        bool IsDefault { get; }
        bool ShowIcon { get; }
    }
}
