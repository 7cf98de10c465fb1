/*
 * Carries the configuration version number raised by GarvanexConnection's ConfigurationChanged.
 */
namespace Garvanex.Data;

public class ConfigurationChangedEventArgs : EventArgs
{
    public ConfigurationChangedEventArgs(int version)
    {
        Version = version;
    }

    public int Version { get; }
}
