/*
 * Returns an IUiProperties whose Owner property refers back to a provider.
 */
namespace Garvanex.D2D
{
    public interface IUiPropertiesProvider
    {
        IUiProperties GetUiProperties();
    }
}
