/*
 * Snapshot of a connection's state. GarvanexConnection creates a new instance on each transition,
 * but the settable properties can still be filled in or replaced later, as RecreateAdminSession
 * does.
 */
using CentralServer;
using CentralServer.Audit;

namespace Garvanex.Data;

public class ServerSession
{
    public ServerSession(ConnectionState connectionState)
    {
        ConnectionState = connectionState;
    }

    public ConnectionState ConnectionState { get; }
    public CentralServerClient Client { get; set; }
    public AdminSession AdminSession { get; set; }
    public AuditJournal AuditJournal { get; set; }
    public int Result { get; set; }
    public string ConnectedHost { get; set; }
    public Server ConnectedServer { get; set; }
    public Server CentralServer { get; set; }

    public bool IsConnected => ConnectionState == ConnectionState.Connected;

    public bool IsServerConnected => ConnectionState == ConnectionState.ServerConnected;

    /// <summary>
    /// ConnectStarted counts as connecting, so a second Connect call right after the first returns
    /// early.
    /// </summary>
    public bool IsConnecting => ConnectionState == ConnectionState.Connecting ||
                                ConnectionState == ConnectionState.ConnectStarted;
}
