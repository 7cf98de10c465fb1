/*
 * Hands a session snapshot to ConnectionStateChanged subscribers, copying out its state for direct
 * access.
 */
namespace Garvanex.Data;

public class ConnectionStateChangedEventArgs : EventArgs
{
    public ConnectionStateChangedEventArgs(ServerSession state)
    {
        ConnectionState = state.ConnectionState;
        State = state;
    }

    public ConnectionState ConnectionState { get; }
    public ServerSession State { get; }
}
