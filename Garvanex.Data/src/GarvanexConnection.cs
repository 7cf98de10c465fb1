/*
 * Wraps a VMS ServerConnection as a state-tracking client. Public properties edit a ConnectionArgs
 * object under _dataLock, and Connect takes a snapshot of those args for the library call. The
 * library reports progress through the IServerConnectionEventHandler callbacks. Each callback
 * replaces _session with a new ServerSession, completes any task waiting for that state, and
 * raises ConnectionStateChanged outside the lock. WaitConnectionAsync, WaitSessionAsync and
 * EnsureConnectionAsync build on those waiters to connect, check the server's system id and
 * require an authorized admin session. Library calls run on the thread pool and are waited on
 * through WaitSync.
 */
using CentralServer;
using CentralServer.Audit;
using Garvanex.Data.Properties;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Extensions;
using VMS;

namespace Garvanex.Data;

public sealed class GarvanexConnection : IDisposable, IServerConnectionEventHandler, IAdminSessionEventHandler
{
    /// <summary>
    /// Created in the constructor with this object as its event handler; every connect, disconnect
    /// and admin-session call goes through it.
    /// </summary>
    private readonly ServerConnection _connection;
    /// <summary>
    /// Holds at most one pending source per state. All callers waiting for the same state share its
    /// task, which is completed and removed when that state is next entered.
    /// </summary>
    private readonly Dictionary<ConnectionState, TaskCompletionSource<ServerSession>> _completionSources = new();
    private readonly object _dataLock = new();
    /// <summary>
    /// Replaced on each state change rather than edited, except by RecreateAdminSession, which
    /// updates the current instance. It is volatile so that lock-free readers such as IsConnected
    /// see the latest instance.
    /// </summary>
    private volatile ServerSession _session = new(ConnectionState.Disconnected);
    /// <summary>
    /// Changed only under _dataLock. SetConnectionArgs stores the caller's instance itself, not a
    /// copy.
    /// </summary>
    private ConnectionArgs _connectionArgs = new();
    /// <summary>
    /// True from a Connect call until the next Disconnect, Abort or internal Disconnect(int). It
    /// blocks repeated connect and disconnect requests.
    /// </summary>
    private bool _connect;
    /// <summary>
    /// Nonzero only after the internal Disconnect(int). While nonzero it replaces the library's
    /// result in the Disconnecting and Disconnected sessions, until the next Connect resets it.
    /// </summary>
    private int _disconnectReason;
    private bool _disposed;
    /// <summary>
    /// Receives the authorized session in OnAuthorized and null in OnDisconnected.
    /// </summary>
    public DataManager DataManager { get; } = new();

    public GarvanexConnection()
    {
        _connection = new ServerConnection(this, skipInitializeHandlers: true);
    }

    /// <summary>
    /// Reads the volatile session without taking the lock.
    /// </summary>
    public bool IsConnected => _session.ConnectionState == ConnectionState.Connected;

    /// <summary>
    /// The library's code after a disconnect, the admin-session creation code once Connected, and 0
    /// in the Connecting and ServerConnected states.
    /// </summary>
    public int Result => _session.Result;

    /// <summary>
    /// Like the other settings properties, a change reaches the library only on the next Connect,
    /// which works from a snapshot. TwoFactorAuthToken and AutoReconnect are the exceptions:
    /// OnAuthorized, RecreateAdminSession and OnDisconnecting read them live.
    /// </summary>
    public string CloudAccessToken
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.CloudAccessToken;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.CloudAccessToken = value;
            }
        }
    }

    public bool AutoAuthorize
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.AutoAuthorize;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.AutoAuthorize = value;
            }
        }
    }

    public string ServerUid
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.ServerUid;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.ServerUid = value;
            }
        }
    }

    public bool IsCloudConnection
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.IsCloudConnection;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.IsCloudConnection = value;
            }
        }
    }

    public bool AutoReconnect
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.AutoReconnect;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.AutoReconnect = value;
            }
        }
    }

    public string TwoFactorAuthToken
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.TwoFactorAuthToken;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.TwoFactorAuthToken = value;
            }
        }
    }

    public string Host
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.Host;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.Host = value;
            }
        }
    }

    /// <summary>
    /// Set only on sessions built by OnConnected and OnAuthorized; null in every other state.
    /// </summary>
    public string ConnectedHost => GetCurrentSession().ConnectedHost;

    public string Password
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.Password;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.Password = value;
            }
        }
    }

    public string User
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.Username;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.Username = value;
            }
        }
    }

    public int ReverseConnectionPort
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.CloudReverseConnectionPort;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.CloudReverseConnectionPort = value;
            }
        }
    }

    public int ReverseConnectionExternalPort
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.CloudReverseConnectionExternalPort;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.CloudReverseConnectionExternalPort = value;
            }
        }
    }

    public CloudConnectionMode CloudConnectionMode
    {
        get
        {
            lock (_dataLock)
            {
                return _connectionArgs.CloudConnectionMode;
            }
        }
        set
        {
            lock (_dataLock)
            {
                _connectionArgs.CloudConnectionMode = value;
            }
        }
    }

    /// <summary>
    /// Passes the version on to ConfigurationChanged subscribers.
    /// </summary>
    void IAdminSessionEventHandler.OnConfigurationChanged(int version)
    {
        ConfigurationChanged?.Invoke(this, new ConfigurationChangedEventArgs(version));
    }

    /// <summary>
    /// Only the first call disposes the ServerConnection. RecreateAdminSession also checks the
    /// flag.
    /// </summary>
    public void Dispose()
    {
        lock (_dataLock)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
        }

        Task.Run(() => { _connection?.Dispose(); }).WaitSync();
    }

    /// <summary>
    /// Same effect as Disconnect(): clears the connect flag and asks the library to disconnect, and
    /// does nothing if no connect is pending.
    /// </summary>
    public void Abort()
    {
        lock (_dataLock)
        {
            if (!_connect)
            {
                return;
            }
            _connect = false;
        }
        Task.Run(() =>
        {
            _connection.Disconnect();
        }).WaitSync();
    }

    public event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

    public void Connect()
    {
        ConnectionArgs connectionArgs;
        lock (_dataLock)
        {
            // With AutoReconnect on, every call after the first returns here until Disconnect or
            // Abort clears the flag, even if the session has since dropped.
            if (_connect && _connectionArgs.AutoReconnect)
            {
                return;
            }

            // Without AutoReconnect, a new attempt starts only when the session is neither
            // connecting nor connected, for example after the library reported Disconnected.
            if (_connect && (_session.IsConnecting || _session.IsConnected))
            {
                return;
            }
            _connect = true;
            _disconnectReason = 0;
            // ConnectStarted is set directly, without completing waiters or raising an event. As a
            // result, a WaitConnectionAsync that follows sees a connecting session instead of
            // returning the old Disconnected one at once.
            _session = new ServerSession(ConnectionState.ConnectStarted);
            connectionArgs = GetConnectionArgs();
        }
        // The conversion works on the private snapshot, outside the lock.
        var vmsArgs = connectionArgs.GetVmsServerConnectionConnectionArgs();

        Task.Run(() =>
        {
            _connection.Connect(vmsArgs);
        }).WaitSync();
    }

    public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

    /// <summary>
    /// Does nothing unless a connect is pending. The resulting sessions carry the library's own
    /// result code, because _disconnectReason is always 0 while a connect is pending.
    /// </summary>
    public void Disconnect()
    {
        lock (_dataLock)
        {
            if (!_connect)
            {
                return;
            }
            _connect = false;
        }
        Task.Run(() =>
        {
            _connection.Disconnect();
        }).WaitSync();
    }

    public ClientUpgradeData GetClientUpgradeData()
    {
        // Null when the library has no central server client.
        return _connection.GetCentralServerClient()?.GetClientUpgradeData();
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the live settings through it.
    /// </summary>
    public ConnectionArgs GetConnectionArgs()
    {
        lock (_dataLock)
        {
            return _connectionArgs.Clone();
        }
    }

    /// <summary>
    /// Returns the shared instance, not a copy; RecreateAdminSession may still update its Result
    /// and admin fields.
    /// </summary>
    public ServerSession GetCurrentSession()
    {
        lock (_dataLock)
        {
            return _session;
        }
    }

    /// <summary>
    /// Gets OAuth2 clients with optional redirect URL.
    /// </summary>
    /// <param name="redirectUrl">Optional redirect URL, needed for OAuth 2.0 flow.</param>
    /// <returns>List of OAuth2 clients or null.</returns>
    public List<OAuth2ClientAuthData> GetOAuth2Clients(string redirectUrl)
    {
        return _connection.GetOAuth2Clients(redirectUrl);
    }

    /// <summary>
    /// Recreates the admin session.
    /// </summary>
    /// <returns>Task with no result.</returns>
    public Task RecreateAdminSession()
    {
        // Runs on the thread pool and holds _dataLock while the library creates the session. It
        // does nothing after Dispose or unless the session is connected. The current session
        // object is updated in place, so DataManager and every holder of that instance see the new
        // Result, AuditJournal and AdminSession. No state-change event is raised.
        return Task.Run(() =>
        {
            lock (_dataLock)
            {
                if (_disposed)
                {
                    return;
                }

                var currentSession = _session;
                var twoFactorAuthToken = _connectionArgs.TwoFactorAuthToken;
                if (currentSession.IsConnected)
                {
                    currentSession.Result = (int)_connection.CreateAdminSession(this, twoFactorAuthToken);
                    currentSession.AuditJournal = _connection.AuditJournal;
                    currentSession.AdminSession = _connection.AdminSession;
                }
            }
        });
    }

    public ServerErrorCode RequestCredentialsFromOAuth2AuthData(Dictionary<string, string> authParams,
        string optionalResetToken, out Credentials credentials)
    {
        return _connection.RequestCredentialsFromOAuth2AuthData(authParams, optionalResetToken, out credentials);
    }

    /// <summary>
    /// Update user password. No events available for this operation.
    /// </summary>
    public void UpdatePassword()
    {
        ConnectionArgs args;
        lock (_dataLock)
        {
            // Reads the password from a snapshot; GetConnectionArgs re-enters the lock already
            // held here.
            args = GetConnectionArgs();
        }
        Task.Run(() =>
        {
            _connection.UpdatePassword(args.Password);
        }).WaitSync();
    }

    /// <summary>
    /// Completes with whichever comes first, the requested state or Disconnected; the outer await
    /// unwraps the winning task from WhenAny. For example, waiting for Connected while the attempt
    /// fails yields the Disconnected session with its Result. The losing waiter stays registered
    /// until its state is entered.
    /// </summary>
    public async Task<ServerSession> WaitConnectionAsync(ConnectionState connectionState)
    {
        return await await Task.WhenAny(
            WaitConnectionStateAsync(connectionState),
            WaitConnectionStateAsync(ConnectionState.Disconnected));
    }

    /// <summary>
    /// Returns a completed task if the current session is already in that state; otherwise returns
    /// the shared pending task for that state.
    /// </summary>
    public Task<ServerSession> WaitConnectionStateAsync(ConnectionState connectionState)
    {
        lock (_dataLock)
        {
            var session = GetCurrentSession();
            if (session.ConnectionState == connectionState)
            {
                return Task.FromResult(session);
            }

            if (!_completionSources.TryGetValue(connectionState, out var cSource))
            {
                // With continuations run asynchronously, awaiting code does not run inside
                // _dataLock when SetResult is called under the lock.
                cSource = new TaskCompletionSource<ServerSession>(TaskCreationOptions.RunContinuationsAsynchronously);
                _completionSources[connectionState] = cSource;
            }

            return cSource.Task;
        }
    }

    /// <summary>
    /// Internal disconnect that records a reason code. It has no effect unless a connect is
    /// pending. Otherwise the code replaces the library's result in the next Disconnecting and
    /// Disconnected sessions.
    /// </summary>
    private void Disconnect(int result)
    {
        lock (_dataLock)
        {
            if (!_connect)
            {
                return;
            }
            _connect = false;
            _disconnectReason = result;
        }
        Task.Run(() =>
        {
            _connection.Disconnect();
        }).WaitSync();
    }

    private void OnAuthorized(string connectedHost)
    {
        ServerSession session;
        lock (_dataLock)
        {
            Server connectedServer = null;
            Server centralServer = null;
            try
            {
                // Failures here are ignored and leave both servers null; the admin session is then
                // created, and its error code becomes Result.
                _connection.GetCentralServerClient()?.GetCurrentServer(out connectedServer, out centralServer);
            }
            catch
            {
                //If we are not authorized we may not be able to get servers
            }

            var err = _connection.CreateAdminSession(this, _connectionArgs.TwoFactorAuthToken);
            // A nonzero Result here makes EnsureConnectionAsync throw even though the state is
            // Connected.
            session = new ServerSession(ConnectionState.Connected)
            {
                Client = _connection.GetCentralServerClient(),
                AdminSession = _connection.AdminSession,
                AuditJournal = _connection.AuditJournal,
                Result = (int)err,
                CentralServer = centralServer,
                ConnectedServer = connectedServer,
                ConnectedHost = connectedHost
            };
            _session = session;
            // DataManager gets the same instance, so it also sees any later in-place updates.
            DataManager.Session = session;

            if (_completionSources.TryGetValue(ConnectionState.Connected, out var cSource))
            {
                cSource.SetResult(session);
                _completionSources.Remove(ConnectionState.Connected);
            }
        }

        // Raised after the lock is released.
        OnConnectionStateChanged(new ConnectionStateChangedEventArgs(session));
    }

    private void OnConnected(string connectedHost)
    {
        ServerSession session;
        lock (_dataLock)
        {
            Server connectedServer = null;
            Server centralServer = null;
            try
            {
                _connection.GetCentralServerClient()?.GetCurrentServer(out connectedServer, out centralServer);
            }
            catch
            {
                //If we are not authorized we may not be able to get servers
            }

            // Intermediate state before OnAuthorized: only host and servers are set, with no
            // client, admin session or Result.
            session = new ServerSession(ConnectionState.ServerConnected)
            {
                CentralServer = centralServer,
                ConnectedServer = connectedServer,
                ConnectedHost = connectedHost
            };

            _session = session;

            if (_completionSources.TryGetValue(ConnectionState.ServerConnected, out var cSource))
            {
                cSource.SetResult(session);
                _completionSources.Remove(ConnectionState.ServerConnected);
            }
        }

        OnConnectionStateChanged(new ConnectionStateChangedEventArgs(session));
    }

    private void OnConnecting()
    {
        ServerSession session;
        lock (_dataLock)
        {
            // Connecting sessions carry no host or servers.
            session = new ServerSession(ConnectionState.Connecting);
            if (_completionSources.TryGetValue(ConnectionState.Connecting, out var cSource))
            {
                cSource.SetResult(session);
                _completionSources.Remove(ConnectionState.Connecting);
            }
            _session = session;
        }

        OnConnectionStateChanged(new ConnectionStateChangedEventArgs(session));
    }

    private void OnConnectionStateChanged(ConnectionStateChangedEventArgs e)
    {
        ConnectionStateChanged?.Invoke(this, e);
    }

    private void OnDisconnected(int result)
    {
        ServerSession session;
        lock (_dataLock)
        {
            // An internal reason, such as the system-id mismatch code from WaitSessionAsync, takes
            // precedence over the library's result.
            if (_disconnectReason != 0)
            {
                result = _disconnectReason;
            }
            session = new ServerSession(ConnectionState.Disconnected) {Result = result};
            _session = session;
            // DataManager loses its session on disconnect.
            DataManager.Session = null;

            if (_completionSources.TryGetValue(ConnectionState.Disconnected, out var cSource))
            {
                cSource.SetResult(session);
                _completionSources.Remove(ConnectionState.Disconnected);
            }
        }

        OnConnectionStateChanged(new ConnectionStateChangedEventArgs(session));
    }

    private void OnDisconnecting(int result)
    {
        ServerSession session;
        lock (_dataLock)
        {
            if (_disconnectReason != 0)
            {
                result = _disconnectReason;
            }
            session = new ServerSession(ConnectionState.Disconnecting) {Result = result};
            _session = session;
            if (_completionSources.TryGetValue(ConnectionState.Disconnecting, out var cSource))
            {
                cSource.SetResult(session);
                _completionSources.Remove(ConnectionState.Disconnecting);
            }
        }

        OnConnectionStateChanged(new ConnectionStateChangedEventArgs(session));
    }

    private void SetConnectionArgs(ConnectionArgs connectionArgs)
    {
        lock (_dataLock)
        {
            _connectionArgs = connectionArgs;
        }
    }

    /// <summary>
    /// Convenience overloads: cloud settings keep their defaults and AutoAuthorize stays true.
    /// </summary>
    public static GarvanexConnection CreateConnection(string host, string user, string password, string authToken, bool autoReconnect)
    {
        return CreateConnection(new ConnectionArgs()
        {
            Host = host,
            Username = user,
            Password = password,
            TwoFactorAuthToken = authToken,
            AutoReconnect = autoReconnect
        });
    }

    public static async Task<GarvanexConnection> CreateConnectionAsync(string host, string user, string password, string authToken, bool autoReconnect)
    {
        return await CreateConnectionAsync(new ConnectionArgs()
        {
            Host = host,
            Username = user,
            Password = password,
            TwoFactorAuthToken = authToken,
            AutoReconnect = autoReconnect
        });
    }

    /// <summary>
    /// Runs the constructor on the thread pool, then stores the given args instance itself. Later
    /// changes the caller makes to that instance therefore change this connection's settings.
    /// </summary>
    public static GarvanexConnection CreateConnection(ConnectionArgs args)
    {
        var connection = Task.Run(() =>
        {
            return new GarvanexConnection();
        }).WaitSync();
        connection.SetConnectionArgs(args);
        return connection;
    }

    public static async Task<GarvanexConnection> CreateConnectionAsync(ConnectionArgs args)
    {
        var connection = await Task.Run(() =>
        {
            return new GarvanexConnection();
        });
        connection.SetConnectionArgs(args);
        return connection;
    }

    /// <summary>
    /// Falls back to an empty ServerVersionInfo when the library returns null.
    /// </summary>
    public ServerVersionInfo ServerVersionInfo => _connection.GetServerVersionInfo() ?? new ServerVersionInfo();

    /// <summary>
    /// Blocking form of EnsureConnectionAsync, waited on through WaitSync.
    /// </summary>
    public void EnsureConnection()
    {
        Task.Run(() =>
        {
            return EnsureConnectionAsync();
        }).WaitSync();
    }

    /// <summary>
    /// Connects if needed and returns only a Connected session with Result 0. When Result is
    /// nonzero, it throws with the server's error message; this covers a failed admin session and
    /// the system-id mismatch code. Otherwise, when the state is not Connected, it throws a generic
    /// connection-failed error.
    /// </summary>
    public async Task<ServerSession> EnsureConnectionAsync(CancellationToken cancellationToken = default)
    {
        var session = await WaitSessionAsync(cancellationToken).ConfigureAwait(false);
        if (session.ConnectionState == ConnectionState.Connected && session.Result == 0)
        {
            return session;
        }

        if (session.Result != 0)
        {
            throw new GarvanexException(CSException.GetErrorMessage(session.Result), session.Result);
        }

        if (session.ConnectionState != ConnectionState.Connected)
        {
            throw new GarvanexException(Resources.GarvanexConnection_Connection_failed);
        }

        return session;
    }

    /// <summary>
    /// Captures ServerUid before connecting, so the check uses the value in force for this call.
    /// The cancellation token stops only the wait, not the connection attempt. If a ServerUid is
    /// set and does not match the connected server's SystemId, the connection is dropped with a
    /// fixed reason code. The Disconnected session carrying that code is then returned.
    /// </summary>
    public async Task<ServerSession> WaitSessionAsync(CancellationToken cancellationToken = default)
    {
        var serverUid = ServerUid;
        Connect();
        var session = await WaitConnectionAsync(ConnectionState.Connected).WaitAsync(cancellationToken).ConfigureAwait(false);
        if (session.ConnectionState == ConnectionState.Connected && !string.IsNullOrEmpty(serverUid))
        {
            if (!MatchSystemId(serverUid, session.ConnectedServer?.SystemId))
            {
                Disconnect(-2127167401);
                // This second wait takes no cancellation token.
                session = await WaitConnectionStateAsync(ConnectionState.Disconnected);
            }
        }

        return session;
    }

    /// <summary>
    /// A null expected id matches anything. Otherwise both values must parse as GUIDs and be equal,
    /// so braces and letter case don't matter. A null or non-GUID system id never matches.
    /// </summary>
    private static bool MatchSystemId(string uid1, string uid2)
    {
        if (uid1 == null)
        {
            return true;
        }
        return Guid.TryParse(uid1, out var guid1) && Guid.TryParse(uid2, out var guid2) && guid1 == guid2;
    }

    /// <summary>
    /// Cuts the host at the first colon, so "localhost:8080" becomes "localhost", then asks
    /// IpHelper whether it is a loopback address. Any exception, including one from a null Host,
    /// yields false.
    /// </summary>
    public async Task<bool> GetIsLocalAsync()
    {
        try
        {
            var host = Host;
            var index = host.IndexOf(":", StringComparison.Ordinal);

            return await IpHelper
                .GetIsIsLoopbackAddressAsync(index < 0 ? host : host.Substring(0, index)).ConfigureAwait(false);
        }
        catch
        {
            return false;
        }
    }

    void IServerConnectionEventHandler.OnConnected(string host)
    {
        OnConnected(host);
    }

    void IServerConnectionEventHandler.OnAuthorized(string host)
    {
        OnAuthorized(host);
    }

    void IServerConnectionEventHandler.OnConnecting()
    {
        OnConnecting();
    }

    /// <summary>
    /// isReconnectionStopped is not used.
    /// </summary>
    void IServerConnectionEventHandler.OnDisconnected(ServerErrorCode result, bool isReconnectionStopped)
    {
        OnDisconnected((int)result);
    }

    /// <summary>
    /// Records the Disconnecting state, then returns the current AutoReconnect setting to the
    /// library.
    /// </summary>
    bool IServerConnectionEventHandler.OnDisconnecting(ServerErrorCode result)
    {
        OnDisconnecting((int)result);
        lock (_dataLock)
        {
            return _connectionArgs.AutoReconnect;
        }
    }
}
