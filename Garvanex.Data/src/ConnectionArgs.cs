/*
 * Holds connection settings and turns them into the VMS library's ServerConnection.ConnectionArgs,
 * adding cloud data only for cloud connections.
 */
using VMS;

namespace Garvanex.Data;

public class ConnectionArgs
{
    public string Host { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string ServerUid { get; set; }

    public bool AutoAuthorize { get; set; } = true;
    public string CloudAccessToken { get; set; }
    public bool IsCloudConnection { get; set; }
    public CloudConnectionMode CloudConnectionMode { get; set; }
    public int CloudReverseConnectionExternalPort { get; set; }
    public int CloudReverseConnectionPort { get; set; }
    public string TwoFactorAuthToken { get; set; }
    public bool AutoReconnect { get; set; }

    /// <summary>
    /// Shallow copy; every member is a string or a value type, so the clone can be changed without
    /// affecting the source.
    /// </summary>
    public ConnectionArgs Clone()
    {
        return (ConnectionArgs)MemberwiseClone();
    }

    public CloudConnectionData GetCloudConnectionData()
    {
        // Non-cloud connections get null cloud data.
        if (!IsCloudConnection)
        {
            return null;
        }

        return new CloudConnectionData
        {
            Mode = CloudConnectionMode,
            AccessToken = CloudAccessToken,
            ReverseConnectionExternalPort = CloudReverseConnectionExternalPort,
            ReverseConnectionPort = CloudReverseConnectionPort,
            ServerIdentifier = ServerUid
        };
    }

    public ServerConnection.ConnectionArgs GetVmsServerConnectionConnectionArgs()
    {
        // AutoReconnect and UserPasswordRemember are always true here. The AutoReconnect property
        // is instead read back by GarvanexConnection when the library reports a disconnect.
        // TwoFactorAuthToken is not passed here; it is used when the admin session is created.
        return new ServerConnection.ConnectionArgs
        {
            Host = Host,
            Password = Password,
            UserName = Username,
            AutoReconnect = true,
            UserPasswordRemember = true,
            CloudConnectionData = GetCloudConnectionData(),
            AutoAuthorize = AutoAuthorize
        };
    }
}
