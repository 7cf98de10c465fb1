using System;

namespace VMSManagedDevices.Onvif
{
    /// <summary>
    /// Where and as whom the driver reaches one device; service paths from the device's XAddrs are resolved against it.
    /// </summary>
    public class NetworkConfig
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public Uri GetServiceUri(string servicePath)
        {
            // The scheme is always HTTP, and a port of 0 or less means 80.
            var root = new UriBuilder(Uri.UriSchemeHttp, Host, Port > 0 ? Port : 80).Uri;
            // A null path means the device service. An absolute path replaces the root's path.
            return new Uri(root, servicePath ?? "/onvif/device_service");
        }

        public bool IsEqual(NetworkConfig other)
        {
            return other != null && Host == other.Host && Port == other.Port && Username == other.Username &&
                   Password == other.Password;
        }

        public string GetHostLogString()
        {
            return $"{Host}:{Port}";
        }
    }
}
