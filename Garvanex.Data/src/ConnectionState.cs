/*
 * Connection lifecycle states with explicit numbers; ConnectStarted is 0, the default value.
 */
namespace Garvanex.Data
{
    public enum ConnectionState
    {
        ConnectStarted = 0,
        Disconnected = 1,
        Connecting = 2,
        ServerConnected = 3,
        Connected = 4,
        Disconnecting = 5,
    }
}
